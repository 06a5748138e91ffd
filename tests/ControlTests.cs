/*
 * Control tests in xUnit. Each test puts its controls on a shown 400×300 form and drives protected
 * handlers through Call.Protected. It then checks state, positions, scroll bars or drawn pixels.
 * Disposing the host form through using also disposes the controls it holds.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WinForms.Tests
{
    public class ControlTests
    {
        private static Form Host(params Control[] controls)
        {
            // Showing the form creates the window handles that focus, the clipboard and handle
            // events need.
            var form = new Form { Size = new Size(400, 300) };
            form.Controls.AddRange(controls);
            form.Show();
            return form;
        }

        [Fact]
        public void GridViewMakesItsTopLeftHeaderCellBeforeItsHandle()
        {
            var grid = new GridView();
            // Read under the field, as the getter would make the cell itself.
            var field = typeof(DataGridView).GetField("topLeftHeaderCell", BindingFlags.Instance | BindingFlags.NonPublic);
            object cell = null;
            // This runs during Show, so the field is captured just as the handle is made. A
            // non-null value means the cell already existed by then.
            grid.HandleCreated += (s, e) => cell = field.GetValue(grid);
            using (Host(grid))
            {
                Assert.NotNull(cell);
            }
        }

        [Fact]
        public void MenuButtonOpensItsMenuOnlyFromTheSplitArea()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add("Item");
            var button = new MenuButton { Size = new Size(100, 30), Menu = menu };
            int presses = 0;
            button.MouseDown += (s, e) => presses++;
            using (Host(button))
            {
                // The button is 100 wide and its split area starts at x 80. A press at x 79
                // therefore only raises MouseDown and leaves the menu shut.
                Call.Protected(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 79, 10, 0));
                Assert.False(menu.Visible);
                Assert.Equal(1, presses);

                // A press at x 80 opens the menu under the button's bottom-left corner, in screen
                // coordinates, and does not raise MouseDown, so presses stays at 1.
                Call.Protected(button, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 80, 10, 0));
                Assert.True(menu.Visible);
                Assert.Equal(button.PointToScreen(new Point(0, button.Height)), menu.Location);
                Assert.Equal(1, presses);
                menu.Close();

                // The arrow's centre column, a row inside the triangle.
                Func<Color> arrowPixel = () => Call.Draw(100, 30, g => Call.Protected(button, "OnPaint", new PaintEventArgs(g, button.ClientRectangle))).GetPixel(89, 15);
                Assert.Equal(SystemColors.ControlText.ToArgb(), arrowPixel().ToArgb());
                // Without a menu the arrow is no longer drawn, so the sampled pixel loses the text
                // colour.
                button.Menu = null;
                Assert.NotEqual(SystemColors.ControlText.ToArgb(), arrowPixel().ToArgb());
            }
        }

        [Fact]
        public void NativeTreeViewMakesItsHandleWithoutLinesSelectingFullRows()
        {
            var tree = new NativeTreeView();
            using (Host(tree))
            {
                Assert.True(tree.IsHandleCreated);
                Assert.False(tree.ShowLines);
                Assert.True(tree.FullRowSelect);
            }
        }

        [Fact]
        public void NiceSplitContainerIsNotFocusedWhilePainting()
        {
            var split = new NiceSplitContainer();
            bool? focusedWhilePainting = null;
            // The handler samples focus from inside OnPaint. The test expects false there, and
            // focus back on the container after painting.
            split.Paint += (s, e) => focusedWhilePainting = split.Focused;
            using (Host(split))
            {
                split.Focus();
                Assert.True(split.Focused);
                Call.Draw(100, 100, g => Call.Protected(split, "OnPaint", new PaintEventArgs(g, split.ClientRectangle)));
                Assert.False(focusedWhilePainting);
                Assert.True(split.Focused);
            }
        }

        [Fact]
        public void RichTextBoxExPastesPlainTextAndChoosesBarsBySize()
        {
            var box = new RichTextBoxEx { Size = new Size(40, 100) };
            using (Host(box))
            {
                var data = new DataObject();
                data.SetData(DataFormats.Rtf, @"{\rtf1 {\b bold}}");
                data.SetData(DataFormats.Text, "plain");
                Clipboard.SetDataObject(data);
                var ctrlV = new KeyEventArgs(Keys.Control | Keys.V);
                // Without PlainPaste, Ctrl+V is left unhandled. With PlainPaste on, the box
                // handles it and only the Text format ("plain") is pasted.
                Call.Protected(box, "OnKeyDown", ctrlV);
                Assert.False(ctrlV.Handled);
                box.PlainPaste = true;
                Call.Protected(box, "OnKeyDown", ctrlV);
                Assert.True(ctrlV.Handled);
                Assert.Equal("plain", box.Text);

                // A tall, narrow box (40×100) gets Horizontal bars and a wide, short one (100×40)
                // gets Vertical. Turning AutoScrollBars off gives Both.
                box.AutoScrollBars = true;
                Assert.Equal(RichTextBoxScrollBars.Horizontal, box.ScrollBars);
                box.Size = new Size(100, 40);
                Assert.Equal(RichTextBoxScrollBars.Vertical, box.ScrollBars);
                box.AutoScrollBars = false;
                Assert.Equal(RichTextBoxScrollBars.Both, box.ScrollBars);
            }
        }

        [Fact]
        public void SpringTextBoxSharesTheStripsRoomAboveItsDefaultWidth()
        {
            var strip = new ToolStrip { Dock = DockStyle.None, AutoSize = false, Size = new Size(500, 25), GripStyle = ToolStripGripStyle.Hidden };
            var label = new ToolStripLabel("Name") { AutoSize = false, Width = 120, Margin = new Padding(5) };
            var first = new ToolStripSpringTextBox { Margin = new Padding(2) };
            var second = new ToolStripSpringTextBox { Margin = new Padding(2) };
            strip.Items.AddRange(new ToolStripItem[] { label, first, second });
            using (Host(strip))
            {
                var defaultSize = new ToolStripTextBox().Size;
                // 130 is the label's width of 120 plus its 5+5 margins, and 8 is the two boxes'
                // 2+2 margins. For example, a 490-wide display area leaves 352 of room, so each
                // spring box prefers 176.
                int room = strip.DisplayRectangle.Width - 130 - 8;
                Assert.Equal(room / 2, first.GetPreferredSize(Size.Empty).Width);
                // At 150 wide, the even share is smaller than a plain text box, so the preferred
                // width falls back to the default.
                strip.Width = 150;
                Assert.Equal(defaultSize.Width, first.GetPreferredSize(Size.Empty).Width);
                // In a vertical layout there is no springing, so the preferred size is the full
                // default size.
                strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                Assert.Equal(defaultSize, first.GetPreferredSize(Size.Empty));
            }
        }

        [Fact]
        public void SpringTextBoxRaisesEscapeWhenFocusedAndSelectsAllOnTheFirstClick()
        {
            var box = new ToolStripSpringTextBox { Text = "hello" };
            var strip = new ToolStrip();
            strip.Items.Add(box);
            int escapes = 0;
            box.EscapePressed += (s, e) => escapes++;
            box.SetupSelectAllOnMouseDown();
            Action click = () =>
            {
                Call.Protected(box, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Call.Protected(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            };
            using (Host(strip))
            {
                var escape = Message.Create(IntPtr.Zero, 0x0100, IntPtr.Zero, IntPtr.Zero);
                Call.Protected(box, "ProcessCmdKey", escape, Keys.Escape);
                // The box is not focused yet, so Escape is not raised.
                Assert.Equal(0, escapes);
                box.Focus();
                Call.Protected(box, "ProcessCmdKey", escape, Keys.Escape);
                Assert.Equal(1, escapes);

                box.SelectionLength = 0;
                click();
                // The first click on a focused box selects all five characters of "hello". After
                // the selection is cleared, a second click leaves it empty.
                Assert.Equal(5, box.SelectionLength);
                box.SelectionLength = 0;
                click();
                Assert.Equal(0, box.SelectionLength);
            }
        }
    }
}

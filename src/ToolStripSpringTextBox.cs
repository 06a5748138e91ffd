/*
 * A ToolStrip text box that stretches to fill the strip's free width, sharing it evenly with any
 * other such boxes. It raises EscapePressed when Escape is pressed while it has focus.
 * SetupSelectAllOnMouseDown adds an opt-in select-all on the first click after focus is gained.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace WinForms
{
    // creates a spring style textbox
    // if the container is vertically oriented or on an overflow menu it appears as a normal textbox

    public class ToolStripSpringTextBox : ToolStripTextBox
    {
        /// <summary>
        /// The Windows WM_KEYDOWN message code.
        /// </summary>
        private const int KEY_DOWN = 0x0100;

        public event EventHandler EscapePressed;

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // The event fires first, and the key is still passed on to base processing.
            if (Focused && m.Msg == KEY_DOWN && keyData == Keys.Escape)
                this.EscapePressed?.Invoke(this, EventArgs.Empty);

            return base.ProcessCmdKey(ref m, keyData);
        }

        /// <summary>
        /// Width is the owner's display width minus the overflow button and every other
        /// non-overflow item with its margin, split among the spring boxes and floored at
        /// DefaultSize. For example, with 500 pixels, the overflow button hidden, one 100-wide
        /// label and two spring boxes, all with margins of 2: 500−102−2−2 = 394, giving 197 each.
        /// On an overflow menu or a vertical strip the default size is used instead.
        /// </summary>
        public override Size GetPreferredSize(Size constrainingSize)
        {
            if (this.IsOnOverflow || Owner.Orientation == Orientation.Vertical)
                return this.DefaultSize;

            int width = Owner.DisplayRectangle.Width;

            if (Owner.OverflowButton.Visible)
                width = width - Owner.OverflowButton.Width - Owner.OverflowButton.Margin.Horizontal;

            int springBoxCount = 0;

            foreach (ToolStripItem item in Owner.Items)
            {
                if (item.IsOnOverflow) 
                    continue;

                if (item is ToolStripSpringTextBox)
                {
                    springBoxCount++;

                    width -= item.Margin.Horizontal;
                }
                else
                    width = width - item.Width - item.Margin.Horizontal;
            }

            if (springBoxCount > 1)
                width /= springBoxCount;

            if (width < this.DefaultSize.Width)
                width = this.DefaultSize.Width;

            Size size = base.GetPreferredSize(constrainingSize);
            size.Width = width;

            return size;
        }

        public void SetupSelectAllOnMouseDown()
        {
            // Starts true and is set back to true on LostFocus, so only the first press after
            // gaining focus is intercepted.
            bool selectOnMouseDown = true;

            LostFocus += (s, e) => selectOnMouseDown = true;

            MouseDown += (s, downArgs) =>
            {
                if (selectOnMouseDown)
                {
                    selectOnMouseDown = false;
                    bool dragging = false;

                    MouseEventHandler onMouseMove = null;
                    MouseEventHandler onMouseUp = null;

                    onMouseMove = (_s, moveArgs) =>
                    {
                        // Movement of half the system drag size on either axis, or an existing
                        // selection, counts as a drag and cancels the select-all.
                        if (Math.Abs(downArgs.X - moveArgs.X) >= SystemInformation.DragSize.Width / 2)
                            dragging = true;

                        if (Math.Abs(downArgs.Y - moveArgs.Y) >= SystemInformation.DragSize.Height / 2)
                            dragging = true;

                        if (SelectionLength > 0)
                            dragging = true;
                    };

                    onMouseUp = (_s, upArgs) =>
                    {
                        // The handlers detach themselves on release, so they run for that one
                        // press only.
                        MouseMove -= onMouseMove;
                        MouseUp -= onMouseUp;

                        if (!dragging)
                            SelectAll();
                    };

                    MouseMove += onMouseMove;
                    MouseUp += onMouseUp;
                }
            };
        }
    }
}

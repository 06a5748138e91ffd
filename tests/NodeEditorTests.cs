/*
 * Node editor tests built on ExampleForm. They change the form's SourceSets directly, or call the
 * inner tree view's protected handlers. They then check the editor's Nodes, its selection, its
 * forwarded events and the context menu built from each node's buttons.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Example;
using Utilities;
using WinForms.Nodes;
using Xunit;

namespace WinForms.Tests
{
    public class NodeEditorTests
    {
        private static string[] Names(ICountable<EditableNode> nodes) => nodes.Select(n => n.NodeInfo.Name).ToArray();

        private static Node Find(ExampleForm form, string name)
        {
            // Searches only top nodes and their direct children, each top node before its kids.
            // Single throws if the name is missing or appears twice.
            return (Node)form.Tree.SelectMany(top => ((Node)top).Kids.Prepend(top)).Single(n => n.Name == name);
        }

        [Fact]
        public void TreeFollowsTheSourceAndReportsSelection()
        {
            using (var form = new ExampleForm())
            {
                form.Show();
                var editor = form.Editor;
                var heard = new List<string>();
                editor.SelectedNodeProperty.ValueChanged += (s, e) => heard.Add(editor.SelectedNode?.NodeInfo.Name);
                Assert.Equal(new[] { "Animals", "Plants" }, Names(editor.Nodes));
                // Dog is added before Cat, yet the editor is expected to list children in name
                // order.
                Assert.Equal(new[] { "Cat", "Dog" }, Names(editor.Nodes[0].Children));

                var cat = Find(form, "Cat");
                cat.Kids.Add(new Node("Kitten", cat.Kids));
                // Adding to a set the editor is watching selects the new node and raises the
                // selection event.
                Assert.Equal("Kitten", editor.SelectedNode.NodeInfo.Name);
                Assert.Equal("Kitten", heard.Last());
                Assert.Equal(new[] { "Kitten" }, Names(editor.Nodes[0].Children[0].Children));

                editor.SelectItem("Cat");
                Assert.Equal("Cat", editor.SelectedNode.NodeInfo.Name);
                Assert.Equal("Cat", heard.Last());
                // The replacement reuses Cat's Kids, so Emu still shows Kitten and takes over the
                // selection. It now sorts after Dog, at index 1.
                cat.Owner.Replace(cat, new Node("Emu", cat.Owner, cat.Kids));
                Assert.Equal(new[] { "Dog", "Emu" }, Names(editor.Nodes[0].Children));
                Assert.Equal("Emu", editor.SelectedNode.NodeInfo.Name);
                Assert.Equal(new[] { "Kitten" }, Names(editor.Nodes[0].Children[1].Children));

                var dog = Find(form, "Dog");
                dog.Owner.Remove(dog);
                Assert.Equal(new[] { "Emu" }, Names(editor.Nodes[0].Children));

                // With an empty source, the editor drops every node it showed.
                editor.NodeSource = new SourceSet<INodeInfo>();
                Assert.Empty(editor.Nodes);
            }
            var outlived = new ExampleForm();
            outlived.Dispose();
            var outlivedCat = Find(outlived, "Cat");
            outlivedCat.Kids.Add(new Node("Kitten", outlivedCat.Kids));
            // The form was disposed without ever being shown, and after that the editor does not
            // pick up the new Kitten.
            Assert.Empty(outlived.Editor.Nodes[0].Children[0].Children);
        }

        [Fact]
        public void EditorHandsOnTheTreesClicksAndKeys()
        {
            using (var form = new ExampleForm())
            {
                form.Show();
                var editor = form.Editor;
                // Reaches the tree view as the first child of the editor's first child control, so
                // this line depends on that layout.
                var tree = (TreeView)editor.Controls[0].Controls[0];
                var heard = new List<string>();
                editor.NodeLeftClick += (s, e) => heard.Add("left " + e.Node.NodeInfo.Name);
                editor.NodeMouseDoubleClick += (s, e) => heard.Add("double " + e.Node.NodeInfo.Name);
                editor.TreeKeyDown += (s, e) => heard.Add("key " + e.KeyCode);
                var plants = tree.Nodes[1];
                // A right click selects Plants but must not be reported as a left click.
                Call.Protected(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(plants, MouseButtons.Right, 1, 0, 0));
                Assert.Equal("Plants", editor.SelectedNode.NodeInfo.Name);
                Call.Protected(tree, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(plants, MouseButtons.Left, 1, 0, 0));
                Call.Protected(tree, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(plants, MouseButtons.Left, 2, 0, 0));
                Call.Protected(tree, "OnKeyDown", new KeyEventArgs(Keys.F2));
                Assert.Equal(new[] { "left Plants", "double Plants", "key F2" }, heard);
            }
        }

        [Fact]
        public void ContextMenuIsBuiltFromTheSelectedNodesButtons()
        {
            using (var form = new ExampleForm())
            {
                form.Show();
                var editor = form.Editor;
                // The context menu belongs to the editor's first child control.
                var menu = editor.Controls[0].ContextMenuStrip;
                // Dog is not a top node, so Rename and Remove are enabled; only Properties is
                // disabled.
                editor.SelectItem("Dog");
                menu.Show(editor, Point.Empty);
                Assert.True(menu.Visible);
                Assert.Equal(new[] { "Add child", "Rename", "", "Remove", "Properties" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // The "-" button shows up as a separator with empty text.
                Assert.IsType<ToolStripSeparator>(menu.Items[2]);
                Assert.Equal(new[] { true, true, true, true, false }, menu.Items.Cast<ToolStripItem>().Select(i => i.Enabled));
                form.NameBox.Text = "Puppy";
                // Add child reads the name box at click time. Puppy lands under Dog, which is
                // index 1 after Cat, and becomes the selection.
                menu.Items[0].PerformClick();
                Assert.Equal("Puppy", editor.SelectedNode.NodeInfo.Name);
                Assert.Equal(new[] { "Puppy" }, Names(editor.Nodes[0].Children[1].Children));
                menu.Close();

                editor.ReadOnly = true;
                menu.Show(editor, Point.Empty);
                // None of the form's buttons sets ReadOnly, so a read-only editor disables every
                // menu item.
                Assert.All(menu.Items.OfType<ToolStripMenuItem>(), item => Assert.False(item.Enabled));
                menu.Close();

                editor.SelectedNode = null;
                menu.Show(editor, Point.Empty);
                // With nothing selected, the menu does not open.
                Assert.False(menu.Visible);
            }
        }

        [Fact]
        public void DisabledAlwaysWinsAndAReadOnlyControlAllowsOnlyReadOnlyButtons()
        {
            Assert.True(new NodeButton("Copy", null) { ReadOnly = true }.CanBeUsed(true));
            // Going by the test's name, the argument is the control's read-only state. A read-only
            // button passes on a read-only control, and a disabled one fails even on a writable
            // control.
            Assert.False(new NodeButton("Copy", null, disabled: true) { ReadOnly = true }.CanBeUsed(false));
        }

        [Fact]
        public void ReusedMenuItemDropsAnImageItsButtonLacks()
        {
            using (var menu = new ContextMenuStrip())
            using (var manager = new ToolStripItemManager(menu.Items))
            {
                // An image list holding exactly one 16×16 bitmap.
                manager.ImageList = Countable.Create(1, i => new Bitmap(16, 16));
                manager.Add(new NodeButton("With image", null) { ImageIndex = 0 }, null, false);
                Assert.NotNull(((ToolStripMenuItem)menu.Items[0]).Image);
                manager.Clear();
                // Index 1 lies past the one-image list, so the item in slot 0 must end with no
                // image rather than keep the earlier one.
                manager.Add(new NodeButton("Without", null) { ImageIndex = 1 }, null, false);
                Assert.Null(((ToolStripMenuItem)menu.Items[0]).Image);
            }
        }
    }
}

/*
 * A small demo app with a window that holds a name box, a node editor and a status bar. The
 * constructor builds two top nodes, each with two children, and hands the editor the form's Tree
 * as its source. Every node gets its menu from the form's Buttons method. Those buttons act on the
 * SourceSets the node holds: Add child adds to Kids, Rename replaces the node in Owner, and Remove
 * removes it from Owner. They read NameBox.Text only when clicked. Whenever the editor's selection
 * changes, the status label shows the selected node's name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities;
using WinForms;
using WinForms.Nodes;

namespace Example
{
    /// <summary>
    /// A node held in its owner's SourceSet; a rename replaces it there with a node that keeps its children.
    /// </summary>
    public class Node : INodeInfo
    {
        /// <summary>
        /// The set this node sits in. Rename and Remove act on it, and Buttons compares it with the
        /// form's Tree to tell a top-level node apart.
        /// </summary>
        public readonly SourceSet<INodeInfo> Owner;
        public readonly SourceSet<INodeInfo> Kids;

        public Node(string name, SourceSet<INodeInfo> owner, SourceSet<INodeInfo> kids = null)
        {
            this.Name = name;
            this.Owner = owner;
            // Passing an existing set, as Rename does, carries the whole subtree over to the new
            // node.
            this.Kids = kids ?? new SourceSet<INodeInfo>();
        }

        public string Name { get; }
        public int ImageIndex => -1;
        public object DataSource => Name;
        public ISourceSet<INodeInfo> Children => Kids;
        /// <summary>
        /// GetMenuButtons calls this with the node itself, so it must be set before a menu is
        /// built.
        /// </summary>
        public Func<Node, IEnumerable<IButtonInfo>> Buttons;
        public IEnumerable<IButtonInfo> GetMenuButtons() => Buttons(this);
    }

    public class NodeButton : IButtonInfo
    {
        private readonly Action<Node> Action;

        public NodeButton(string text, Action<Node> action, bool disabled = false)
        {
            this.Text = text;
            this.Action = action;
            this.Disabled = disabled;
        }

        public bool ReadOnly { get; set; }
        public string Text { get; }
        public int ImageIndex { get; set; } = -1;
        public bool Disabled { get; }

        public Task Click(INodeInfo nodeInfo)
        {
            Action((Node)nodeInfo);
            return Task.CompletedTask;
        }
    }

    public class ExampleForm : Form
    {
        public readonly ToolStripSpringTextBox NameBox = new ToolStripSpringTextBox();
        public readonly EditableNodeEditor Editor = new EditableNodeEditor { Dock = DockStyle.Fill };
        public readonly ToolStripStatusLabel Status = new ToolStripStatusLabel();
        public readonly SourceSet<INodeInfo> Tree = new SourceSet<INodeInfo>();

        public ExampleForm()
        {
            Text = "Node editor example";
            var toolStrip = new ToolStrip { Renderer = FlatToolStripRenderer.Instance };
            toolStrip.Items.Add(new ToolStripLabel("Name:"));
            toolStrip.Items.Add(NameBox);
            NameBox.Text = "New node";
            NameBox.SetupSelectAllOnMouseDown();
            NameBox.EscapePressed += (s, e) => NameBox.Clear();
            var statusStrip = new StatusStrip { Renderer = StatusStripRenderer.Instance };
            statusStrip.Items.Add(Status);
            Editor.SelectedNodeProperty.ValueChanged += (s, e) => Status.Text = Editor.SelectedNode?.NodeInfo.Name;

            // In each group the first name becomes a top node and the rest become its children.
            foreach (var group in new[] { new[] { "Animals", "Dog", "Cat" }, new[] { "Plants", "Tree", "Fern" } })
            {
                var top = NewNode(group[0], Tree);
                Tree.Add(top);
                for (int i = 1; i < group.Length; i++)
                {
                    top.Kids.Add(NewNode(group[i], top.Kids));
                }
            }
            // The tree is filled before the editor gets it, so ExpandAll sees every node.
            Editor.NodeSource = Tree;
            Editor.ExpandAll();
            Controls.Add(Editor);
            Controls.Add(toolStrip);
            Controls.Add(statusStrip);
        }

        private Node NewNode(string name, SourceSet<INodeInfo> owner, SourceSet<INodeInfo> kids = null)
        {
            // Every node made here, including new children and renamed nodes, gets the form's
            // Buttons, so its menu keeps working.
            return new Node(name, owner, kids) { Buttons = Buttons };
        }

        /// <summary>
        /// Top-level nodes can't be renamed or removed: the editor does not follow changes to the top level.
        /// </summary>
        private IEnumerable<IButtonInfo> Buttons(Node node)
        {
            // This is a reference comparison: only nodes whose Owner is the form's own Tree count
            // as top-level.
            bool topLevel = node.Owner == Tree;
            yield return new NodeButton("Add child", n => n.Kids.Add(NewNode(NameBox.Text, n.Kids)));
            // Replace keeps the node's position in Owner. Passing topLevel as the disabled flag
            // locks this button on top nodes.
            yield return new NodeButton("Rename", n => n.Owner.Replace(n, NewNode(NameBox.Text, n.Owner, n.Kids)), topLevel);
            // Going by the menu test, a "-" button becomes a separator, so it needs no action.
            yield return new NodeButton("-", null);
            yield return new NodeButton("Remove", n => n.Owner.Remove(n), topLevel);
            yield return new NodeButton("Properties", null, disabled: true);
        }

        [STAThread]
        public static void Main()
        {
            Application.Run(new ExampleForm());
        }
    }
}

/*
 * Shows a changing hierarchy of INodeInfo objects in a sorted tree view and keeps it in step
 * through a NodeListener, which calls AddNode, RemoveNode and ReplaceNode as nodes appear, vanish
 * or are swapped. An immutable bijection links each node info to its TreeNode, so either can be
 * found from the other. Selection, child lists and events hand out fresh EditableNode wrappers
 * built from a TreeNode and its mapped info. Selection is exposed as a property that reads and
 * writes the tree's selected node and reports changes from AfterSelect.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Immutable;
using Utilities;
using Property = Utilities.Property;

namespace WinForms.Nodes
{
    public partial class EditableNodeView : UserControl
    {
        public EditableNode SelectedNode
        {
            get
            {
                return SelectedNodeProperty.Value;
            }
            set
            {
                SelectedNodeProperty.Value = value;
            }
        }

        public System.Windows.Forms.ImageList ImageList
        {
            get
            {
                return treeView.ImageList;
            }
            set
            {
                treeView.ImageList = value;
            }
        }

        public event NodeEventHandler NodeMouseDoubleClick;
        public event NodeEventHandler NodeLeftClick;
        public event KeyEventHandler TreeKeyDown;

        public ISourceSet<INodeInfo> NodeSource
        {
            get
            {
                return _NodeSource;
            }
            set
            {
                SetNodeSource(value);
            }
        }

        public ICountable<EditableNode> Nodes => GetNodes(treeView.Nodes);

        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                treeView.BackColor = value;
            }
        }

        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                treeView.ForeColor = value;
            }
        }

        /// <summary>
        /// Links each node info to the TreeNode showing it; being immutable, it is reassigned on
        /// each change, and it is reset whenever the node source changes.
        /// </summary>
        private IImmutableBijection<INodeInfo, System.Windows.Forms.TreeNode> _Map = ImmutableBijection.Create<INodeInfo, System.Windows.Forms.TreeNode>();

        public readonly IProperty<EditableNode> SelectedNodeProperty;

        private NodeListener _NodeListener;
        private ISourceSet<INodeInfo> _NodeSource;

        public EditableNodeView()
        {
            InitializeComponent();
            treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseDoubleClick);
            // Sorting by text happens as nodes are inserted, which is why ReplaceNode calls Sort
            // after a rename.
            treeView.Sorted = true;
            treeView.HideSelection = false;
            // Any button, right-click included, selects the clicked node first, so the editor's
            // context menu, which reads SelectedNode when opening, acts on that node.
            treeView.NodeMouseClick += (s, e) =>
            {
                treeView.SelectedNode = e.Node;
                if (e.Button == MouseButtons.Left)
                {
                    OnNodeLeftClick(new NodeEventArgs(GenerateTreeViewNode(e.Node)));
                }
            };
            treeView.KeyDown += new KeyEventHandler(treeView_KeyDown);

            // Reads the tree's selection as a new wrapper, or null when nothing is selected, and
            // raises change notifications from AfterSelect.
            SelectedNodeProperty = Property.Create(
                PropertySource.Create(
                    () =>
                    {
                        if (treeView.SelectedNode != null)
                        {
                            return GenerateTreeViewNode(treeView.SelectedNode);
                        }
                        else
                        {
                            return null;
                        }
                    },
                    action => new TreeViewEventHandler((s, e) => action()),
                    handler => treeView.AfterSelect += handler,
                    handler => treeView.AfterSelect -= handler),
                node =>
                {
                    // Assigns only when the target differs, so setting the current selection does
                    // not write to the tree again.
                    if (node == null)
                    {
                        if (treeView.SelectedNode != null)
                        {
                            treeView.SelectedNode = null;
                        }
                    }
                    else
                    {
                        if (treeView.SelectedNode != node.TreeNode)
                        {
                            treeView.SelectedNode = node.TreeNode;
                        }
                    }
                });
        }

        /// <summary>
        /// The TreeNode must already be in the map, since its info is looked up from it; children
        /// are produced lazily through GetNodes.
        /// </summary>
        private EditableNode GenerateTreeViewNode(System.Windows.Forms.TreeNode treeNode)
        {
            return new EditableNode(
                treeNode,
                _Map.RightToLeft[treeNode],
                () => GetNodes(treeNode.Nodes));
        }

        private ICountable<EditableNode> GetNodes(TreeNodeCollection treeNodes)
        {
            // The index function builds a new EditableNode for the TreeNode at that position each
            // time it is invoked.
            return Countable.Create(treeNodes.Count, index => GenerateTreeViewNode(treeNodes[index]));
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            OnTreeKeyDown(e);
        }

        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            OnNodeMouseDoubleClick(new NodeEventArgs(GenerateTreeViewNode(e.Node)));
        }

        protected virtual void OnTreeKeyDown(KeyEventArgs e)
        {
            TreeKeyDown?.Invoke(this, e);
        }

        protected virtual void OnNodeMouseDoubleClick(NodeEventArgs e)
        {
            NodeMouseDoubleClick?.Invoke(this, e);
        }

        protected virtual void OnNodeLeftClick(NodeEventArgs e)
        {
            NodeLeftClick?.Invoke(this, e);
        }

        /// <summary>
        /// Assigning the same source again does nothing. Otherwise the map, old listener and tree
        /// contents are discarded, and the new listener adds the whole new hierarchy from its
        /// constructor; a null source leaves the tree empty.
        /// </summary>
        private void SetNodeSource(ISourceSet<INodeInfo> value)
        {
            if (_NodeSource != value)
            {
                _Map = ImmutableBijection.Create<INodeInfo, System.Windows.Forms.TreeNode>();
                if (_NodeSource != null)
                {
                    _NodeListener.Dispose();
                }
                treeView.Nodes.Clear();
                _NodeSource = value;
                if (_NodeSource != null)
                {
                    _NodeListener = new NodeListener(
                        AddNode,
                        RemoveNode,
                        ReplaceNode,
                        _NodeSource);
                }
            }
        }

        /// <summary>
        /// Writes only values that differ and reports whether the text changed. Example: a node
        /// showing "A" given info named "B" returns true, while a change of image alone returns
        /// false.
        /// </summary>
        private static bool InitializeTreeNode(System.Windows.Forms.TreeNode treeNode, INodeInfo nodeInfo)
        {
            bool changed = treeNode.Text != nodeInfo.Name;
            if (changed)
            {
                treeNode.Text = nodeInfo.Name;
            }
            if (treeNode.ImageIndex != nodeInfo.ImageIndex)
            {
                treeNode.ImageIndex = nodeInfo.ImageIndex;
            }
            if (treeNode.SelectedImageIndex != nodeInfo.ImageIndex)
            {
                treeNode.SelectedImageIndex = nodeInfo.ImageIndex;
            }
            return changed;
        }

        /// <summary>
        /// The parent must already be mapped, which NodeListener ensures by adding a node before
        /// its children. The mapping is added before any selection, because AfterSelect handlers
        /// wrap the node through the map. select is true only for nodes arriving through a later
        /// change.
        /// </summary>
        private void AddNode(INodeInfo parent, bool select, INodeInfo node)
        {
            var treeNode = new System.Windows.Forms.TreeNode();
            InitializeTreeNode(treeNode, node);
            _Map = _Map.Add(node, treeNode);
            if (parent == null)
            {
                treeView.Nodes.Add(treeNode);
            }
            else
            {
                _Map[parent].Nodes.Add(treeNode);
            }
            if (select)
            {
                treeView.SelectedNode = treeNode;
            }
        }

        /// <summary>
        /// parent is unused here; NodeListener removes children first, so descendants are already
        /// unmapped when this runs.
        /// </summary>
        private void RemoveNode(INodeInfo parent, INodeInfo node)
        {
            var treeNode = _Map[node];
            _Map = _Map.RemoveByLeft(node);
            treeNode.Remove();
        }

        /// <summary>
        /// Keeps the same TreeNode and rebinds it to the new info; NodeListener then adds the new
        /// info's children under it. A changed name re-sorts the tree and selects the renamed node
        /// again.
        /// </summary>
        private void ReplaceNode(INodeInfo parent, INodeInfo oldNode, INodeInfo newNode)
        {
            var treeNode = _Map[oldNode];
            _Map = _Map.SetLeft(treeNode, newNode);
            if (InitializeTreeNode(treeNode, newNode))
            {
                treeView.Sort();
                treeView.SelectedNode = treeNode;
            }
        }

        public void ExpandAll()
        {
            treeView.ExpandAll();
        }

        public void CollapseAll()
        {
            treeView.CollapseAll();
        }

        /// <summary>
        /// Finds the first mapped info whose DataSource is the same object reference (== on object)
        /// and selects its TreeNode; null input changes nothing.
        /// </summary>
        public void SelectItem(object dataSource)
        {
            if (dataSource != null)
            {
                var pair = _Map.FirstOrDefault(kvp => kvp.Key?.DataSource == dataSource);
                if (pair.Value != null)
                {
                    SelectedNode = GenerateTreeViewNode(pair.Value);
                }
            }
        }

        /// <summary>
        /// The node listener is disposed whenever disposing, releasing its subscriptions to child
        /// sets.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                _NodeListener?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class NodeEventArgs : EventArgs
    {
        public readonly EditableNode Node;

        public NodeEventArgs(EditableNode node) => Node = node;
    }

    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
}

/*
 * Wraps an editable node tree view in a user control that adds a context menu and forwards the
 * view's selection, data source, images, colors and events. When the menu opens, it is rebuilt
 * from the selected node's menu buttons, each enabled according to this control's ReadOnly flag,
 * and the opening is cancelled when there are none. A ToolStripItemManager builds and owns the
 * menu items and is disposed along with the control.
 */
using System.Windows.Forms;
using System.Drawing;
using Utilities;
using Property = Utilities.Property;

namespace WinForms.Nodes
{
    public partial class EditableNodeEditor : UserControl
    {
        private readonly DisposableSet Disposables = new DisposableSet();
        private readonly ToolStripItemManager MenuItemManager;

        /// <summary>
        /// Exposes the inner view's selection property directly, so reads, writes and change
        /// notifications all go through the tree view's selection.
        /// </summary>
        public IProperty<EditableNode> SelectedNodeProperty => nodeView.SelectedNodeProperty;
        /// <summary>
        /// Images for menu buttons, indexed by each button's ImageIndex; an index outside the list
        /// leaves that item without an image.
        /// </summary>
        public ICountable<Bitmap> MenuImageList
        {
            get
            {
                return MenuItemManager.ImageList;
            }
            set
            {
                MenuItemManager.ImageList = value;
            }
        }
        private bool _ReadOnly;

        public EditableNodeEditor()
        {
            InitializeComponent();
            nodeView.NodeMouseDoubleClick += new NodeEventHandler(nodeView_NodeMouseDoubleClick);
            nodeView.TreeKeyDown += new KeyEventHandler(nodeView_TreeKeyDown);
            nodeView.NodeLeftClick += new NodeEventHandler(NodeView_NodeLeftClick);
            // Must run after InitializeComponent, which creates contextMenu, whose item collection
            // the manager fills.
            MenuItemManager = new ToolStripItemManager(contextMenu.Items);
            contextMenu.Opening += new System.ComponentModel.CancelEventHandler(contextMenu_Opening);
        }

        private void NodeView_NodeLeftClick(object sender, NodeEventArgs e)
        {
            OnNodeLeftClick(e);
        }

        private void nodeView_TreeKeyDown(object sender, KeyEventArgs e)
        {
            OnTreeKeyDown(e);
        }

        /// <summary>
        /// The menu is rebuilt on every opening, and items from the previous opening are cleared
        /// first so they do not accumulate. Example: a selected node with three buttons yields
        /// three items and the menu opens; no selection or no buttons leaves cancel true and
        /// nothing is shown.
        /// </summary>
        private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool cancel = true;
            MenuItemManager.Clear();
            if (SelectedNode != null)
            {
                foreach (var buttonInfo in SelectedNode.NodeInfo.GetMenuButtons())
                {
                    // Enabled state comes from CanBeUsed with this control's ReadOnly, so
                    // read-only mode disables every button not marked ReadOnly.
                    MenuItemManager.Add(buttonInfo, SelectedNode.NodeInfo, ReadOnly);
                    cancel = false;
                }
            }
            e.Cancel = cancel;
        }

        /// <summary>
        /// Releases the objects this control owns; Dispose calls it only when disposing.
        /// </summary>
        private void DoDispose()
        {
            Disposables.Dispose();
            MenuItemManager.Dispose();
        }

        protected virtual void OnTreeKeyDown(KeyEventArgs e)
        {
            TreeKeyDown?.Invoke(this, e);
        }

        protected virtual void OnNodeMouseDoubleClick(NodeEventArgs e)
        {
            NodeMouseDoubleClick?.Invoke(this, e);
        }

        public virtual void OnNodeLeftClick(NodeEventArgs e)
        {
            NodeLeftClick?.Invoke(this, e);
        }

        private void nodeView_NodeMouseDoubleClick(object sender, NodeEventArgs e)
        {
            OnNodeMouseDoubleClick(e);
        }

        public EditableNode SelectedNode
        {
            get
            {
                return nodeView.SelectedNode;
            }
            set
            {
                nodeView.SelectedNode = value;
            }
        }

        public ImageList TreeViewImageList
        {
            get
            {
                return nodeView.ImageList;
            }
            set
            {
                nodeView.ImageList = value;
            }
        }

        public ISourceSet<INodeInfo> NodeSource
        {
            get
            {
                return nodeView.NodeSource;
            }
            set
            {
                nodeView.NodeSource = value;
            }
        }

        public event NodeEventHandler NodeMouseDoubleClick;
        public event NodeEventHandler NodeLeftClick;
        public event KeyEventHandler TreeKeyDown;

        public ICountable<EditableNode> Nodes => nodeView.Nodes;

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                // Also pushes the color to the inner view, which passes it on to its tree view.
                nodeView.BackColor = value;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                nodeView.ForeColor = value;
            }
        }

        /// <summary>
        /// Only affects which context-menu buttons are enabled; nothing here makes the tree itself
        /// read-only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                _ReadOnly = value;
            }
        }

        public void ExpandAll()
        {
            nodeView.ExpandAll();
        }

        public void CollapseAll()
        {
            nodeView.CollapseAll();
        }

        public void SelectItem(object dataSource)
        {
            nodeView.SelectItem(dataSource);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                DoDispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

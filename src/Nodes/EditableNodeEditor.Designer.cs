namespace WinForms.Nodes
{
    partial class EditableNodeEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.nodeView = new WinForms.Nodes.EditableNodeView();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // nodeView
            // 
            this.nodeView.ContextMenuStrip = this.contextMenu;
            this.nodeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.nodeView.ImageList = null;
            this.nodeView.Location = new System.Drawing.Point(0, 0);
            this.nodeView.Name = "nodeView";
            this.nodeView.NodeSource = null;
            this.nodeView.SelectedNode = null;
            this.nodeView.Size = new System.Drawing.Size(256, 472);
            this.nodeView.TabIndex = 0;
            // 
            // contextMenu
            // 
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // EditableNodeEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nodeView);
            this.Name = "EditableNodeEditor";
            this.Size = new System.Drawing.Size(256, 472);
            this.ResumeLayout(false);

        }

        #endregion

        private EditableNodeView nodeView;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
    }
}

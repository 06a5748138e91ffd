/*
 * Pairs a TreeNode with its NodeInfo and a delegate that supplies the child nodes. Equality and
 * the hash code follow the TreeNode alone, so two instances wrapping the same TreeNode count as
 * equal even with different NodeInfo.
 */
using System;
using System.Windows.Forms;
using Utilities;

namespace WinForms.Nodes
{
    public class EditableNode : IEquatable<EditableNode>
    {
        private readonly Func<ICountable<EditableNode>> GetChildren;

        public readonly TreeNode TreeNode;

        public readonly INodeInfo NodeInfo;

        /// <summary>
        /// Calls the delegate on every access; nothing is cached.
        /// </summary>
        public ICountable<EditableNode> Children => GetChildren();

        public EditableNode(TreeNode treeNode, INodeInfo nodeInfo, Func<ICountable<EditableNode>> getChildren)
        {
            this.TreeNode = treeNode;
            this.NodeInfo = nodeInfo;
            this.GetChildren = getChildren;
        }

        public bool Equals(EditableNode other)
        {
            if (other == null)
                return false;

            return this.TreeNode.Equals(other.TreeNode);
        }

        public override bool Equals(object obj) => Equals(obj as EditableNode);

        public override int GetHashCode() => TreeNode.GetHashCode();

    }
}

/*
 * Walks an INodeInfo hierarchy and reports it to three callbacks: add for the initial walk and
 * later arrivals, remove for departures, and replace for swaps. For each node it produces that
 * node's child set, keeps it in a bijection with the node and subscribes to its changes, so a
 * change event can be traced back to its parent. Parents are reported before their children when
 * added, and after them when removed.
 */
using System;
using System.Linq;
using System.Collections.Immutable;
using Utilities;

namespace WinForms.Nodes
{
    public class NodeListener : IDisposable
    {
        private bool _Disposed = false;

        /// <summary>
        /// Each node's produced child set; the reverse direction finds the parent node from a
        /// change event's sender.
        /// </summary>
        private IImmutableBijection<INodeInfo, IDisposableSet<INodeInfo>> _Map = ImmutableBijection.Create<INodeInfo, IDisposableSet<INodeInfo>>();
        
        private readonly Action<INodeInfo, bool, INodeInfo> Add;
        private readonly Action<INodeInfo, INodeInfo> Remove;
        private readonly Action<INodeInfo, INodeInfo, INodeInfo> Replace;

        public NodeListener(Action<INodeInfo, bool, INodeInfo> add, Action<INodeInfo, INodeInfo> remove, Action<INodeInfo, INodeInfo, INodeInfo> replace, ISourceSet<INodeInfo> nodes)
        {
            Add = add;
            Remove = remove;
            Replace = replace;
            // Roots are added with a null parent and without selection, and the whole walk runs
            // inside the constructor.
            foreach (var node in nodes.AsEnumerable())
            {
                AddNode(null, false, node);
            }
        }

        private void AddChildren(INodeInfo node)
        {
            var set = node.Children.Produce();
            _Map = _Map.Add(node, set);
            set.SetChanged += DisposableSet_SetChanged;
            foreach (var child in set)
            {
                AddNode(node, false, child);
            }
        }

        private void AddNode(INodeInfo parent, bool select, INodeInfo node)
        {
            Add(parent, select, node);
            AddChildren(node);
        }

        private void RemoveChildren(INodeInfo node)
        {
            var set = _Map[node];
            foreach (var child in set)
            {
                RemoveNode(node, child);
            }
            set.SetChanged -= DisposableSet_SetChanged;
            set.Dispose();
            _Map = _Map.RemoveByRight(set);
        }

        private void RemoveNode(INodeInfo parent, INodeInfo node)
        {
            RemoveChildren(node);
            Remove(parent, node);
        }

        /// <summary>
        /// Old children are removed and new children added, while the replacement itself is a
        /// single callback.
        /// </summary>
        private void ReplaceNode(INodeInfo parent, INodeInfo oldNode, INodeInfo newNode)
        {
            RemoveChildren(oldNode);
            Replace(parent, oldNode, newNode);
            AddChildren(newNode);
        }

        /// <summary>
        /// Nodes added by a change are selected; removals and replacements recurse through their
        /// subtrees.
        /// </summary>
        private void DisposableSet_SetChanged(object sender, ISetChangedEventArgs e)
        {
            var parent = _Map.RightToLeft[(IDisposableSet<INodeInfo>)sender];
            foreach (var change in ((ISetChangedEventArgs<INodeInfo>)e).Changes)
            {
                change.Read(
                    newItem =>
                    {
                        AddNode(parent, true, newItem);
                    },
                    oldItem =>
                    {
                        RemoveNode(parent, oldItem);
                    },
                    (oldItem, newItem) =>
                    {
                        ReplaceNode(parent, oldItem, newItem);
                    });
            }
        }

        /// <summary>
        /// Repeat calls do nothing; every child set is unsubscribed and disposed, but no remove
        /// callbacks are made.
        /// </summary>
        public void Dispose()
        {
            if (!_Disposed)
            {
                _Disposed = true;
                foreach (var set in _Map.Rights)
                {
                    set.SetChanged -= DisposableSet_SetChanged;
                    set.Dispose();
                }
                _Map = null;
            }
        }
    }
}

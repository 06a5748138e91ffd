/*
 * Checks that NodeListener, given a tree already held in a SourceSet, first reports every existing
 * node with each parent before its children, then reports later adds, removes and replacements
 * beneath that tree, and reports nothing after Dispose.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using Utilities;
using WinForms.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WinForms.Tests
{
    public class NodeListenerTests
    {
        [Fact]
        public void ReportsParentsFirstThenFollowsChildChangesUntilDisposed()
        {
            var top = new SourceSet<INodeInfo>();
            var root = new Node("root", top);
            var child = new Node("child", root.Kids);
            root.Kids.Add(child);
            child.Kids.Add(new Node("grandchild", child.Kids));
            top.Add(root);
            var log = new List<string>();
            // The first walk passes select as false, while changes made during listening pass
            // true. The root has no parent, so its entry holds an empty name between two spaces.
            var listener = new NodeListener(
                (parent, select, node) => log.Add($"add {parent?.Name} {node.Name} {select}"),
                (parent, node) => log.Add($"remove {parent.Name} {node.Name}"),
                (parent, oldNode, newNode) => log.Add($"replace {parent.Name} {oldNode.Name} {newNode.Name}"),
                top);

            var renamed = new Node("renamed", root.Kids);
            child.Kids.Add(new Node("late", child.Kids));
            // Replacing child logs the removal of its descendants grandchild and late before the
            // replace entry itself. Removing renamed below likewise logs its child before it.
            root.Kids.Replace(child, renamed);
            renamed.Kids.Add(new Node("under renamed", null));
            root.Kids.Remove(renamed);
            listener.Dispose();
            root.Kids.Add(new Node("ignored", null));

            Assert.Equal(new[]
            {
                "add  root False", "add root child False", "add child grandchild False",
                "add child late True",
                "remove child grandchild", "remove child late", "replace root child renamed",
                "add renamed under renamed True",
                "remove renamed under renamed", "remove root renamed",
            }, log);
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
            var root = new Node("root");
            var child = new Node("child");
            root.Kids.Add(child);
            child.Kids.Add(new Node("grandchild"));
            var top = new SourceSet<INodeInfo>();
            top.Add(root);
            var log = new List<string>();
            var listener = new NodeListener(
                (parent, select, node) => log.Add($"add {parent?.Name} {node.Name} {select}"),
                (parent, node) => log.Add($"remove {parent.Name} {node.Name}"),
                (parent, oldNode, newNode) => log.Add($"replace {parent.Name} {oldNode.Name} {newNode.Name}"),
                top);

            var renamed = new Node("renamed");
            child.Kids.Add(new Node("late"));
            root.Kids.Replace(child, renamed);
            renamed.Kids.Add(new Node("under renamed"));
            root.Kids.Remove(renamed);
            listener.Dispose();
            root.Kids.Add(new Node("ignored"));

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

    public class Node : INodeInfo
    {
        public readonly SourceSet<INodeInfo> Kids = new SourceSet<INodeInfo>();

        public Node(string name) => Name = name;

        public string Name { get; }
        public int ImageIndex => 0;
        public object DataSource => Name;
        public ISourceSet<INodeInfo> Children => Kids;
        public List<IButtonInfo> Buttons = new List<IButtonInfo>();
        public IEnumerable<IButtonInfo> GetMenuButtons() => Buttons;
    }
}

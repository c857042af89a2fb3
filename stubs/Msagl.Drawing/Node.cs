// Stand-in for MSAGL's Drawing.Node and Drawing.Subgraph (AutomaticGraphLayout.Drawing is not served here).
using System.Collections.Generic;

namespace Microsoft.Msagl.Drawing
{
    public class Node
    {
        public Node(string id)
        {
            this.Id = id;
            this.LabelText = id;
        }

        public string Id { get; }
        public string LabelText { get; set; }
        public object UserData { get; set; }
        public bool IsVisible { get; set; } = true;
        public NodeAttr Attr { get; } = new NodeAttr();
    }

    public class NodeAttr
    {
        public Shape Shape { get; set; } = Shape.Box;
        public Color FillColor { get; set; } = new Color(255, 255, 255);
    }

    public class Subgraph : Node
    {
        readonly List<Node> nodes = new List<Node>();
        readonly List<Subgraph> subgraphs = new List<Subgraph>();

        public Subgraph(string id) : base(id)
        {
        }

        public IEnumerable<Node> Nodes => this.nodes;
        public IEnumerable<Subgraph> Subgraphs => this.subgraphs;

        public void AddNode(Node node)
        {
            this.nodes.Add(node);
        }

        public void AddSubgraph(Subgraph subgraph)
        {
            this.subgraphs.Add(subgraph);
        }
    }
}

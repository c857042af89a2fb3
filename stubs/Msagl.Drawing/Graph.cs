// Stand-in for the graph model of MSAGL's AutomaticGraphLayout.Drawing, which no registry here serves:
// the nodes, subgraphs and edges that GarveTo builds and the graph viewer shows.
using System.Collections.Generic;
using Microsoft.Msagl.Core.Layout;

namespace Microsoft.Msagl.Drawing
{
    public class Graph
    {
        readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        readonly List<Edge> edges = new List<Edge>();

        public Subgraph RootSubgraph { get; } = new Subgraph("the root subgraph's boundary");

        public LayoutAlgorithmSettings LayoutAlgorithmSettings { get; set; }

        public IEnumerable<Node> Nodes => this.nodes.Values;

        public IEnumerable<Edge> Edges => this.edges;

        public void AddNode(Node node)
        {
            this.nodes[node.Id] = node;
        }

        /// <summary>
        /// Adds an edge between two nodes, adding the nodes that the graph lacks.
        /// </summary>
        public Edge AddEdge(string source, string target)
        {
            foreach (var id in new[] { source, target })
            {
                if (!this.nodes.ContainsKey(id))
                {
                    this.AddNode(new Node(id));
                }
            }

            var edge = new Edge(source, target);
            this.edges.Add(edge);
            return edge;
        }
    }
}

// Stand-in for MSAGL's Drawing.Edge (AutomaticGraphLayout.Drawing is not served here).
namespace Microsoft.Msagl.Drawing
{
    public class Edge
    {
        public Edge(string source, string target)
        {
            this.Source = source;
            this.Target = target;
        }

        public string Source { get; }
        public string Target { get; }
        public string LabelText { get; set; }
        public EdgeAttr Attr { get; } = new EdgeAttr();
    }

    public class EdgeAttr
    {
        public Color Color { get; set; } = new Color(0, 0, 0);
        public ArrowStyle ArrowheadAtSource { get; set; } = ArrowStyle.None;
        public ArrowStyle ArrowheadAtTarget { get; set; } = ArrowStyle.Normal;
    }
}

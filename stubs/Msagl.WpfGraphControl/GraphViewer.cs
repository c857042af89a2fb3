// Stand-in for MSAGL's WPF GraphViewer (AutomaticGraphLayout.WpfGraphControl is not served here).
// It renders nothing: it holds what GarveTo's graph window sets, and setting Graph raises
// LayoutStarted, then LayoutComplete, as the real viewer does around its layout.
using System;
using System.Windows.Controls;
using Microsoft.Msagl.Core;
using Microsoft.Msagl.Drawing;

namespace Microsoft.Msagl.WpfGraphControl
{
    public class GraphViewer
    {
        Graph graph;

        public event EventHandler LayoutStarted;
        public event EventHandler LayoutComplete;
        public event EventHandler<MsaglMouseEventArgs> MouseUp;

        public bool LayoutEditingEnabled { get; set; }
        public bool RunLayoutAsync { get; set; }
        public CancelToken CancelToken { get; set; }
        public LayoutEditor LayoutEditor { get; } = new LayoutEditor();
        public object ObjectUnderMouseCursor { get; set; }

        public Graph Graph
        {
            get => this.graph;
            set
            {
                this.graph = value;
                this.LayoutStarted?.Invoke(this, EventArgs.Empty);
                this.LayoutComplete?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BindToPanel(Panel panel)
        {
            // The real viewer draws the graph into the panel; this stand-in draws nothing.
        }
    }
}

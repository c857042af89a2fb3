// Stand-in for the small value types of MSAGL's AutomaticGraphLayout.Drawing, which no registry here serves.
using System;

namespace Microsoft.Msagl.Drawing
{
    public struct Color
    {
        public Color(byte r, byte g, byte b)
        {
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public override string ToString() => $"#{this.R:X2}{this.G:X2}{this.B:X2}";
    }

    /// <summary>
    /// MSAGL's Shape has many more values, such as Ellipse and Circle; this stub keeps three.
    /// </summary>
    public enum Shape
    {
        Box,
        Diamond,
        Mrecord
    }

    public enum ArrowStyle
    {
        None,
        Normal
    }

    public enum MouseButtons
    {
        None,
        Left,
        Middle,
        Right
    }

    public interface IViewerNode
    {
        Node Node { get; }
    }

    public class MsaglMouseEventArgs : EventArgs
    {
    }

    public class LayoutEditor
    {
        public MouseButtons PressedMouseButtons { get; set; }
    }
}

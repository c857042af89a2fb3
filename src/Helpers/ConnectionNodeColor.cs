/*
 * Fills the shared static red, green and yellow colors of RBMElementColor<Msagl Color> from the
 * inherited RGB shade tuples, turning each into an MSAGL drawing color.
 */
using System.Windows.Media;
using RbmCommon.Interfaces;
using Microsoft.Msagl.Drawing;

namespace GarveTo.Helpers
{
    class ConnectionNodeColor : RBMElementColor<Microsoft.Msagl.Drawing.Color>
    {
        /// <summary>
        /// Runs once, before ConnectionNodeColor is first used; reading the base statics directly
        /// does not trigger it.
        /// </summary>
        static ConnectionNodeColor()
        {
            RBMElementColor<Microsoft.Msagl.Drawing.Color>.RedColor    = new Microsoft.Msagl.Drawing.Color(RedShade.Item1,    RedShade.Item2,    RedShade.Item3);
            RBMElementColor<Microsoft.Msagl.Drawing.Color>.GreenColor  = new Microsoft.Msagl.Drawing.Color(GreenShade.Item1,  GreenShade.Item2,  GreenShade.Item3);
            RBMElementColor<Microsoft.Msagl.Drawing.Color>.YellowColor = new Microsoft.Msagl.Drawing.Color(YellowShade.Item1, YellowShade.Item2, YellowShade.Item3);
        }        
    }
}

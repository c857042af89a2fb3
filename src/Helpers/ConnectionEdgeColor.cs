using System.Collections.Generic;

using RbmCommon.Models;

namespace GarveTo.Helpers
{
    class ConnectionEdgeColor
    {
        readonly Dictionary<ConnectionSubType, Microsoft.Msagl.Drawing.Color> colors;
        
        public ConnectionEdgeColor()
        {
            this.colors = new Dictionary<ConnectionSubType, Microsoft.Msagl.Drawing.Color>();

            // I couldn't find a predefined color (out of ~100 offered), which had corresponding
            // hex value, therefore will create color from bytes, which takes: R, G, B (0-255) 
            foreach (var conColor in ConnectionSubTypesColors.ConnectionColorAsRGBBytes)
            {
                // Each value needs at least three bytes; Add throws if the table repeats a
                // subtype.
                this.colors.Add(conColor.Key, new Microsoft.Msagl.Drawing.Color(conColor.Value[0], conColor.Value[1], conColor.Value[2]));
            }
        }

        public Microsoft.Msagl.Drawing.Color GetColor(ConnectionSubType connectionSubType)
        {
            // Throws KeyNotFoundException when the subtype has no entry in the RGB byte table.
            return this.colors[connectionSubType];
        }
    }
}

/*
 * Maps each of the eight ConnectionSubType values to an edge colour stored as three bytes: red at
 * index 0, green at 1 and blue at 2. Every enum value has an entry, so looking up any defined kind
 * by the indexer finds a colour.
 */
using System.Collections.Generic;

namespace RbmCommon.Models
{
    public static class ConnectionSubTypesColors
    {
        /// <summary>
        /// R, G, B (0-255) of the edge colour of each kind of connection.
        /// </summary>
        public static Dictionary<ConnectionSubType, byte[]> ConnectionColorAsRGBBytes { get; } = new Dictionary<ConnectionSubType, byte[]>
        {
            { ConnectionSubType.Clicked,  new byte[] {  46, 139,  87 } },
            { ConnectionSubType.Screwed,  new byte[] {  30, 144, 255 } },
            { ConnectionSubType.Bolted,   new byte[] {   0,   0, 205 } },
            { ConnectionSubType.Nailed,   new byte[] { 148,   0, 211 } },
            { ConnectionSubType.Glued,    new byte[] { 255, 140,   0 } },
            { ConnectionSubType.Welded,   new byte[] { 178,  34,  34 } },
            { ConnectionSubType.Mortared, new byte[] { 139,  69,  19 } },
            { ConnectionSubType.Cast,     new byte[] {  64,  64,  64 } },
        };
    }
}

using System.Collections.Generic;

namespace RbmCommon.Models
{
    public class ExportConnectionData
    {
        public string Function { get; set; }
        public ElementInfo BasicInfo { get; set; }

        /// <summary>
        /// Connected element id and the kind of connection to it.
        /// </summary>
        public Dictionary<int, ConnectionSubType> Connections { get; set; } = new Dictionary<int, ConnectionSubType>();
        public bool DrawElementConnections { get; set; }
    }
}

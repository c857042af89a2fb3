/*
 * The root object of the export file: a list of element records.
 */
using System.Collections.Generic;

namespace RbmCommon.Models
{
    public class ModelExport
    {
        public List<ElementInfo> Elements { get; set; } = new List<ElementInfo>();
    }
}

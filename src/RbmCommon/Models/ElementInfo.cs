/*
 * Holds one building element's record from the model export: its identity and placement, its
 * assembly and disassembly data, its reuse score and recovery option, its quantities and carbon
 * figures, and its material.
 */
namespace RbmCommon.Models
{
    public class ElementInfo
    {
        public int    ElementId { get; set; }
        public string ElementFunction { get; set; }
        public string Category { get; set; }
        public string FamilyName { get; set; }
        public string TypeName { get; set; }
        public string LevelName { get; set; }
        public string Space { get; set; }
        public string Product { get; set; }
        public bool   IsIntermediary { get; set; }

        public int    AssemblySequenceNumber { get; set; }
        public string DisassemblySteps { get; set; }
        public int    NumberOfConnections { get; set; }

        public double TotalRP { get; set; }
        public string RecoveringLCOption { get; set; }

        public double Volume { get; set; }
        public double Area { get; set; }
        public double EmbodiedCarbon { get; set; }
        public double ReusedCarbon { get; set; }
        public double ReusedMaterial { get; set; }
        public double MaterialTonnage { get; set; }
        public double ReusedMaterialTonnage { get; set; }

        public ElementMaterial Material { get; set; }

        /// <summary>
        /// Material must be set before MaterialName or HasHazardousMaterial is read, or they throw
        /// NullReferenceException. With Json.NET's default settings these get-only properties are
        /// written when serializing but skipped when reading back.
        /// </summary>
        public string MaterialName => this.Material.Name;
        public bool   HasHazardousMaterial => this.Material.IsHazardousMaterial;
        public double TotalRPReport => this.TotalRP;
    }
}

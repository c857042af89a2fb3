/*
 * Holds one spreadsheet row describing a building element: its identity, location, assembly data
 * and carbon and material figures. The string constants hold each column's header text, and
 * PrettyColumnsTitles lists them in column order. The constructor fixes every value except Space
 * and Product, whose setters replace null or empty text with "Unknown". Rows compare equal, and
 * hash, by ElementId alone.
 */
using System.Collections.Generic;

namespace GarveTo.Models
{
    public class ExcelData
    {
        #region "Excel columns name"
        /// <summary>
        /// Header labels, one per property below; PrettyColumnsTitles gives their left-to-right
        /// order.
        /// </summary>
        internal const string ElementFunctionColumnName                 = "Element function";
        internal const string FamilyNameColumnName                      = "Family Name";
        internal const string TypeNameColumnName                        = "Type";
        internal const string MaterialNameColumnName                    = "Material name";
        internal const string LevelNameColumnName                       = "Level";
        internal const string ElementIdColumnName                       = "ID";
        internal const string SpacesNameColumnName                      = "Spaces";
        internal const string ProductColumnName                         = "Product";
        internal const string AssemblySequenceNumberColumnName          = "Sequence Number";
        internal const string DisassemblyStepsColumnName                = "No. disassembly steps";
        /// <summary>
        /// The label has two spaces between "of" and "Connections", and any comparison against
        /// header text sees them as written.
        /// </summary>
        internal const string NumberOfConnectionsColumnName             = "Number of  Connections";
        internal const string TotalRPColumnName                         = "Total RP";
        internal const string RecoveringLCOptionColumnName              = "Recovering LC Option";
        internal const string VolumeColumnName                          = "Volume (m3)";
        internal const string AreaColumnName                            = "Area (m2)";
        internal const string EmbodiedCarbonColumnName                  = "Embodied carbon (kgCO2e/kg)";
        /// <summary>
        /// The label reads "Avoided carbon" while the constant and the ReusedCarbon property use a
        /// different word.
        /// </summary>
        internal const string ReusedCarbonColumnName                    = "Avoided carbon (kgCO2e/kg)";
        internal const string ReusedMaterialColumnName                  = "Reused Material(m3)";
        internal const string MaterialTonnageColumnName                 = "Material Tonnage";
        internal const string ReusedMaterialTonnageColumnName           = "Reused Material Tonnage";

        /// <summary>
        /// Getter-only, but it returns one shared mutable List, so an Add or Remove by any caller
        /// changes it for every caller. Its order matches the property declarations, not the
        /// constructor's parameter order.
        /// </summary>
        internal static List<string> PrettyColumnsTitles { get; } = new List<string>
                                                                    {
                                                                        ElementFunctionColumnName,
                                                                        FamilyNameColumnName,
                                                                        TypeNameColumnName,
                                                                        MaterialNameColumnName,
                                                                        LevelNameColumnName,
                                                                        ElementIdColumnName,
                                                                        SpacesNameColumnName,
                                                                        ProductColumnName,                                                                        
                                                                        AssemblySequenceNumberColumnName,
                                                                        DisassemblyStepsColumnName,
                                                                        NumberOfConnectionsColumnName,
                                                                        TotalRPColumnName,
                                                                        RecoveringLCOptionColumnName,
                                                                        VolumeColumnName,
                                                                        AreaColumnName,
                                                                        EmbodiedCarbonColumnName,
                                                                        ReusedCarbonColumnName,
                                                                        ReusedMaterialColumnName,
                                                                        MaterialTonnageColumnName,
                                                                        ReusedMaterialTonnageColumnName
                                                                    };
        #endregion

        public string ElementFunction { get; }
        public string FamilyName { get; }
        public string TypeName { get; }
        public string MaterialName { get; }
        public string LevelName { get; }
        /// <summary>
        /// The only value that Equals and GetHashCode look at.
        /// </summary>
        public int    ElementId { get; }

        /// <summary>
        /// Once the constructor has run, this never holds null or empty text, because it is set
        /// only through Space.
        /// </summary>
        private string space;
        public string Space
        {
            get
            {
                return space;
            }
            set
            {
                // Null and empty both become "Unknown"; whitespace-only text such as " " is kept
                // as it is.
                if (string.IsNullOrEmpty(value))
                {
                    space = "Unknown";
                    return;
                }

                space = value;
            }
        }

        /// <summary>
        /// Same rule as space: after construction it holds "Unknown" or the text that was given.
        /// </summary>
        private string product;
        public string Product
        {
            get
            {
                return product;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    product = "Unknown";
                    return;
                }

                product = value;
            }
        }

        public int    AssemblySequenceNumber { get; }
        public string DisassemblySteps { get; }
        public int    NumberOfConnections { get; }

        public double TotalRPReport { get; }
        public string RecoveringLCOption { get; }

        public double Volume { get; }
        public double Area { get; }
        public double EmbodiedCarbon { get; }
        public double ReusedCarbon { get; }
        public double ReusedMaterial { get; }
        public double MaterialTonnage { get; }
        public double ReusedMaterialTonnage { get; }

        /// <summary>
        /// Parameters come in a different order from the columns: typeName follows elementFunction
        /// directly, and familyName, space and product come last. Many neighbouring parameters
        /// share a type, so swapping volume and area, for example, still compiles; check positional
        /// arguments by name.
        /// </summary>
        public ExcelData(string   elementFunction,
                         string   typeName,
                         string   materialName,
                         string   levelName,
                         int      elementId,
                         int      assemblySequenceNumber,
                         string   disassemblySteps,
                         int      numberOfConnections,
                         double   totalRPReport,
                         string   recoveringLCOption,
                         double   volume,
                         double   area,
                         double   embodiedCarbon,
                         double   reusedCarbon,
                         double   reusedMaterial,
                         double   materialTonnage,
                         double   reusedMaterialTonnage,
                         string   familyName,
                         string   space,
                         string   product)
        {
            this.ElementFunction   = elementFunction;
            this.TypeName          = typeName;
            this.MaterialName      = materialName;
            this.LevelName         = levelName;
            this.ElementId         = elementId;
            this.AssemblySequenceNumber = assemblySequenceNumber;
            this.DisassemblySteps       = disassemblySteps;
            this.NumberOfConnections    = numberOfConnections;
            this.TotalRPReport          = totalRPReport;
            this.RecoveringLCOption     = recoveringLCOption;
            this.Volume                 = volume;
            this.Area                   = area;
            this.EmbodiedCarbon         = embodiedCarbon;
            this.ReusedCarbon           = reusedCarbon;
            this.ReusedMaterial         = reusedMaterial;
            this.MaterialTonnage        = materialTonnage;
            this.ReusedMaterialTonnage  = reusedMaterialTonnage;
            this.FamilyName             = familyName;
            // Assigned through the properties rather than the fields, so null or empty arguments
            // become "Unknown".
            this.Space                  = space;
            this.Product                = product;
        }

        /// <summary>
        /// Two rows with the same ElementId are equal even when every other value differs, so a
        /// HashSet or Distinct keeps only the first such row.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The cast gives null for a null or non-ExcelData argument, which makes the result
            // false.
            ExcelData excelData = obj as ExcelData;
            return excelData != null && this.ElementId == excelData.ElementId;
        }

        /// <summary>
        /// Hashes the same single key that Equals compares, so hash-based collections stay
        /// consistent.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ElementId.GetHashCode();
        }
    }
}

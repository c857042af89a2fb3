/*
 * Describes an element's material by name, CO2 value and hazardous flag.
 */
namespace RbmCommon.Models
{
    public class ElementMaterial
    {
        public string Name { get; set; }
        public double CO2 { get; set; }
        public bool   IsHazardousMaterial { get; set; }
    }
}

/*
 * Holds eight separate R scores and a total score for one element; this class does not derive the
 * total from R1 to R8.
 */
namespace RbmCommon.Models
{
    public class ReusePotentialIndicator
    {
        public double R1 { get; set; }
        public double R2 { get; set; }
        public double R3 { get; set; }
        public double R4 { get; set; }
        public double R5 { get; set; }
        public double R6 { get; set; }
        public double R7 { get; set; }
        public double R8 { get; set; }
        public double TotalRPScore { get; set; }
    }
}

/*
 * Pairs an element with its function, sequence number and reuse scores; ElementId reads through
 * ElementBasicInfo, which must be set.
 */
namespace RbmCommon.Models
{
    public class ReusePotentialElement
    {
        public string ElementFunction { get; set; }
        public ElementInfo ElementBasicInfo { get; set; }
        public int SequenceNumber { get; set; }
        public int ElementId => this.ElementBasicInfo.ElementId;
        public ReusePotentialIndicator ReusePotentialIndicator { get; set; }
    }
}

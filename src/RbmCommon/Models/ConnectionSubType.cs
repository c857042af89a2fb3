namespace RbmCommon.Models
{
    /// <summary>
    /// Kinds of connection between two building elements, from the easiest to take apart to the hardest.
    /// </summary>
    public enum ConnectionSubType
    {
        Clicked,
        Screwed,
        Bolted,
        Nailed,
        Glued,
        Welded,
        Mortared,
        Cast
    }
}

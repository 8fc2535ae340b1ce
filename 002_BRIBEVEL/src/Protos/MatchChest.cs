namespace Protos
{
    /// <summary>
    /// A bag won in a match, as the backend describes it: the bag slot it goes to, its kind and
    /// the tour it comes from (the "position", "subType" and "tourId" of a match chest).
    /// </summary>
    public class MatchChest
    {
        public int Position { get; set; }
        public string SubType { get; set; }
        public string TourId { get; set; }
    }
}

namespace NetSDKCSControl
{
    /// <summary>
    /// A span in pixels: the fill starts at x = Start and stops before x = End.
    /// </summary>
    public class TimePoint
    {
        public int Start { get; set; }
        public int End { get; set; }
    }
}

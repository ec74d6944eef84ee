namespace NetSDKCSControl
{
    /// <summary>
    /// A span in pixels: the fill starts at x = Start and stops before x = End.
    /// </summary>
    public class TimePoint
    {
        private int start;
        private int end;

        public int Start { get { return start; } set { start = value; } }
        public int End { get { return end; } set { end = value; } }
    }
}

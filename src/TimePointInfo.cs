namespace NetSDKCSControl
{
    /// <summary>
    /// The spans of one type in pixels, ready to be painted into that type's row.
    /// </summary>
    public class TimePointInfo
    {
        private Em_Type type;
        private TimePoint[] timePoints;

        public Em_Type Type { get { return type; } set { type = value; } }
        public TimePoint[] TimePoints { get { return timePoints; } set { timePoints = value; } }
    }
}

namespace NetSDKCSControl
{
    /// <summary>
    /// The spans of one type in pixels, ready to be painted into that type's row.
    /// </summary>
    public class TimePointInfo
    {
        public Em_Type Type { get; set; }
        public TimePoint[] TimePoints { get; set; }
    }
}

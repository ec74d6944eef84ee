namespace NetSDKCSControl
{
    /// <summary>
    /// One recording span within a day, from its begin time to its end time. An end of 24:00:00
    /// marks the end of the day.
    /// </summary>
    public class RecordTime
    {
        public int BeginHour { get; set; }
        public int BeginMinute { get; set; }
        public int BeginSecond { get; set; }
        public int EndHour { get; set; }
        public int EndMinute { get; set; }
        public int EndSecond { get; set; }
    }
}

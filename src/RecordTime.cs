namespace NetSDKCSControl
{
    /// <summary>
    /// One recording span within a day, from its begin time to its end time. An end of 24:00:00
    /// marks the end of the day.
    /// </summary>
    public class RecordTime
    {
        private int beginHour;
        private int beginMinute;
        private int beginSecond;
        private int endHour;
        private int endMinute;
        private int endSecond;

        public int BeginHour { get { return beginHour; } set { beginHour = value; } }
        public int BeginMinute { get { return beginMinute; } set { beginMinute = value; } }
        public int BeginSecond { get { return beginSecond; } set { beginSecond = value; } }
        public int EndHour { get { return endHour; } set { endHour = value; } }
        public int EndMinute { get { return endMinute; } set { endMinute = value; } }
        public int EndSecond { get { return endSecond; } set { endSecond = value; } }
    }
}

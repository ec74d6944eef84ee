using System.Collections.Generic;

namespace NetSDKCSControl
{
    /// <summary>
    /// Orders spans by begin time: hour, then minute, then second. A null span comes first.
    /// </summary>
    public class TimeComparer : IComparer<RecordTime>
    {
        public int Compare(RecordTime x, RecordTime y)
        {
            if (x == null)
            {
                return y == null ? 0 : -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (x.BeginHour != y.BeginHour)
            {
                return x.BeginHour.CompareTo(y.BeginHour);
            }
            if (x.BeginMinute != y.BeginMinute)
            {
                return x.BeginMinute.CompareTo(y.BeginMinute);
            }
            return x.BeginSecond.CompareTo(y.BeginSecond);
        }
    }
}

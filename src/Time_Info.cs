namespace NetSDKCSControl
{
    /// <summary>
    /// The recording spans of one type, as handed to TimeProgressBar.SetTimeInfo.
    /// </summary>
    public class Time_Info
    {
        private Em_Type type;
        private RecordTime[] times;

        public Em_Type Type { get { return type; } set { type = value; } }
        public RecordTime[] Times { get { return times; } set { times = value; } }
    }
}

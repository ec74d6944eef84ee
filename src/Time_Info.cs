namespace NetSDKCSControl
{
    /// <summary>
    /// The recording spans of one type, as handed to TimeProgressBar.SetTimeInfo.
    /// </summary>
    public class Time_Info
    {
        public Em_Type Type { get; set; }
        public RecordTime[] Times { get; set; }
    }
}

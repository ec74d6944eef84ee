namespace NetSDKCSControl
{
    /// <summary>
    /// The recording types, one for each row of TimeProgressBar from top to bottom.
    /// </summary>
    public enum Em_Type
    {
        General,
        Motion,
        Alarm,
        MotionAlarm
    }
}

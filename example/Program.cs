/*
 * Opens one window with a TimeProgressBar that shows its hour header, and fills the bar's four
 * rows with sample spans once the window first appears. Main builds the form and the bar, hooks
 * the Shown event, and then hands control to the WinForms message loop. Span only packs six
 * numbers into a RecordTime.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetSDKCSControl.Example
{
    /// <summary>
    /// Shows one TimeProgressBar with the hour header and a few spans of each recording type.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "TimeProgressBar";
            form.ClientSize = new System.Drawing.Size(520, 90);
            TimeProgressBar bar = new TimeProgressBar();
            bar.IsWithHeader = true;
            bar.Location = new System.Drawing.Point(10, 10);
            bar.Size = new System.Drawing.Size(500, 70);
            form.Controls.Add(bar);
            // The spans are handed over in the Shown handler, which runs after the form and the
            // bar are on screen rather than before Application.Run.
            form.Shown += delegate
            {
                // General leaves a gap from 08:30 to 09:00 and runs to 24:00:00, the end of the
                // day. MotionAlarm repeats the Motion and Alarm spans together.
                bar.SetTimeInfo(new List<Time_Info>
                {
                    new Time_Info { Type = Em_Type.General, Times = new[] { Span(0, 0, 0, 8, 30, 0), Span(9, 0, 0, 24, 0, 0) } },
                    new Time_Info { Type = Em_Type.Motion, Times = new[] { Span(6, 15, 0, 7, 45, 0), Span(13, 0, 0, 14, 30, 0) } },
                    new Time_Info { Type = Em_Type.Alarm, Times = new[] { Span(10, 0, 0, 11, 0, 0) } },
                    new Time_Info { Type = Em_Type.MotionAlarm, Times = new[] { Span(6, 15, 0, 7, 45, 0), Span(10, 0, 0, 11, 0, 0), Span(13, 0, 0, 14, 30, 0) } }
                });
            };
            Application.Run(form);
        }

        static RecordTime Span(int beginHour, int beginMinute, int beginSecond, int endHour, int endMinute, int endSecond)
        {
            return new RecordTime { BeginHour = beginHour, BeginMinute = beginMinute, BeginSecond = beginSecond, EndHour = endHour, EndMinute = endMinute, EndSecond = endSecond };
        }
    }
}

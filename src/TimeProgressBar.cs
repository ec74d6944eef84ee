/*
 * A WinForms control that draws a 24-hour bar split into four stacked rows and fills each row with
 * the recorded time spans of one recording type. On each paint, OnPaint first calls DrawBar, which
 * derives the geometry fields (BarWidth, HourWidth, RectY, RectHeight) from the control size and
 * draws the frame and optional hour scale. It then calls SetTimeInfo with the stored list.
 * SetTimeInfo and Clear draw through CreateGraphics using that stored geometry, so they depend on
 * a DrawBar having run. TimeToPoint turns clock times into pixel columns, while Merge and Contains
 * can join overlapping or touching spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace NetSDKCSControl
{
    /// <summary>
    /// Rows from top to bottom are General, Motion, Alarm and MotionAlarm. The interior of row k
    /// starts at RectY + k*RectHeight + k + 1, because each row is followed by a one-pixel frame
    /// line.
    /// </summary>
    public class TimeProgressBar : UserControl
    {
        /// <summary>
        /// Horizontal inset of the bar. TimeToPoint adds MarginLR + 1 to every column so spans
        /// start just inside the left frame line.
        /// </summary>
        private int MarginLR            = 5;
        /// <summary>
        /// Top of the first row when the header is shown. Ticks run from 5 pixels above it down to
        /// it, and labels are drawn at y = 0.
        /// </summary>
        private int MarginTopWithHeader = 18;
        private int MarginTop           = 3;

        private const int Hours = 24;

        /// <summary>
        /// Geometry written by DrawBar on every paint and read by Clear, SetTimeInfo and
        /// TimeToPoint. These fields are zero until the first paint.
        /// </summary>
        private int BarWidth;
        private int HourWidth;
        private int RectHeight;
        private int RectY;
        private bool isWithHeader;
        /// <summary>
        /// Fill colours for the four rows, listed top to bottom.
        /// </summary>
        private Color generalColor          = Color.Lime;
        private Color motionColor           = Color.Gold;
        private Color alarmColor            = Color.Red;
        private Color motionAlarmColor      = Color.LightSeaGreen;
        /// <summary>
        /// The last non-empty list given to SetTimeInfo. OnPaint redraws it so spans survive
        /// repaints, and Clear sets it to null.
        /// </summary>
        private List<Time_Info> timeInfoList;


        public bool IsWithHeader
        {
            get { return isWithHeader; }
            set
            {
                // The value is only stored here. The layout changes at the next paint, when
                // DrawBar reads it to choose RectY.
                isWithHeader = value;
            }
        }

        #region Get or Set Color Type
        /// <summary>
        /// 表示常规录像颜色
        /// </summary>
        public Color GeneralColor
        {
           get { return generalColor; }
           set { generalColor = value; } 
        }

        /// <summary>
        /// 表示动检录像颜色
        /// </summary>
        public Color MotionColor 
        {
            get { return motionColor; }
            set { motionColor = value; } 
        }

        /// <summary>
        /// 表示外部报警录像颜色
        /// </summary>
        public Color AlarmColor
        {
            get { return alarmColor; }
            set { alarmColor = value; }
        }

        /// <summary>
        /// 表示动检或外部报警录像颜色
        /// </summary>
        public Color MotionAlarmColor
        {
            get { return motionAlarmColor; }
            set { motionAlarmColor = value; }
        }
        #endregion

        public List<Time_Info> TimeInfoList { get { return timeInfoList; }  set { timeInfoList = value; } }

        public TimeProgressBar()
        {
            // The designer setup sets a minimum size of 490 by 40, so at minimum BarWidth is 456
            // (HourWidth 19) and RectHeight is 8, or 4 with the header.
            InitializeComponent();
        }

        #region Draw TimeBar
        protected override void OnPaint(PaintEventArgs e)
        {
            // Order matters, because DrawBar sets the geometry that SetTimeInfo uses. SetTimeInfo
            // draws on its own CreateGraphics surface rather than on e.Graphics.
            DrawBar(e.Graphics);

            SetTimeInfo(TimeInfoList);
            base.OnPaint(e);
        }

        /// <summary>
        /// 绘制进度条矩形
        /// </summary>
        private void DrawBar(Graphics g)
        {
            #region get bar width and rectangle height
            // BarWidth is the largest multiple of 24 that fits in Width - 2*MarginLR - 2.
            // For example, Width 500 gives 488 % 24 = 8, so BarWidth is 480.
            if ((Width - 2 * MarginLR - 2) % Hours == 0)
            {
                BarWidth = Width - 2 * MarginLR - 2;
            }
            else
            {
                BarWidth = Width - 2 * MarginLR - 2 - (Width - 2 * MarginLR - 2) % Hours;
            }
            // The division is exact because BarWidth is a multiple of 24; for example, 480 gives
            // 20 pixels per hour.
            HourWidth = BarWidth / Hours;
            
            if (IsWithHeader)
            {
                RectY = MarginTopWithHeader;
            }
            else
            {
                RectY = MarginTop;
            }
            // This is a floor division: RectHeight = floor((Height - RectY - 5) / 4). For example,
            // Height 40 with the header gives 17, so RectHeight is 4; without the header it gives
            // 32, so RectHeight is 8.
            if ((Height - RectY - 5) % 4 == 0)
            {
                RectHeight = (Height - RectY - 5) / 4;
            }
            else
            {
                RectHeight = (Height - RectY - 5 - (Height - RectY - 5) % 4) / 4;
            }
            #endregion

            #region draw rect fremwork

            // The vertical lines span four rows plus their four divider lines, hence the + 4.
            g.DrawLine(new Pen(new SolidBrush(Color.Black)), new Point(MarginLR, RectY), new Point(MarginLR, RectY + 4 * RectHeight + 4));
            g.DrawLine(new Pen(new SolidBrush(Color.Black)), new Point(MarginLR + BarWidth, RectY), new Point(MarginLR + BarWidth, RectY + 4 * RectHeight + 4));

            g.DrawLine(new Pen(new SolidBrush(Color.Black)), new Point(MarginLR, RectY), new Point(MarginLR + BarWidth, RectY));
            // Divider i sits at RectY + i*RectHeight + i, which leaves RectHeight clear pixels in
            // each row; i = 4 is the bottom edge.
            for (int i = 1; i <= 4; i++)
            {
                g.DrawLine(new Pen(new SolidBrush(Color.Black)), new Point(MarginLR, RectY + i * RectHeight + i), new Point(MarginLR + BarWidth, RectY + i * RectHeight + i));
            }
            #endregion

            #region draw scale

            if (IsWithHeader)
            {
                // Draws 25 ticks, for hours 0 through 24, one every HourWidth pixels from the left
                // frame line.
                for (int i = 0; i <= Hours; i++)
                {
                    g.DrawLine(new Pen(new SolidBrush(Color.Black)), new Point(i * HourWidth + MarginLR, MarginTopWithHeader - 5), new Point(i * HourWidth + MarginLR, MarginTopWithHeader));
                    // Two-digit labels are shifted further left so each number sits roughly
                    // centred over its tick.
                    if (i < 10)
                    {
                        g.DrawString(i.ToString(), new Font("Arial", 8), new SolidBrush(Color.Black), new PointF(i * HourWidth + MarginLR - 5, 0));
                    }
                    else
                    {
                        g.DrawString(i.ToString(), new Font("Arial", 8), new SolidBrush(Color.Black), new PointF(i * HourWidth + MarginLR - 8, 0));
                    }
                }
            }
            #endregion
        }
        
        /// <summary>
        /// 清除矩形内颜色
        /// </summary>
        public void Clear()
        {
            // With the list null, later paints show only the empty frame, because SetTimeInfo
            // returns early.
            timeInfoList = null;
            Graphics g = CreateGraphics();
            // Each fill covers one row interior, from MarginLR + 1 up to MarginLR + BarWidth,
            // which leaves the frame lines intact. It uses the geometry from the last DrawBar.
            g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + 1, BarWidth - 1, RectHeight));

            g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + RectHeight + 2, BarWidth - 1, RectHeight));

            g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + 2 * RectHeight + 3, BarWidth - 1, RectHeight));

            g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + 3 * RectHeight + 4, BarWidth - 1, RectHeight));
            g.Dispose();
        }
        #endregion

        #region Paint colour
        public void SetTimeInfo(List<Time_Info> _timeInfoList)
        {
            // A null or empty list returns before anything is stored or drawn, so it neither
            // clears rows nor replaces the stored list; Clear does that.
            if (_timeInfoList == null || _timeInfoList.Count == 0)
            {
                return;
            }
            // Storing the list lets OnPaint redraw it. When called from OnPaint, this reassigns
            // the same list.
            this.TimeInfoList = _timeInfoList;
            #region convert recordtime to timepoint
            Graphics g = CreateGraphics();
            List<TimePointInfo> timePointList = new List<TimePointInfo>();
            foreach (Time_Info timeInfo in _timeInfoList)
            {
                List<RecordTime> times = timeInfo.Times.ToList();
                times.Sort(new TimeComparer());


                #region merge recordTime
                Merge(times);
                #endregion

                TimePointInfo tempTimePoint = new TimePointInfo();
                tempTimePoint.Type      = timeInfo.Type;
                // TimePoints has one entry per element of Times, and the entry is null wherever
                // that span is null.
                tempTimePoint.TimePoints = TimeToPoint(timeInfo.Times);
                timePointList.Add(tempTimePoint);
                
            }
            #endregion

            #region draw recordtime on progress bar
            // Each type owns one row. The row is first filled with BackColor, then each span is
            // drawn from Start up to End. If two entries share a type, the later one erases the
            // earlier one's spans. A Type matching none of the four cases draws nothing.
            foreach (TimePointInfo timePoints in timePointList)
            {
                switch(timePoints.Type)
                {
                    case Em_Type.General:
                        // Row 0 starts at RectY + 1. Each row below adds RectHeight + 1, which
                        // gives the offsets +2, +3 and +4 in the other cases.
                        g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + 1, BarWidth - 1, RectHeight));
                        for (int i = 0; i < timePoints.TimePoints.Length; i++)
                        {
                            if (timePoints.TimePoints[i] != null)
                            {
                                g.FillRectangle(new SolidBrush(GeneralColor), new RectangleF(timePoints.TimePoints[i].Start, RectY + 1, timePoints.TimePoints[i].End - timePoints.TimePoints[i].Start, RectHeight));
                            }
                        }
                        break;
                    case Em_Type.Motion:
                        g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + RectHeight + 2, BarWidth - 1, RectHeight));
                        for (int i = 0; i < timePoints.TimePoints.Length; i++)
                        {
                            if (timePoints.TimePoints[i] != null)
                            {
                                g.FillRectangle(new SolidBrush(MotionColor), new RectangleF(timePoints.TimePoints[i].Start, RectY + RectHeight + 2, timePoints.TimePoints[i].End - timePoints.TimePoints[i].Start, RectHeight));

                            }
                        }
                        break;
                    case Em_Type.Alarm:
                        g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + 2 * RectHeight + 3, BarWidth - 1, RectHeight));

                        for (int i = 0; i < timePoints.TimePoints.Length; i++)
                        {
                            if (timePoints.TimePoints[i] != null)
                            {
                                g.FillRectangle(new SolidBrush(AlarmColor), new RectangleF(timePoints.TimePoints[i].Start, RectY + 2 * RectHeight + 3, timePoints.TimePoints[i].End - timePoints.TimePoints[i].Start, RectHeight));

                            }
                        }
                        break;
                    case Em_Type.MotionAlarm:

                        g.FillRectangle(new SolidBrush(BackColor), new RectangleF(MarginLR + 1, RectY + 3 * RectHeight + 4, BarWidth - 1, RectHeight));
                        for (int i = 0; i < timePoints.TimePoints.Length; i++)
                        {
                            if (timePoints.TimePoints[i] != null)
                            {
                                g.FillRectangle(new SolidBrush(MotionAlarmColor), new RectangleF(timePoints.TimePoints[i].Start, RectY + 3 * RectHeight + 4, timePoints.TimePoints[i].End - timePoints.TimePoints[i].Start, RectHeight));
                            }
                        }
                        break;
                }
            }
            #endregion
            g.Dispose();
        }

        #region Change time format
        /// <summary>
        /// Each time becomes a column: seconds of the day divided by seconds per pixel, truncated,
        /// plus MarginLR + 1. For example, with HourWidth 20 and MarginLR 5, 01:30:00 gives 5400 /
        /// 180 = 30, so x = 36. A null array returns null, and null spans stay null.
        /// </summary>
        private TimePoint[] TimeToPoint(RecordTime[] recordTimes)
        {
            if (recordTimes == null)
            {
                return null;
            }
            // For example, HourWidth 20 gives 180.
            double secondsPerPixel = 3600.0 / HourWidth;
            TimePoint[] points = new TimePoint[recordTimes.Length];
            for (int i = 0; i < recordTimes.Length; i++)
            {
                if (recordTimes[i] != null)
                {
                    points[i] = new TimePoint();
                    points[i].Start = (int)((recordTimes[i].BeginHour * 3600 + recordTimes[i].BeginMinute * 60 + recordTimes[i].BeginSecond) / secondsPerPixel) + (MarginLR + 1);
                    // An end inside the first pixel would truncate to MarginLR + 1, which equals
                    // its start and gives zero width. It is moved one pixel on so the span still
                    // shows. An end of exactly 0 is not moved.
                    if (recordTimes[i].EndHour * 3600 + recordTimes[i].EndMinute * 60 + recordTimes[i].EndSecond > 0
                        && recordTimes[i].EndHour * 3600 + recordTimes[i].EndMinute * 60 + recordTimes[i].EndSecond < secondsPerPixel)
                    {
                        points[i].End = MarginLR + 2;
                    }
                    else
                    {
                        points[i].End = (int)((recordTimes[i].EndHour * 3600 + recordTimes[i].EndMinute * 60 + recordTimes[i].EndSecond) / secondsPerPixel) + (MarginLR + 1);
                    }
                    // An end of 24:00:00 maps to BarWidth + MarginLR + 1, so the fill would cover
                    // the right frame line at MarginLR + BarWidth. Stepping back one pixel keeps
                    // it inside, matching the row's background fill.
                    if (points[i].End == BarWidth + MarginLR + 1)
                    {
                        points[i].End = points[i].End - 1;
                    }
                }

            }
            return points;
        }

        /// <summary>
        /// Merge recordtime with the have the same type and the intersecting time range.
        /// </summary>
        /// <param name="list"></param>
        private RecordTime[] Merge(List<RecordTime> list)
        {
            if(list == null)
            {
                return null;
            }
            // A list of zero or one span comes back unchanged, in a new array.
            if (list.Count <= 1)
            {
                return list.ToArray();
            }
            List<RecordTime> timeList = new List<RecordTime>();

            RecordTime tempTime = list[0];
            for (int i = 1; i < list.Count; i++)
            {
               
                // For example, with 01:00-02:00, 01:30-03:00 and 05:00-06:00: at i = 1, 7200 lies
                // within 5400..10800, giving 0, so the open span becomes 01:00-03:00. At i = 2,
                // 10800 < 18000 gives 2, so 01:00-03:00 is emitted and 05:00-06:00 is emitted at
                // the end.
                if(Contains(tempTime, list[i]) == 0)
                {
                    // The end goes into a copy, so the caller's spans keep their own ends.
                    tempTime = new RecordTime { BeginHour = tempTime.BeginHour, BeginMinute = tempTime.BeginMinute, BeginSecond = tempTime.BeginSecond };
                    tempTime.EndHour = list[i].EndHour;
                    tempTime.EndMinute = list[i].EndMinute;
                    tempTime.EndSecond = list[i].EndSecond;
                }
                // Checked after any extension. An extended span still gives 0 against the same
                // next span, so it is not emitted early.
                if(Contains(tempTime, list[i]) == 2)
                {
                    timeList.Add(tempTime);
                    tempTime = list[i];
                }
                // The open span is emitted at the last element, whether that element was merged,
                // started or absorbed.
                if(i == list.Count - 1)
                {
                    timeList.Add(tempTime);
                }
            }

            return timeList.ToArray();
        }

        /// <summary>
        /// Judge time range x with time range y.
        /// </summary>
        public static int Contains(RecordTime x, RecordTime y)
        {
            if (x == null || y == null)
            {
                return -2;
            }
            // Seconds of the day, so an end of 24:00:00 compares as the end of the day.
            int xBeginTime = x.BeginHour * 3600 + x.BeginMinute * 60 + x.BeginSecond;
            int xEndTime   = x.EndHour * 3600 + x.EndMinute * 60 + x.EndSecond;

            int yBeginTime = y.BeginHour * 3600 + y.BeginMinute * 60 + y.BeginSecond;
            int yEndTime   = y.EndHour * 3600 + y.EndMinute * 60 + y.EndSecond;
            // Only a begin after the end counts as reversed, so a zero-length span is accepted.
            if (xBeginTime.CompareTo(xEndTime) > 0)
            {
                return -3;
            }
            if (yBeginTime.CompareTo(yEndTime) > 0)
            {
                return -3;
            }
            if(xBeginTime.CompareTo(yBeginTime) <= 0)
            {
                if(xEndTime.CompareTo(yBeginTime) < 0)
                {
                    return 2;                    
                }
                else if(xEndTime.CompareTo(yBeginTime) == 0)
                {
                    return 0;
                }
                else
                {
                    if(xEndTime.CompareTo(yEndTime) <= 0)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            else
            {
                return -1;
            }
        }
        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TimeProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MaximumSize = new System.Drawing.Size(100000, 100000);
            this.MinimumSize = new System.Drawing.Size(490, 40);
            this.Name = "TimeProgressBar";
            this.Size = new System.Drawing.Size(0, 0);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The designer container. Dispose only disposes it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

    }

}

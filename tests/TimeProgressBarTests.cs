/*
 * Checks TimeProgressBar by showing it on a borderless form at the screen origin, letting the
 * message loop paint it, and reading screen pixels back at coordinates worked out from the
 * geometry below. Show creates and tracks each form, Pump runs the message loop for a while, Grab
 * copies the control's screen area into a bitmap, and the Assert helpers compare single pixels.
 * Because pixels come from the screen, any window covering the form changes the result. Contains
 * is tested as a static method, with no window at all.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace NetSDKCSControl.Tests
{
    /// <summary>
    /// Shows the control on a Form and reads back what it painted with CopyFromScreen. At Width 500
    /// and Height 40 without a header, BarWidth is 480 and HourWidth 20: the borders stand at x 5 and
    /// 485, the lines at y 3, 12, 21, 30 and 39, and row k fills y 4 + 9k to 11 + 9k.
    /// </summary>
    public class TimeProgressBarTests : System.IDisposable
    {
        /// <summary>
        /// The middle y of each row, 4 + 9k + 4, so a sample stays clear of the lines above and
        /// below it.
        /// </summary>
        static readonly int[] RowY = { 8, 17, 26, 35 };

        /// <summary>
        /// Every form opened by Show, so that Dispose, which xUnit calls after each test, closes
        /// them all.
        /// </summary>
        readonly List<Form> forms = new List<Form>();

        public void Dispose()
        {
            forms.ForEach(form => form.Dispose());
        }

        /// <summary>
        /// The bar sits at the form's client origin and is 55 high with the header or 40 without,
        /// the header pushing the top line from y 3 to y 18. The form has no border and stands at
        /// screen (0, 0), so Grab finds the control where it was painted.
        /// </summary>
        TimeProgressBar Show(int width, bool isWithHeader)
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(0, 0);
            form.ClientSize = new Size(700, 100);
            TimeProgressBar bar = new TimeProgressBar();
            bar.IsWithHeader = isWithHeader;
            bar.Size = new Size(width, isWithHeader ? 55 : 40);
            form.Controls.Add(bar);
            forms.Add(form);
            form.Show();
            Pump();
            return bar;
        }

        /// <summary>
        /// Runs 30 rounds of Application.DoEvents with a 10 ms pause each, about 300 ms, so pending
        /// show and paint messages are handled before pixels are read.
        /// </summary>
        static void Pump()
        {
            for (int i = 0; i < 30; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Pumps first so that any invalidation from a preceding call gets painted, then copies the
        /// control's area from the screen, not from the control's own drawing.
        /// </summary>
        static Bitmap Grab(Control control)
        {
            Pump();
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
            }
            return bitmap;
        }

        /// <summary>
        /// Seconds stay 0, since these tests work in whole minutes.
        /// </summary>
        static RecordTime Span(int beginHour, int beginMinute, int endHour, int endMinute)
        {
            return new RecordTime { BeginHour = beginHour, BeginMinute = beginMinute, EndHour = endHour, EndMinute = endMinute };
        }

        static List<Time_Info> List(Em_Type type, params RecordTime[] times)
        {
            return new List<Time_Info> { new Time_Info { Type = type, Times = times } };
        }

        /// <summary>The same spans for each of the four types.</summary>
        static List<Time_Info> AllTypes(params RecordTime[] times)
        {
            List<Time_Info> list = new List<Time_Info>();
            foreach (Em_Type type in new[] { Em_Type.General, Em_Type.Motion, Em_Type.Alarm, Em_Type.MotionAlarm })
            {
                list.Add(new Time_Info { Type = type, Times = times });
            }
            return list;
        }

        /// <summary>
        /// Compares ARGB values because Color equality also compares how a colour was named, and a
        /// named colour never equals one read from a bitmap.
        /// </summary>
        static void AssertColor(Color expected, Bitmap bitmap, int x, int y)
        {
            Assert.Equal(expected.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
        }

        /// <summary>Asserts that row y is filled with the colour from x start to x end - 1 and blank around it.</summary>
        static void AssertSpan(Color expected, Color back, Bitmap bitmap, int y, int start, int end)
        {
            // The pixel before start and the pixel at end must be background, so the fill is
            // exactly end - start wide. For example, 06:00 to 12:00 at HourWidth 20 starts at 6 +
            // 6 * 20 = 126 and ends before 6 + 12 * 20 = 246.
            AssertColor(back, bitmap, start - 1, y);
            AssertColor(expected, bitmap, start, y);
            AssertColor(expected, bitmap, end - 1, y);
            AssertColor(back, bitmap, end, y);
        }

        /// <summary>Asserts that the five lines between the rows are still black at column x.</summary>
        static void AssertLines(Bitmap bitmap, int x)
        {
            // The top and bottom borders and the three lines between the rows.
            foreach (int y in new[] { 3, 12, 21, 30, 39 })
            {
                AssertColor(Color.Black, bitmap, x, y);
            }
        }

        static void AssertBlankRows(TimeProgressBar bar, Bitmap bitmap)
        {
            foreach (int y in RowY)
            {
                // Samples every seventh column from just right of the left border at x 5 up to
                // just before the right border at x 485.
                for (int x = 6; x < 485; x += 7)
                {
                    AssertColor(bar.BackColor, bitmap, x, y);
                }
            }
        }

        [Fact]
        public void DrawsTheFrameAndTheHourHeader()
        {
            TimeProgressBar bar = Show(500, false);
            Bitmap bitmap = Grab(bar);
            // Checks the left and right borders at the top line, inside the rows and at the bottom
            // line.
            foreach (int y in new[] { 3, 20, 39 })
            {
                AssertColor(Color.Black, bitmap, 5, y);
                AssertColor(Color.Black, bitmap, 485, y);
            }
            AssertLines(bitmap, 250);
            // y 2 lies above the top line, so nothing is drawn there when there is no header.
            AssertColor(bar.BackColor, bitmap, 250, 2);
            AssertBlankRows(bar, bitmap);

            // With the header the bar moves down to y 18, below 25 ticks and their labels. x 254
            // lies between the labels 12 and 13, in Arial or in the DejaVu Sans drawn in its place.
            bar = Show(500, true);
            bitmap = Grab(bar);
            AssertColor(Color.Black, bitmap, 250, 18);
            AssertColor(bar.BackColor, bitmap, 254, 3);
            for (int i = 0; i <= 24; i++)
            {
                // The tick of hour i stands at the left border plus i hour widths; for example,
                // hour 12 is at x 245.
                int x = i * 20 + 5;
                AssertColor(Color.Black, bitmap, x, 14);
                bool labelled = false;
                // Searches a 15 by 12 box, from 8 left to 6 right of the tick, for any dark pixel,
                // because the label glyphs depend on the font. The lx >= 0 check keeps hour 0,
                // whose box starts at x -3, inside the bitmap.
                for (int lx = x - 8; lx <= x + 6; lx++)
                {
                    for (int ly = 0; ly < 12; ly++)
                    {
                        labelled |= lx >= 0 && bitmap.GetPixel(lx, ly).GetBrightness() < 0.5f;
                    }
                }
                Assert.True(labelled, "no label over the tick of hour " + i);
            }
        }

        [Fact]
        public void SetTimeInfoPaintsEachTypeIntoItsRow()
        {
            TimeProgressBar bar = Show(500, false);
            List<Time_Info> list = new List<Time_Info>
            {
                // A null entry is sorted and skipped.
                new Time_Info { Type = Em_Type.General, Times = new[] { null, Span(6, 0, 12, 0) } },
                // Out of order and overlapping: the row shows 08:00 to 13:00.
                new Time_Info { Type = Em_Type.Motion, Times = new[] { Span(10, 0, 13, 0), Span(8, 0, 11, 0) } },
                new Time_Info { Type = Em_Type.Alarm, Times = new[] { Span(1, 0, 10, 0) } },
                new Time_Info { Type = Em_Type.MotionAlarm, Times = new[] { Span(9, 0, 21, 30) } }
            };
            bar.SetTimeInfo(list);
            Bitmap bitmap = Grab(bar);
            // With no colours set, the rows paint Lime, Gold, Red and LightSeaGreen from top to
            // bottom. Motion fills from 166 (08:00) to before 266 (13:00), the union of its two
            // spans, and 21:30 ends at 6 + 21.5 * 20 = 436.
            AssertSpan(Color.Lime, bar.BackColor, bitmap, RowY[0], 126, 246);
            AssertSpan(Color.Gold, bar.BackColor, bitmap, RowY[1], 166, 266);
            AssertSpan(Color.Red, bar.BackColor, bitmap, RowY[2], 26, 206);
            AssertSpan(Color.LightSeaGreen, bar.BackColor, bitmap, RowY[3], 186, 436);
            // Filling the rows leaves the lines between them black.
            AssertLines(bitmap, 200);

            // A null or an empty list keeps both the stored list and the painted rows.
            bar.SetTimeInfo(null);
            bar.SetTimeInfo(new List<Time_Info>());
            Assert.Same(list, bar.TimeInfoList);
            AssertSpan(Color.Lime, bar.BackColor, Grab(bar), RowY[0], 126, 246);
        }

        [Fact]
        public void PaintsInTheColoursSetBeforehand()
        {
            TimeProgressBar bar = Show(500, false);
            // The colours are set before SetTimeInfo, so the first paint after it already uses
            // them.
            bar.GeneralColor = Color.Blue;
            bar.MotionColor = Color.Magenta;
            bar.AlarmColor = Color.Navy;
            bar.MotionAlarmColor = Color.Olive;
            bar.SetTimeInfo(AllTypes(Span(6, 0, 12, 0)));
            Bitmap bitmap = Grab(bar);
            AssertColor(Color.Blue, bitmap, 200, RowY[0]);
            AssertColor(Color.Magenta, bitmap, 200, RowY[1]);
            AssertColor(Color.Navy, bitmap, 200, RowY[2]);
            AssertColor(Color.Olive, bitmap, 200, RowY[3]);
        }

        [Fact]
        public void RepaintPaintsTheStoredSpansAgain()
        {
            TimeProgressBar bar = Show(500, false);
            bar.SetTimeInfo(List(Em_Type.General, Span(6, 0, 12, 0)));
            // Refresh repaints from the stored list, and the span stays where it was.
            bar.Refresh();
            AssertSpan(Color.Lime, bar.BackColor, Grab(bar), RowY[0], 126, 246);

            // Width 600 gives BarWidth 576 and HourWidth 24.
            bar.Width = 600;
            // Resizing alone repaints the stored spans at the new scale: 6 + 6 * 24 = 150 and 6 +
            // 12 * 24 = 294.
            AssertSpan(Color.Lime, bar.BackColor, Grab(bar), RowY[0], 150, 294);

            bar.Width = 500;
            // Assigning TimeInfoList directly replaces what the next paint shows: the Alarm row
            // gets 01:00 to 02:00, and the earlier General fill is gone rather than kept.
            bar.TimeInfoList = List(Em_Type.Alarm, Span(1, 0, 2, 0));
            bar.Refresh();
            Bitmap bitmap = Grab(bar);
            AssertSpan(Color.Red, bar.BackColor, bitmap, RowY[2], 26, 46);
            AssertColor(bar.BackColor, bitmap, 200, RowY[0]);
        }

        [Fact]
        public void ClearBlanksTheRowsForGood()
        {
            TimeProgressBar bar = Show(500, false);
            bar.SetTimeInfo(AllTypes(Span(0, 0, 24, 0)));
            AssertColor(Color.LightSeaGreen, Grab(bar), 200, RowY[3]);
            // Clear forgets the list and blanks the rows at once, with no Refresh needed, while
            // the frame lines stay.
            bar.Clear();
            Assert.Null(bar.TimeInfoList);
            Bitmap bitmap = Grab(bar);
            AssertBlankRows(bar, bitmap);
            AssertLines(bitmap, 200);
            // A later repaint has nothing to draw, so the rows stay blank.
            bar.Refresh();
            AssertBlankRows(bar, Grab(bar));
        }

        [Fact]
        public void ContainsClassifiesTwoRanges()
        {
            RecordTime x = Span(6, 0, 12, 0);
            // Each case pins one return value for a second span checked against 06:00 to 12:00: -2
            // for a null, -3 for a span ending before it begins, -1 for one beginning earlier, 2
            // for one beginning after 12:00, 0 for one beginning exactly at 12:00, and 1 for one
            // lying inside.
            Assert.Equal(-2, TimeProgressBar.Contains(null, x));
            Assert.Equal(-3, TimeProgressBar.Contains(x, Span(9, 0, 8, 0)));
            Assert.Equal(-1, TimeProgressBar.Contains(x, Span(5, 0, 7, 0)));
            Assert.Equal(2, TimeProgressBar.Contains(x, Span(13, 0, 14, 0)));
            Assert.Equal(0, TimeProgressBar.Contains(x, Span(12, 0, 14, 0)));
            Assert.Equal(1, TimeProgressBar.Contains(x, Span(7, 0, 8, 0)));
        }

        [Fact]
        public void EmptyTypeLeavesItsRowBlank()
        {
            TimeProgressBar bar = Show(500, false);
            bar.SetTimeInfo(new List<Time_Info>
            {
                new Time_Info { Type = Em_Type.General, Times = new[] { Span(6, 0, 12, 0) } },
                new Time_Info { Type = Em_Type.Motion, Times = new RecordTime[0] }
            });
            Bitmap bitmap = Grab(bar);
            AssertSpan(Color.Lime, bar.BackColor, bitmap, RowY[0], 126, 246);
            AssertColor(bar.BackColor, bitmap, 200, RowY[1]);
        }

        [Fact]
        public void EndOfDayMeetsTheRightBorder()
        {
            // A span ending at 24:00 holds a span that lies inside the day.
            Assert.Equal(1, TimeProgressBar.Contains(Span(0, 0, 24, 0), Span(6, 0, 12, 0)));

            TimeProgressBar bar = Show(500, false);
            bar.SetTimeInfo(List(Em_Type.General, Span(6, 0, 12, 0), Span(18, 0, 24, 0)));
            Bitmap bitmap = Grab(bar);
            AssertSpan(Color.Lime, bar.BackColor, bitmap, RowY[0], 126, 246);
            // 18:00 starts at x 366, and the fill reaches x 484, the last pixel before the right
            // border, which stays black.
            AssertColor(Color.Lime, bitmap, 366, RowY[0]);
            AssertColor(Color.Lime, bitmap, 484, RowY[0]);
            AssertColor(Color.Black, bitmap, 485, RowY[0]);

            // Width 492 leaves exactly 480 pixels, so the border and the 24 tick both stand at x 485.
            bar = Show(492, true);
            bar.SetTimeInfo(List(Em_Type.General, Span(18, 0, 24, 0)));
            bitmap = Grab(bar);
            // In row 0, at y 25, the 24 tick and the border share x 485; the fill stops just left
            // of them, and nothing is painted at x 486.
            AssertColor(Color.Black, bitmap, 485, 14);
            AssertColor(Color.Lime, bitmap, 484, 25);
            AssertColor(Color.Black, bitmap, 485, 25);
            AssertColor(bar.BackColor, bitmap, 486, 25);
        }
    }
}

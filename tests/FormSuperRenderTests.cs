/*
 * Drives a FormSuperRender hosted in a form through simulated mouse, key and menu events, and
 * checks it in three ways: the view rectangle from Ui.View, which the assertions treat as
 * fractions of the image (1 is the full width or height); counts of window pixels of a colour; and
 * private fields read by name. Each test loads a dark image through View, so the image point under
 * a window point follows from how that image is fitted. Rect, Holds and Click build rectangles,
 * test whether a region covers a point, and press and release a button. The cases cover fitting,
 * zoom and pan, overlays redrawn on every SetHImage, Ctrl-click features, the brush and region
 * tools, ROI editing, moving one part of a region, channel images and blocking rectangle drawing.
 */
using HalconDotNet;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ViewWindow;
using Xunit;
using static System.Windows.Forms.MouseButtons;

namespace Sense.Algorithm.Silicon.Tests
{
    /// <summary>
    /// A 400 x 300 image in a 400 x 300 view: window point (x, y) lies over image column x, row y.
    /// </summary>
    public class FormSuperRenderTests
    {
        /// <summary>
        /// Fill colour of every loaded image, so Ui.Count(view, Dark) measures how many window
        /// pixels show the image itself.
        /// </summary>
        private static readonly Color Dark = Color.FromArgb(40, 40, 40);

        /// <summary>
        /// Returns the host form through out so that a test can resize it.
        /// </summary>
        private static FormSuperRender View(out Form host, int width = 400, int height = 300)
        {
            var view = new FormSuperRender();
            host = Ui.Host(view);
            view.SetHImage(Ui.Image(width, height, (x, y) => Dark), true, false);
            return view;
        }

        private static FormSuperRender View() => View(out _);

        /// <summary>
        /// Builds an axis-parallel rectangle from inclusive corners via its centre and
        /// half-lengths. Rect(10, 10, 30, 30) has centre (20, 20) and half-lengths 10, and the area
        /// assertions below rely on it covering 21 by 21 = 441 pixels.
        /// </summary>
        private static HRegion Rect(int row1, int col1, int row2, int col2)
        {
            var region = new HRegion();
            region.GenRectangle2((row1 + row2) / 2.0, (col1 + col2) / 2.0, 0, (col2 - col1) / 2.0, (row2 - row1) / 2.0);
            return region;
        }

        /// <summary>
        /// GetRegionIndex lists the regions that contain the point, so a non-empty tuple means the
        /// region covers (row, col).
        /// </summary>
        private static bool Holds(HRegion region, int row, int col) => region.GetRegionIndex(row, col).TupleLength() > 0;

        private static void Click(FormSuperRender view, MouseButtons button, int x, int y)
        {
            Ui.Mouse(view, "MouseDown", button, x, y);
            Ui.Mouse(view, "MouseUp", button, x, y);
        }

        /// <summary>
        /// Right-clicks the window centre (200, 150) before clicking the named item, so the item is
        /// reached after the same right press and release a user makes.
        /// </summary>
        private static void Menu(FormSuperRender view, string item)
        {
            Click(view, Right, 200, 150);
            Ui.Get<ToolStripMenuItem>(view, item).PerformClick();
        }

        /// <summary>
        /// With 800 by 100 in the 400 by 300 window, the width fits and the view rectangle is 1
        /// wide. To keep the window's 4:3 ratio in image pixels it is 6 high (1 * 800 / (6 * 100) =
        /// 4/3) and centred at Y = -2.5. The image then covers 400 by 50 = 20,000 window pixels,
        /// above the lower bound 0.9 * 120,000 / 6 = 18,000. For 100 by 800 the height fits
        /// instead.
        /// </summary>
        [Theory]
        [InlineData(800, 100)]
        [InlineData(100, 800)]
        public void SetHImageFitsTheImageInItsOwnRatio(int width, int height)
        {
            Ui.Run(() =>
            {
                var view = View(out _, width, height);
                var rect = Ui.View(view);
                var window = view.HWin.WindowSize;
                Assert.Equal(1, Math.Min(rect.Width, rect.Height), 3);
                Assert.Equal((double)window.Width / window.Height, rect.Width * width / (rect.Height * height), 3);
                Assert.Equal(0.5, rect.X + rect.Width / 2, 3);
                Assert.Equal(0.5, rect.Y + rect.Height / 2, 3);
                int shown = Ui.Count(view, Dark);
                Assert.InRange(shown, 0.9 * window.Width * window.Height / (rect.Width * rect.Height), window.Width * window.Height);
            });
        }

        [Fact]
        public void MenuSwitchesFillRatioAndRegionTypeAndResizeKeepsTheZoom()
        {
            Ui.Run(() =>
            {
                var view = View(out var host, 400, 100);
                Menu(view, "menFill");
                Assert.Equal(ShowImageType.Fill, view.ShowImageType);
                // Fill stretches the image over the whole window, so the view is exactly the full
                // image.
                Assert.Equal(new RectangleF(0, 0, 1, 1), Ui.View(view));
                Menu(view, "menOriginSizeRate");
                Assert.Equal(ShowImageType.OriginSizeRate, view.ShowImageType);
                // After leaving Fill, the view again spans more than twice the image height rather
                // than exactly 1.
                Assert.True(Ui.View(view).Height > 2);
                Menu(view, "menParticle");
                Assert.Equal(ShowRegionType.Particle, view.DefaultShowRegionType);
                Menu(view, "menDefectRegion");
                Assert.Equal(ShowRegionType.DefectRegion, view.DefaultShowRegionType);

                // One wheel notch with a positive delta zooms in by one step of the scale table,
                // before the host is widened to 600 by 300.
                Ui.Mouse(view, "MouseWheel", None, 200, 150, 120);
                float zoomed = Ui.View(view).Width;
                host.ClientSize = new Size(600, 300);
                // DoEvents lets the resize reach the view before its state is read.
                Application.DoEvents();
                // After the resize the scale index stays at 17 and the width keeps its zoomed
                // value. The height is 0.9 of the recomputed base rectangle, so index 17 stands
                // for a factor of 0.9.
                Assert.Equal(17, Ui.Get<int>(view, "_scale_index"));
                Assert.Equal(zoomed, Ui.View(view).Width, 3);
                Assert.Equal(0.9 * Ui.Get<RectangleF>(view, "_renderBaseRect").Height, Ui.View(view).Height, 3);
            });
        }

        [Fact]
        public void WheelZoomsAroundTheCursorAndLeftDragPans()
        {
            Ui.Run(() =>
            {
                var view = View();
                var window = view.HWin.WindowSize;
                // Maps a window point to image fractions through the current view. For example,
                // (100, 80) under the initial full view (0, 0, 1, 1) gives (0.25, 0.267).
                PointF Under(int x, int y) { var r = Ui.View(view); return new PointF(r.X + r.Width * x / window.Width, r.Y + r.Height * y / window.Height); }
                var before = Under(100, 80);
                Ui.Mouse(view, "MouseWheel", None, 100, 80, 120);
                Assert.True(Ui.View(view).Width < 1);
                // The image point under the cursor is the same before and after the zoom, so the
                // zoom centres on the cursor, not on the window.
                Assert.Equal(before.X, Under(100, 80).X, 4);
                Assert.Equal(before.Y, Under(100, 80).Y, 4);

                var start = Ui.View(view);
                Ui.Mouse(view, "MouseDown", Left, 200, 150);
                Ui.Mouse(view, "MouseMove", Left, 240, 130);
                Ui.Mouse(view, "MouseUp", Left, 240, 130);
                // Dragging 40 pixels right and 20 up moves the view left by 40/400 and down by
                // 20/300 of its size, so the image follows the cursor.
                Assert.Equal(start.X - 40f / window.Width * start.Width, Ui.View(view).X, 4);
                Assert.Equal(start.Y + 20f / window.Height * start.Height, Ui.View(view).Y, 4);
            });
        }

        [Fact]
        public void WheelZoomStopsAtBothEndsOfTheScaleTable()
        {
            Ui.Run(() =>
            {
                var view = View();
                float baseWidth = Ui.Get<RectangleF>(view, "_renderBaseRect").Width;
                // Thirty notches in are more than enough to reach index 0, whose scale is 0.01 of
                // the base width; the extra notches show that the index stays there.
                for (int i = 0; i < 30; i++) Ui.Mouse(view, "MouseWheel", None, 200, 150, 120);
                Assert.Equal(0, Ui.Get<int>(view, "_scale_index"));
                Assert.Equal(0.01f * baseWidth, Ui.View(view).Width, 4);
                // Sixty notches out pass the other end at index 45, which is 10 times the base
                // width; with both ends reached, the table holds 46 steps.
                for (int i = 0; i < 60; i++) Ui.Mouse(view, "MouseWheel", None, 200, 150, -120);
                Assert.Equal(45, Ui.Get<int>(view, "_scale_index"));
                Assert.Equal(10f * baseWidth, Ui.View(view).Width, 3);
            });
        }

        [Fact]
        public void EveryRedrawShowsTheOverlays()
        {
            Ui.Run(() =>
            {
                var view = View();
                // Sets the view's own current image again to force a full redraw, then requires at
                // least one pixel of the colour. The colour name is the failure message.
                void Shows(Color color) { view.SetHImage(Ui.Get<HImage>(view, "_hImage")); Assert.True(Ui.Count(view, color) > 0, color.Name); }

                // In camera-config mode a left click places the yellow square.
                view.IsCamCfg = true;
                Click(view, Left, 60, 60);
                Shows(Color.Yellow);
                view.IsCamCfg = false;
                // Each overlay is added on top of the earlier ones, and each Shows redraws from
                // the image alone, so a pass means the overlay is drawn again from the view's own
                // lists.
                view.LstGraphics = new List<ObjectItem> { new ObjectItem(Rect(10, 10, 30, 30), "coral") };
                Shows(Color.Coral);
                view.TextList = new List<TextItem> { new TextItem(250, 20, "OK 检测", "cyan") };
                Shows(Color.Cyan);
                // With isStay set, the region and the contour are still drawn after the next
                // SetHImage, which shows as more than 100 white pixels.
                view.DispObj(Rect(100, 10, 120, 30), false, false, isStay: true);
                view.DispXld(Rect(100, 50, 120, 70).GenContourRegionXld("border"), false, false, isStay: true);
                view.SetHImage(Ui.Get<HImage>(view, "_hImage"));
                Assert.True(Ui.Count(view, Color.White) > 100);
                view.MarkSmall = new List<SmallInfo> { new SmallInfo { Row = 150, Column = 200 } };
                Shows(Color.MediumVioletRed);
                view.AiDetects = new List<AIDetectInfo> { new AIDetectInfo { x = 300, y = 200, w = 40, h = 30 } };
                Shows(Color.Magenta);
                view.DefectResults.Add(new DefectResult { Region = Rect(40, 100, 60, 120) });
                view.Result = new ResultInfo { ParticleResults = { new ParticleResult { HRegion = Rect(40, 300, 60, 320) } } };
                Shows(Color.Red);
                // Under the default region type the results are red and no blue appears. Particle
                // display swaps this, so the region type decides how results are coloured.
                Assert.Equal(0, Ui.Count(view, Color.Blue));
                Menu(view, "menParticle");
                Assert.Equal(0, Ui.Count(view, Color.Red));
                Assert.True(Ui.Count(view, Color.Blue) > 0);
                // With a fresh ROI set, the left press at the centre creates it, and it is drawn
                // in green.
                view.SetROI(new ROI());
                Click(view, Left, 200, 150);
                Shows(Color.Green);
            });
        }

        [Fact]
        public void CtrlClickOnADefectOrParticleShowsItsFeatures()
        {
            Ui.Run(() =>
            {
                var view = View();
                var flaw = new FlawInfo { Name = "崩边", Area = 441 };
                view.DefectResults.Add(new DefectResult { Region = Rect(40, 90, 60, 110), FlawInfo = flaw });
                var particle = new ParticleResult { HRegion = Rect(200, 290, 220, 310) };
                view.Result = new ResultInfo { ParticleResults = { particle } };

                Ui.Key(view, Keys.ControlKey, true);
                // With Ctrl held, window (100, 50) is image column 100, row 50. That lies inside
                // the defect at rows 40 to 60, columns 90 to 110, so a features form opens on its
                // FlawInfo and the defect is marked in OrangeRed.
                Click(view, Left, 100, 50);
                var features = Application.OpenForms.OfType<FFeatures>().Single(f => f.Visible);
                Assert.Equal("检出瑕疵", features.Text);
                Assert.Same(flaw, Ui.Get<PropertyGrid>(features, "proGrid").SelectedObject);
                Assert.True(Ui.Count(view, Color.OrangeRed) > 0);

                // In particle display the Ctrl-click finds particles instead: (300, 210) lies in
                // the particle at rows 200 to 220, columns 290 to 310.
                Menu(view, "menParticle");
                Ui.Key(view, Keys.ControlKey, true);
                Click(view, Left, 300, 210);
                features = Application.OpenForms.OfType<FFeatures>().Single(f => f.Visible);
                Assert.Same(particle, Ui.Get<PropertyGrid>(features, "proGrid").SelectedObject);
            });
        }

        [Fact]
        public void CtrlClickOnNothingOrOutsideTheImageShowsNothing()
        {
            Ui.Run(() =>
            {
                // The 400 by 100 image fits the width at scale 1 and is centred, covering window
                // rows 100 to 200. Window (x, y) is therefore image column x, row y - 100, and the
                // defect sits at window rows 140 to 160.
                var view = View(out _, 400, 100);
                view.DefectResults.Add(new DefectResult { Region = Rect(40, 90, 60, 110), FlawInfo = new FlawInfo() });
                var magic = new List<int>();
                view.IsMagic = true;
                view.MagicDown += (row, col, end) => magic.Add(row);
                Ui.Key(view, Keys.ControlKey, true);
                // (200, 20) is above the image, so nothing is raised, not even the magic event.
                Click(view, Left, 200, 20);
                Assert.Empty(magic);
                // (300, 150) is image row 50, column 300: inside the image but off the defect, so
                // magic fires once and no features form opens.
                Click(view, Left, 300, 150);
                Assert.Single(magic);
                Assert.DoesNotContain(Application.OpenForms.OfType<FFeatures>(), f => f.Visible);
            });
        }

        [Fact]
        public void BrushEraserMaskAndMagicRaiseTheirEventsAtTheImagePoint()
        {
            Ui.Run(() =>
            {
                var view = View();
                var got = new List<string>();
                // Labels each paint call by which test point its region covers, so the list
                // records where each stroke landed.
                view.PaintEvent = region => got.Add(Holds(region, 50, 100) ? "paint 50,100" : Holds(region, 50, 110) ? "paint 50,110" : "paint ?");
                view.PaintUp += () => got.Add("up");
                view.ReduceDown += (row, col) => got.Add($"reduce {row},{col}");
                view.SubDown += (row, col) => got.Add($"sub {row},{col}");
                view.MagicDown += (row, col, end) => got.Add($"magic {row},{col},{end}");

                view.CanPaint = true;
                // The press paints at row 50, column 100 and the Shift-held move at column 110.
                // Events take the row first, so window y becomes the row.
                Ui.Mouse(view, "MouseDown", Left, 100, 50);
                Ui.Key(view, Keys.ShiftKey, true);
                Ui.Mouse(view, "MouseMove", Left, 110, 50);
                Ui.Key(view, Keys.ShiftKey, false);
                Ui.Mouse(view, "MouseUp", Left, 110, 50);
                // The right release ends the brush: PaintUp fires and CanPaint is cleared. The
                // same release after the reduce and sub clicks adds an "up" after each of them.
                Ui.Mouse(view, "MouseUp", Right, 110, 50);
                Assert.False(view.CanPaint);
                view.IsReducing = true;
                Click(view, Left, 120, 60);
                Ui.Mouse(view, "MouseUp", Right, 120, 60);
                view.IsSubbing = true;
                Click(view, Left, 130, 70);
                Ui.Mouse(view, "MouseUp", Right, 130, 70);
                view.IsMagic = true;
                // A plain magic click reports false as its third argument.
                Click(view, Left, 140, 80);
                Assert.Equal(new[] { "paint 50,100", "paint 50,110", "up", "reduce 60,120", "up", "sub 70,130", "up", "magic 80,140,False" }, got);
            });
        }

        [Fact]
        public void RoiIsCreatedByTheFirstPressChangedByAHandleAndGivenOnRightRelease()
        {
            Ui.Run(() =>
            {
                var view = View();
                var roi = new ROI();
                view.SetROI(roi);
                HRegion drawn = null;
                view.DrawUp += region => drawn = region;
                // The first press creates the ROI. The assertions fit a 101 by 101 square first
                // centred at column 200 (columns 150 to 250) and moved 30 columns by the drag to
                // columns 180 to 280, so column 279 is inside and column 179 is not.
                Ui.Mouse(view, "MouseDown", Left, 200, 150);
                Assert.True(roi.Created);
                for (int x = 203; x <= 230; x += 3) Ui.Mouse(view, "MouseMove", Left, x, 150);
                Ui.Mouse(view, "MouseUp", Left, 230, 150);
                // The right release hands the finished region to DrawUp.
                Ui.Mouse(view, "MouseUp", Right, 230, 150);
                Assert.Equal(101 * 101, drawn.Area);
                Assert.True(Holds(drawn, 150, 279));
                Assert.False(Holds(drawn, 150, 179));

                // A press farther than 5 pixels from every handle pans the view instead.
                float x0 = Ui.View(view).X;
                Ui.Mouse(view, "MouseDown", Left, 350, 280);
                Ui.Mouse(view, "MouseMove", Left, 360, 280);
                Ui.Mouse(view, "MouseUp", Left, 360, 280);
                Assert.True(Ui.View(view).X < x0);
                // The pan leaves the ROI's region where it was.
                Assert.True(Holds(roi.getRegion(), 150, 279));
            });
        }

        [Fact]
        public void CtrlDragMovesOneComponentOfTheKeptRegion()
        {
            Ui.Run(() =>
            {
                var view = View();
                // Two 21 by 21 squares, at rows 40 to 60 and at columns 40 to 60 and 200 to 220,
                // joined into one kept region.
                view.DispObj(Rect(40, 40, 60, 60).ConcatObj(Rect(40, 200, 60, 220)).Union1(), true, false, isStay: true);
                view.canTranslate = true;
                HRegion moved = null;
                view.TranslateEvent = region => moved = region;
                Ui.Key(view, Keys.ControlKey, true);
                // A Ctrl press inside the right square, dragged by 20 columns and 5 rows, moves
                // only that part to rows 45 to 65, columns 220 to 240. So (64, 235) is now
                // covered, (41, 205) is not, and the left square still holds (50, 50).
                Ui.Mouse(view, "MouseDown", Left, 210, 50);
                Ui.Mouse(view, "MouseMove", Left, 220, 50);
                Ui.Mouse(view, "MouseMove", Left, 230, 55);
                Ui.Mouse(view, "MouseUp", Left, 230, 55);
                // A right press ends the move, clears canTranslate and passes the region to
                // TranslateEvent; the region still has 2 * 441 = 882 pixels.
                Ui.Mouse(view, "MouseDown", Right, 230, 55);
                Assert.False(view.canTranslate);
                Assert.Equal(2 * 21 * 21, moved.Area);
                Assert.True(Holds(moved, 64, 235));
                Assert.False(Holds(moved, 41, 205));
                Assert.True(Holds(moved, 50, 50));
            });
        }

        [Fact]
        public void SpaceImageItemsShowTheCurrentChannelsImages()
        {
            Ui.Run(() =>
            {
                var view = View();
                // RefreshRegions fills the space-image submenu with eight entries: the original
                // image first, then seven derived ones.
                view.RefreshRegions();
                var items = Ui.Get<ToolStripMenuItem>(view, "menSpaceImage").DropDownItems.Cast<ToolStripItem>().ToList();
                Assert.Equal(new[] { "原图", "灰度", "红", "绿", "蓝", "色调H", "饱和度S", "明度V" }, items.Select(i => i.Text));
                // Two channels of seven red 40 by 30 images each.
                view.SpaceImages = Enumerable.Range(0, 2).Select(c => Enumerable.Range(0, 7).Select(i => Ui.Image(40, 30, (x, y) => Color.Red)).ToList()).ToList();
                view.imgChannel = 2;
                // imgChannel is one-based and item 0 is the original, so channel 2 with item 2
                // selects SpaceImages[2 - 1][2 - 1], the second image of the second channel.
                items[2].PerformClick();
                Assert.Same(view.SpaceImages[1][1], Ui.Get<HImage>(view, "_hImage"));
                // Item 0 returns to the dark original image, and no red remains.
                items[0].PerformClick();
                Assert.True(Ui.Count(view, Dark) > 0);
                Assert.Equal(0, Ui.Count(view, Color.Red));
            });
        }

        [Fact]
        public void DrawRectangleLineColourStopAndDispose()
        {
            Ui.Run(() =>
            {
                var view = View();
                int step = 0;
                // DrawRectangle1 does not return until drawing ends. A timer on the same thread
                // therefore feeds the press, the move, the release and the closing right press,
                // one every 30 ms, while it waits.
                using (var timer = new Timer { Interval = 30 })
                {
                    timer.Tick += (s, e) =>
                    {
                        switch (step++)
                        {
                            case 0: Ui.Mouse(view, "MouseDown", Left, 100, 50); break;
                            case 1: Ui.Mouse(view, "MouseMove", Left, 300, 200); break;
                            case 2: Ui.Mouse(view, "MouseUp", Left, 300, 200); break;
                            case 3: Ui.Mouse(view, "MouseDown", Right, 300, 200); break;
                        }
                    };
                    timer.Start();
                    view.DrawRectangle1(out double row1, out double col1, out double row2, out double col2);
                    // Window (100, 50) to (300, 200) is image row 50, column 100 to row 200,
                    // column 300; only the whole parts are compared.
                    Assert.Equal(new[] { 50.0, 100, 200, 300 }, new[] { row1, col1, row2, col2 }.Select(Math.Floor));
                }
                Assert.True(view.CanWheel && !view.IsDrawing);

                view.SetColor("green");
                view.DispLine(10, 10, 10, 200);
                // A line on row 10 from column 10 to column 200 covers about 191 pixels.
                Assert.InRange(Ui.Count(view, Color.Green), 180, 200);
                view.Stop();
                // Stop leaves every pixel of the window black.
                Assert.Equal(view.HWin.WindowSize.Width * view.HWin.WindowSize.Height, Ui.Count(view, Color.Black));

                var region = Rect(40, 90, 60, 110);
                view.DefectResults.Add(new DefectResult { Region = region });
                view.LstGraphics = new List<ObjectItem> { new ObjectItem(Rect(1, 1, 5, 5)) };
                // DisposeObj empties DefectResults, frees their regions and nulls each LstGraphics
                // entry in place.
                view.DisposeObj();
                Assert.Empty(view.DefectResults);
                Assert.False(region.IsInitialized());
                Assert.Null(view.LstGraphics[0]);

                // The camera-config square is placed again after DisposeObj.
                view.IsCamCfg = true;
                Click(view, Left, 60, 60);
                view.SetHImage(Ui.Get<HImage>(view, "_hImage"));
                Assert.True(Ui.Count(view, Color.Yellow) > 0);
            });
        }
    }
}

// Stand-in for HALCON's window control and renderer: a plain WinForms control whose HWindow draws
// the image part, regions, contours, rectangles, lines and text into a buffer that the control shows,
// and whose mouse events are raised again as HMouseDown/Up/Move/Wheel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace HalconDotNet
{
    public delegate void HMouseEventHandler(object sender, HMouseEventArgs e);

    public class HMouseEventArgs : EventArgs
    {
        /// <summary>
        /// These args carry only Button and Delta; HALCON's HMouseEventArgs also gives X and Y in
        /// image coordinates.
        /// </summary>
        public HMouseEventArgs(MouseEventArgs e)
        {
            Button = e.Button;
            Delta = e.Delta;
        }

        public MouseButtons Button { get; }

        public int Delta { get; }
    }

    public class HWindowControl : Control
    {
        public HWindowControl()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            HalconWindow = new HWindow(this);
        }

        public HWindow HalconWindow { get; }

        public Size WindowSize => ClientSize;

        public event HMouseEventHandler HMouseDown;
        public event HMouseEventHandler HMouseUp;
        public event HMouseEventHandler HMouseMove;
        public event HMouseEventHandler HMouseWheel;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (!HalconWindow.DrawMouse(e, true)) HMouseDown?.Invoke(this, new HMouseEventArgs(e));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!HalconWindow.DrawMouse(e, false)) HMouseUp?.Invoke(this, new HMouseEventArgs(e));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!HalconWindow.DrawMouse(e, false)) HMouseMove?.Invoke(this, new HMouseEventArgs(e));
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!HalconWindow.DrawMouse(e, false)) HMouseWheel?.Invoke(this, new HMouseEventArgs(e));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            HalconWindow.Resize(ClientSize);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawImage(HalconWindow.Buffer, 0, 0);
            HalconWindow.PaintRubberBand(e.Graphics);
        }
    }

    /// <summary>
    /// Draws in image coordinates: the part set by SetPart is stretched over the whole window.
    /// </summary>
    public class HWindow
    {
        private static readonly Color[] Palette = { Color.White, Color.Red, Color.Green, Color.Blue, Color.Cyan, Color.Magenta, Color.Yellow, Color.MediumSlateBlue, Color.Coral, Color.SlateBlue, Color.SpringGreen, Color.OrangeRed };
        private readonly Control owner;
        private double partRow1, partCol1, partRow2 = 1, partCol2 = 1;
        private Color color = Color.White;
        private int colored;
        private float lineWidth = 1;
        private string draw = "margin";
        private string font = "default-Normal-12";
        private HTuple paint;
        private PointF textPosition;
        private bool drawing;
        private Point? rubberStart, rubberEnd;

        internal Bitmap Buffer = new Bitmap(1, 1);

        public HWindow(Control owner)
        {
            this.owner = owner;
        }

        internal void Resize(Size size)
        {
            Buffer.Dispose();
            Buffer = new Bitmap(Math.Max(size.Width, 1), Math.Max(size.Height, 1));
            ClearWindow();
        }

        public void SetFont(string font) { this.font = font; }

        public void SetDraw(string mode) { draw = mode; }

        /// <summary>
        /// This stub stores the mode and never reads it; HALCON uses it to choose how images are
        /// displayed.
        /// </summary>
        public void SetPaint(HTuple mode) { paint = mode; }

        public void SetLineWidth(double width) { lineWidth = (float)width; }

        /// <summary>
        /// Objects shown together get the first count colours of a fixed palette in turn.
        /// </summary>
        public void SetColored(int count) { colored = count; }

        /// <summary>
        /// HALCON colour names such as "red" or "orange red".
        /// </summary>
        public void SetColor(string name)
        {
            colored = 0;
            // A name that Color.FromName does not know gives a transparent colour here, whereas
            // HALCON rejects an unknown colour with an error.
            color = name == "violet red" ? Color.MediumVioletRed : Color.FromName(name.Replace(" ", ""));
        }

        internal void SetPart(double row1, double column1, double row2, double column2)
        {
            partRow1 = row1; partCol1 = column1; partRow2 = row2; partCol2 = column2;
        }

        private float X(double column) => (float)((column - partCol1) * Buffer.Width / (partCol2 - partCol1));
        private float Y(double row) => (float)((row - partRow1) * Buffer.Height / (partRow2 - partRow1));

        private void Paint(Action<Graphics> action)
        {
            using (var g = Graphics.FromImage(Buffer)) action(g);
            owner.Invalidate();
        }

        public void ClearWindow() => Paint(g => g.Clear(Color.Black));

        /// <summary>
        /// Shows images, regions (filled or outlined, as SetDraw says) and contours.
        /// </summary>
        public void DispObj(HObject obj)
        {
            var parts = obj.Checked;
            Paint(g =>
            {
                for (int n = 0; n < parts.Count; n++)
                {
                    using (var pen = new Pen(colored > 0 ? Palette[n % colored] : color, lineWidth))
                    {
                        if (parts[n] is ImageData image)
                        {
                            var visible = RectangleF.Intersect(new RectangleF((float)partCol1, (float)partRow1, (float)(partCol2 - partCol1), (float)(partRow2 - partRow1)), new RectangleF(0, 0, image.Width, image.Height));
                            if (visible.Width <= 0 || visible.Height <= 0) continue;
                            g.InterpolationMode = InterpolationMode.NearestNeighbor;
                            g.PixelOffsetMode = PixelOffsetMode.Half;
                            g.DrawImage(image.ToBitmap(), RectangleF.FromLTRB(X(visible.Left), Y(visible.Top), X(visible.Right), Y(visible.Bottom)), visible, GraphicsUnit.Pixel);
                        }
                        else if (parts[n] is HashSet<Point> region && draw == "fill")
                        {
                            foreach (var p in region)
                                g.FillRectangle(pen.Brush, RectangleF.FromLTRB(X(p.X), Y(p.Y), X(p.X + 1), Y(p.Y + 1)));
                        }
                        else
                        {
                            foreach (var line in parts[n] as List<PointF[]> ?? HRegion.Border((HashSet<Point>)parts[n]))
                                g.DrawLines(pen, line.Select(p => new PointF(X(p.X), Y(p.Y))).ToArray());
                        }
                    }
                }
            });
        }

        public void DispRectangle1(double row1, double column1, double row2, double column2)
        {
            Paint(g =>
            {
                var rect = RectangleF.FromLTRB(X(column1), Y(row1), X(column2), Y(row2));
                using (var pen = new Pen(color, lineWidth))
                {
                    if (draw == "fill") g.FillRectangle(pen.Brush, rect);
                    else g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                }
            });
        }

        public void DispLine(double row1, double column1, double row2, double column2)
        {
            Paint(g =>
            {
                using (var pen = new Pen(color, lineWidth)) g.DrawLine(pen, X(column1), Y(row1), X(column2), Y(row2));
            });
        }

        public void SetTposition(int row, int column) { textPosition = new PointF(column, row); }

        /// <summary>
        /// Writes at the text position, in the size that ends the font name ("default-Normal-18").
        /// </summary>
        public void WriteString(string text)
        {
            // Only the trailing size is read and the family and style are ignored, unlike HALCON,
            // which selects the named font.
            float size = float.TryParse(font.Split('-').Last(), out var s) ? s : 12;
            Paint(g =>
            {
                using (var f = new Font(FontFamily.GenericSansSerif, size, GraphicsUnit.Pixel))
                using (var brush = new SolidBrush(color))
                    g.DrawString(text, f, brush, X(textPosition.X), Y(textPosition.Y));
            });
        }

        /// <summary>
        /// Waits while the user drags a rectangle with the left button; a right click ends it and
        /// gives its corners in image coordinates.
        /// </summary>
        public void DrawRectangle1(out double row1, out double column1, out double row2, out double column2)
        {
            rubberStart = rubberEnd = null;
            drawing = true;
            while (drawing && !owner.IsDisposed)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            var a = rubberStart ?? Point.Empty;
            var b = rubberEnd ?? a;
            double Row(int y) => partRow1 + y * (partRow2 - partRow1) / Buffer.Height;
            double Col(int x) => partCol1 + x * (partCol2 - partCol1) / Buffer.Width;
            row1 = Row(Math.Min(a.Y, b.Y)); row2 = Row(Math.Max(a.Y, b.Y));
            column1 = Col(Math.Min(a.X, b.X)); column2 = Col(Math.Max(a.X, b.X));
            rubberStart = rubberEnd = null;
            owner.Invalidate();
        }

        /// <summary>
        /// Takes the mouse while DrawRectangle1 runs; false when it is not running.
        /// </summary>
        internal bool DrawMouse(MouseEventArgs e, bool down)
        {
            if (!drawing) return false;
            if (down && e.Button == MouseButtons.Right) drawing = false;
            else if (down && e.Button == MouseButtons.Left) rubberStart = rubberEnd = e.Location;
            else if (e.Button == MouseButtons.Left && rubberStart != null) rubberEnd = e.Location;
            owner.Invalidate();
            return true;
        }

        internal void PaintRubberBand(Graphics g)
        {
            if (rubberStart == null) return;
            Point a = rubberStart.Value, b = rubberEnd.Value;
            using (var pen = new Pen(color, lineWidth))
                g.DrawRectangle(pen, Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }
    }
}

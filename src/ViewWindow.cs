using HalconDotNet;
using System;

namespace ViewWindow
{
    /// <summary>
    /// 图像显示类型
    /// </summary>
    public enum ShowImageType
    {
        OriginSizeRate,
        Fill
    }

    /// <summary>
    /// 区域显示类型
    /// </summary>
    public enum ShowRegionType
    {
        DefectRegion,
        PreDefectRegion,
        Particle,
        TransRegion,
        TransRegionEro,
        Match,
        Coorderation,
        Segmengt,
        MeasureData
    }

    /// <summary>
    /// Rectangle region of interest with a handle at each corner and one in the centre; x is the
    /// image column and y the row.
    /// </summary>
    public class ROI
    {
        private const double DefaultHalfSize = 50;
        private const double HandleHalfSize = 3;
        private double row1, col1, row2, col2;
        private int activeHandle;

        public bool Created { get; private set; }

        /// <summary>
        /// Places the rectangle centred on the click.
        /// </summary>
        public void createROI(double x, double y)
        {
            row1 = y - DefaultHalfSize;
            col1 = x - DefaultHalfSize;
            row2 = y + DefaultHalfSize;
            col2 = x + DefaultHalfSize;
            Created = true;
        }

        /// <summary>
        /// Handles as (x, y): top-left, top-right, bottom-right, bottom-left, centre.
        /// </summary>
        private double[,] Handles() => new double[,] { { col1, row1 }, { col2, row1 }, { col2, row2 }, { col1, row2 }, { (col1 + col2) / 2, (row1 + row2) / 2 } };

        /// <summary>
        /// Distance to the nearest handle, which later moves go to.
        /// </summary>
        public double distToClosestHandle(double x, double y)
        {
            var handles = Handles();
            double best = double.MaxValue;
            for (int i = 0; i < handles.GetLength(0); i++)
            {
                double dist = Math.Sqrt(Math.Pow(handles[i, 0] - x, 2) + Math.Pow(handles[i, 1] - y, 2));
                if (dist < best)
                {
                    best = dist;
                    activeHandle = i;
                }
            }
            return best;
        }

        /// <summary>
        /// A corner handle moves that corner, the centre handle moves the whole rectangle.
        /// </summary>
        public void moveByHandle(double x, double y)
        {
            switch (activeHandle)
            {
                case 0: col1 = x; row1 = y; break;
                case 1: col2 = x; row1 = y; break;
                case 2: col2 = x; row2 = y; break;
                case 3: col1 = x; row2 = y; break;
                default:
                    double dx = x - (col1 + col2) / 2, dy = y - (row1 + row2) / 2;
                    col1 += dx; col2 += dx; row1 += dy; row2 += dy;
                    break;
            }
        }

        public void draw(HWindow window)
        {
            if (!Created) return;
            window.SetColor("green");
            window.DispRectangle1(Math.Min(row1, row2), Math.Min(col1, col2), Math.Max(row1, row2), Math.Max(col1, col2));
            var handles = Handles();
            for (int i = 0; i < handles.GetLength(0); i++)
            {
                window.DispRectangle1(handles[i, 1] - HandleHalfSize, handles[i, 0] - HandleHalfSize, handles[i, 1] + HandleHalfSize, handles[i, 0] + HandleHalfSize);
            }
        }

        public HRegion getRegion()
        {
            var region = new HRegion();
            region.GenRectangle2((row1 + row2) / 2, (col1 + col2) / 2, 0, Math.Abs(col2 - col1) / 2, Math.Abs(row2 - row1) / 2);
            return region;
        }
    }
}

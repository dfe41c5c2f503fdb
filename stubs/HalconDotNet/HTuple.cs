// Stand-in for HALCON's HTuple, HOperatorSet, HHomMat2D and HalconException: only the members
// this project calls, working on the stand-in's own images and regions.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace HalconDotNet
{
    public class HalconException : Exception
    {
        public HalconException(string message) : base(message) { }
    }

    /// <summary>
    /// A list of numbers or strings.
    /// </summary>
    public class HTuple : IDisposable
    {
        internal object[] Values;

        public HTuple() { Values = new object[0]; }
        public HTuple(int value) { Values = new object[] { value }; }
        public HTuple(double value) { Values = new object[] { value }; }
        public HTuple(string value) { Values = new object[] { value }; }
        internal HTuple(IEnumerable<object> values) { Values = values.ToArray(); }

        public static implicit operator HTuple(int value) => new HTuple(value);
        public static implicit operator HTuple(double value) => new HTuple(value);
        public static implicit operator HTuple(string value) => new HTuple(value);
        public static explicit operator int(HTuple t) => Convert.ToInt32(t.Values[0]);
        public static explicit operator long(HTuple t) => Convert.ToInt64(t.Values[0]);
        public static HTuple operator *(HTuple t, double factor) => new HTuple(t.Values.Select(v => (object)(Convert.ToDouble(v) * factor)));

        internal double D => Convert.ToDouble(Values[0]);

        public int TupleLength() => Values.Length;

        /// <summary>
        /// Indices of all elements equal to the first element of value, or -1 when there is none.
        /// </summary>
        public HTuple TupleFind(HTuple value)
        {
            var found = Enumerable.Range(0, Values.Length).Where(i => Convert.ToString(Values[i]) == Convert.ToString(value.Values[0])).Cast<object>().ToList();
            return found.Count > 0 ? new HTuple(found) : new HTuple(-1);
        }

        public HTuple TupleSelect(HTuple index) => new HTuple(index.Values.Select(i => Values[Convert.ToInt32(i)]));

        public void Dispose() { }
    }

    public class HOperatorSet
    {
        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            new HImage(image).GetImageSize(out width, out height);
        }

        public static void GetRegionIndex(HObject regions, HTuple row, HTuple column, out HTuple index)
        {
            index = new HRegion(regions).GetRegionIndex((int)row, (int)column);
        }

        public static void SetPart(HWindow window, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            window.SetPart(row1.D, column1.D, row2.D, column2.D);
        }
    }

    /// <summary>
    /// 2D homogeneous matrix: row' = a*row + b*col + c, col' = d*row + e*col + f.
    /// </summary>
    public class HHomMat2D
    {
        private double a = 1, b, c, d, e = 1, f;

        /// <summary>
        /// Rotation by angle2 - angle1 about (row1, column1), then the move of that point to (row2, column2).
        /// </summary>
        public void VectorAngleToRigid(double row1, double column1, double angle1, double row2, double column2, double angle2)
        {
            double phi = angle2 - angle1;
            a = Math.Cos(phi); b = -Math.Sin(phi); d = Math.Sin(phi); e = Math.Cos(phi);
            c = row2 - (a * row1 + b * column1);
            f = column2 - (d * row1 + e * column1);
        }

        public HRegion AffineTransRegion(HRegion region, string interpolate)
        {
            return new HRegion(region.Parts.Select(part => new HashSet<Point>(part.Select(p =>
                new Point((int)Math.Round(d * p.Y + e * p.X + f), (int)Math.Round(a * p.Y + b * p.X + c))))));
        }
    }
}

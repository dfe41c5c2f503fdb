using HalconDotNet;
using System;
using System.Collections.Generic;

namespace Sense.Algorithm.Silicon
{
    /// <summary>
    /// 检出的瑕疵
    /// </summary>
    public class DefectResult : IDisposable
    {
        public HRegion Region { get; set; }

        public FlawInfo FlawInfo { get; set; }

        /// <summary>
        /// Only Region holds unmanaged data; FlawInfo is plain values. A null Region is allowed.
        /// </summary>
        public void Dispose()
        {
            Region?.Dispose();
        }
    }

    /// <summary>
    /// 瑕疵特征值
    /// </summary>
    public class FlawInfo
    {
        public string Name { get; set; }
        public double Area { get; set; }
        public double Row { get; set; }
        public double Column { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>
    /// 检测结果
    /// </summary>
    public class ResultInfo
    {
        public List<ParticleResult> ParticleResults { get; set; } = new List<ParticleResult>();
    }

    /// <summary>
    /// 检出的颗粒
    /// </summary>
    public class ParticleResult
    {
        /// <summary>
        /// ParticleResult is not IDisposable, so whoever owns it disposes this region.
        /// </summary>
        public HRegion HRegion { get; set; }
    }

    /// <summary>
    /// 小片定位点
    /// </summary>
    public class SmallInfo
    {
        public double Row { get; set; }
        public double Column { get; set; }
        public HXLDCont MarkContour { get; set; }
    }

    /// <summary>
    /// AI 检出框：左上角 x, y 与宽 w、高 h
    /// </summary>
    public class AIDetectInfo
    {
        /// <summary>
        /// These are fields, not properties; XmlSerializer and PropertyGrid treat the two
        /// differently.
        /// </summary>
        public int x;
        public int y;
        public int w;
        public int h;
    }
}

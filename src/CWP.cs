using HalconDotNet;
using System;

namespace BLL
{
    /// <summary>
    /// 平场矫正计算
    /// </summary>
    public class CWP
    {
        /// <summary>
        /// std is the image smoothed over a window of about a sixteenth of its smaller side, the
        /// lighting that the correction divides out (a byte image); field is image / std * gray +
        /// offset, so an unevenly lit flat shot comes out at gray everywhere.
        /// </summary>
        public static void CalField(HImage image, int width, int height, ref HImage std, ref HImage field, int gray, int offset)
        {
            int mask = Math.Max(3, Math.Min(width, height) / 16) | 1;
            std = image.MeanImage(mask, mask);
            field = image.DivImage(std, gray, offset);
        }
    }
}

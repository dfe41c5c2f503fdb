/*
 * Data holders pair display content with drawing settings: TextItem keeps a message at a row and
 * column with a color defaulting to yellow, and ObjectItem wraps a HALCON HObject with a color
 * defaulting to blue and a draw mode defaulting to margin.
 */
using HalconDotNet;

namespace Sense.Algorithm.Silicon
{
    public class TextItem
    {
        public int Row;
        public int Col;
        public string Color;
        public string Msg;
        /// <summary>
        /// Row and column are stored as given, with no range check.
        /// </summary>
        public TextItem(int row, int col, string msg, string color = "yellow")
        {
            Row = row;
            Col = col;
            Msg = msg;
            Color = color;
        }
    }
    public class ObjectItem
    {
        /// <summary>
        /// 图像绘制对象
        /// </summary>
        public HObject Object;

        /// <summary>
        /// 绘制颜色
        /// </summary>
        public string Color;

        /// <summary>
        /// 绘图模式
        /// </summary>
        public string Draw;

        public ObjectItem(HObject hobj, string color = "blue", string draw = "margin")
        {
            // Only the reference is stored, so disposing the HObject elsewhere also affects this
            // item.
            Object = hobj;
            Color = color;
            Draw = draw;
        }
    }
}

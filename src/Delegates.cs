using HalconDotNet;

namespace Sense.Algorithm.Silicon
{
    /// <summary>
    /// 魔术棒点击；右键按下时 isEnd 为真
    /// </summary>
    public delegate void MagicMouseDown(int row, int column, bool isEnd);
    /// <summary>
    /// Row comes before column, in image coordinates, the reverse of the x, y order of mouse
    /// events.
    /// </summary>
    public delegate void ReduceMouseDown(int row, int column);
    public delegate void SubMouseDown(int row, int column);
    public delegate void PaintMouseUp();
    public delegate void DrawManualUp(HRegion region);
    public delegate void ProcMouseUp(ProductInfo product);
    public delegate void TranslateEventHandler(HRegion region);
    public delegate void PaintEventHandler(HRegion region);
}

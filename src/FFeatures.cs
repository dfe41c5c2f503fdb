using System.Drawing;
using System.Windows.Forms;

namespace Sense.Algorithm.Silicon
{
    /// <summary>
    /// 瑕疵或颗粒的特征值窗口
    /// </summary>
    public class FFeatures : Form
    {
        /// <summary>
        /// The grid lists the public properties of whatever object is selected; its toolbar is
        /// hidden.
        /// </summary>
        private readonly PropertyGrid proGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

        public FFeatures()
        {
            Controls.Add(proGrid);
            Size = new Size(320, 400);
        }

        /// <summary>
        /// 显示瑕疵或颗粒的特征值
        /// </summary>
        public void RefreshData(object data)
        {
            // Null empties the grid.
            proGrid.SelectedObject = data;
        }
    }
}

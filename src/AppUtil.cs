using System.Windows.Forms;

namespace StpBase
{
    /// <summary>
    /// 提示框
    /// </summary>
    public static class AppUtil
    {
        /// <summary>
        /// All three boxes are modal and block the calling thread until the user closes them.
        /// </summary>
        public static void ShowErrorBox(string msg)
        {
            MessageBox.Show(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 选“是”时返回 true
        /// </summary>
        public static bool ShowAskBox(string msg)
        {
            // Any result other than Yes counts as no.
            return MessageBox.Show(msg, "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        public static void ShowInfoTip(string msg)
        {
            MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}

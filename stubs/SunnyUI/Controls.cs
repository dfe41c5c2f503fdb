// Stand-in for Sunny.UI: each control is the matching WinForms control with only the properties
// that PanelFlatField's designer code sets. Colours and styles are kept, not themed.
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    /// <summary>
    /// Each control is the plain WinForms base with extra settable properties. Apart from
    /// FillColor, which sets BackColor, the colour, style, watermark and alignment values are only
    /// stored. Sunny.UI's own controls paint themselves from such values.
    /// </summary>
    public enum UIDropDownStyle { DropDown, DropDownList }

    public enum UIMenuStyle { Custom, Black, White }

    public enum UIStyle { Custom, Blue, Orange }

    public class UIPanel : Panel
    {
        public ContentAlignment TextAlignment { get; set; }
    }

    public class UIGroupBox : GroupBox
    {
        public ContentAlignment TextAlignment { get; set; }
    }

    public class UILabel : Label
    {
    }

    public class UILine : Control
    {
        public enum LineDirection { Horizontal, Vertical }

        public LineDirection Direction { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Direction == LineDirection.Vertical)
                e.Graphics.DrawLine(Pens.SteelBlue, Width / 2, 0, Width / 2, Height);
            else
                e.Graphics.DrawLine(Pens.SteelBlue, 0, Height / 2, Width, Height / 2);
        }
    }

    public class UIComboBox : ComboBox
    {
        public new UIDropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? UIDropDownStyle.DropDownList : UIDropDownStyle.DropDown;
            set => base.DropDownStyle = value == UIDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        public string Watermark { get; set; }

        public Color FillColor { get => BackColor; set => BackColor = value; }

        public ContentAlignment TextAlignment { get; set; }
    }

    public class UIButton : Button
    {
        public Color FillColor { get => BackColor; set => BackColor = value; }
        public Color FillHoverColor { get; set; }
        public Color FillPressColor { get; set; }
        public Color FillSelectedColor { get; set; }
        public Color RectColor { get; set; }
        public Color RectHoverColor { get; set; }
        public Color RectPressColor { get; set; }
        public Color RectSelectedColor { get; set; }
        public Color ForeSelectedColor { get; set; }
        public UIStyle Style { get; set; }
        public bool StyleCustomMode { get; set; }
        public bool ShowFocusLine { get; set; }
    }

    public class UITabControl : TabControl
    {
        public string MainPage { get; set; }
        public UIMenuStyle MenuStyle { get; set; }
        public Color TabUnSelectedForeColor { get; set; }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, e.Bounds, ForeColor);
        }
    }
}

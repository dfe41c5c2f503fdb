using System;
using System.Windows.Forms;

namespace Sense.Algorithm.Silicon.Example
{
    /// <summary>
    /// The host program's part: one window filled by the flat-field panel.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            var form = new Form { Text = "平场矫正", Width = 1400, Height = 900 };
            form.Controls.Add(new PanelFlatField { Dock = DockStyle.Fill });
            Application.Run(form);
        }
    }
}

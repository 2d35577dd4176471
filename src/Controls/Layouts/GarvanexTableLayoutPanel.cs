using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Controls.Layouts
{
    public class GarvanexTableLayoutPanel : TableLayoutPanel
    {
        public Color LineColor { get; set; }

        public float LineWidth { get; set; }
    }
}

using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Controls.Layouts
{
    /// <summary>A table layout that draws a line of LineColor and LineWidth under each row.</summary>
    public class GarvanexTableLayoutPanel : TableLayoutPanel
    {
        public Color LineColor { get; set; }

        public float LineWidth { get; set; }

        protected override void OnCellPaint(TableLayoutCellPaintEventArgs e)
        {
            base.OnCellPaint(e);

            if (LineWidth > 0)
            {
                using (var pen = new Pen(LineColor, LineWidth))
                    e.Graphics.DrawLine(pen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
            }
        }
    }
}

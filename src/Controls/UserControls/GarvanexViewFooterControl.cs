using System.Windows.Forms;

namespace Garvanex.Controls.UserControls
{
    /// <summary>A view's footer: its Panel holds the command buttons.</summary>
    public class GarvanexViewFooterControl : UserControl
    {
        public GarvanexViewFooterControl() => Controls.Add(Panel);

        public Panel Panel { get; } = new Panel { Dock = DockStyle.Fill };
    }
}

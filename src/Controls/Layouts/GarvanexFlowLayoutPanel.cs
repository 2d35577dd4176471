using System.Windows.Forms;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Layouts
{
    public class GarvanexFlowLayoutPanel : FlowLayoutPanel
    {
        /// <summary>
        /// Each panel creates its own settings object, and it is never replaced.
        /// </summary>
        public GarvanexFlowLayoutPanel() => GarvanexControlProperties = new GarvanexControlProperties(this);

        public GarvanexControlProperties GarvanexControlProperties { get; }
    }
}

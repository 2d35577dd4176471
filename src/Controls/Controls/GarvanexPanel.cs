using System.Drawing;
using DevExpress.XtraEditors;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Controls
{
    public class GarvanexPanel : PanelControl
    {
        /// <summary>
        /// Each panel creates its own settings object here, and it is never replaced.
        /// </summary>
        public GarvanexPanel() => GarvanexControlProperties = new GarvanexControlProperties(this);

        public GarvanexControlProperties GarvanexControlProperties { get; }

        public Image ContentImage { get; set; }

        public ContentAlignment ContentImageAlignment { get; set; }

        public Point ContentImageOffset { get; set; }
    }
}

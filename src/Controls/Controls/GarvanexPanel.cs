using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Controls
{
    /// <summary>A panel that paints ContentImage at ContentImageOffset from the corner ContentImageAlignment names.</summary>
    public class GarvanexPanel : PanelControl
    {
        public GarvanexPanel() => GarvanexControlProperties = new GarvanexControlProperties(this);

        public GarvanexControlProperties GarvanexControlProperties { get; }

        public Image ContentImage { get; set; }

        public ContentAlignment ContentImageAlignment { get; set; }

        public Point ContentImageOffset { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (ContentImage == null)
                return;

            var right = ContentImageAlignment == ContentAlignment.TopRight || ContentImageAlignment == ContentAlignment.BottomRight;
            var bottom = ContentImageAlignment == ContentAlignment.BottomLeft || ContentImageAlignment == ContentAlignment.BottomRight;
            e.Graphics.DrawImage(ContentImage,
                right ? Width - ContentImage.Width - ContentImageOffset.X : ContentImageOffset.X,
                bottom ? Height - ContentImage.Height - ContentImageOffset.Y : ContentImageOffset.Y);
        }
    }
}

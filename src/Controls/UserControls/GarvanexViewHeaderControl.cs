using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Controls.UserControls
{
    /// <summary>A view's header: shows its Text, with ControlPanel on the right and a line below when DrawLine is set.</summary>
    public class GarvanexViewHeaderControl : UserControl
    {
        private readonly Label _text = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };

        public GarvanexViewHeaderControl()
        {
            // The bottom padding of 1 keeps docked children off the last pixel row, where OnPaint
            // draws the line.
            Padding = new Padding(10, 0, 10, 1);
            _text.Font = new Font(Font.FontFamily, 12F, FontStyle.Bold);
            ControlPanel = new Panel { Dock = DockStyle.Right, AutoSize = true };
            // WinForms docks the last-added control first. The Right-docked panel therefore takes
            // its width before the Fill label takes the rest.
            Controls.Add(_text);
            Controls.Add(ControlPanel);
        }

        public enum ViewHeaderControlMode
        {
            DescriptionOnly
        }

        public Panel ControlPanel { get; }

        /// <summary>
        /// Only true draws the line; null and false do not.
        /// </summary>
        public bool? DrawLine { get; set; }

        public ViewHeaderControlMode HeaderMode { get; set; }

        public bool IsFormHeader { get; set; }

        [Browsable(true)]
        public override string Text
        {
            get => _text.Text;
            set => _text.Text = value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (DrawLine == true)
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }
}

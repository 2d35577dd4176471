using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Controls.Helpers.StyleControllers
{
    /// <summary>A Garvanex control's style settings; each applies to the control when set.</summary>
    public class GarvanexControlProperties
    {
        private readonly Control _owner;
        private ControlStyleKind _controlStyle;
        private Style _style;

        public GarvanexControlProperties(Control owner) => _owner = owner;

        public ControlStyleKind ControlStyle
        {
            get => _controlStyle;
            set
            {
                _controlStyle = value;
                // Only HeaderTransparent changes the owner, and setting another kind later does
                // not restore its back color.
                if (value == ControlStyleKind.HeaderTransparent)
                    _owner.BackColor = Color.Transparent;
            }
        }

        public Style UiStyleConrtollerStyle
        {
            get => _style;
            set
            {
                _style = value;
                // Each time HelpFilledText is set, a bold font is built from the current one.
                // Styles other than these two leave the owner unchanged.
                if (value == Style.HelpList)
                    _owner.ForeColor = SystemColors.GrayText;
                else if (value == Style.HelpFilledText)
                    _owner.Font = new Font(_owner.Font, FontStyle.Bold);
            }
        }
    }
}

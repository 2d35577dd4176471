using DevExpress.XtraEditors;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Controls
{
    public class GarvanexTextEdit : TextEdit
    {
        /// <summary>
        /// Each control creates its own settings object, and it is never replaced.
        /// </summary>
        public GarvanexTextEdit() => GarvanexControlProperties = new GarvanexControlProperties(this);

        public GarvanexControlProperties GarvanexControlProperties { get; }
    }
}

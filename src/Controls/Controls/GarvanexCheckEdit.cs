using DevExpress.XtraEditors;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Controls
{
    public class GarvanexCheckEdit : CheckEdit
    {
        /// <summary>
        /// Each control creates its own settings object, and it is never replaced.
        /// </summary>
        public GarvanexCheckEdit() => GarvanexControlProperties = new GarvanexControlProperties(this);

        public GarvanexControlProperties GarvanexControlProperties { get; }
    }
}

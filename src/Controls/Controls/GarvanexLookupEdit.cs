using DevExpress.XtraEditors;
using Garvanex.Controls.Helpers.StyleControllers;

namespace Garvanex.Controls.Controls
{
    public class GarvanexLookupEdit : LookUpEdit
    {
        /// <summary>
        /// Each control creates its own settings object, and it is never replaced.
        /// </summary>
        public GarvanexLookupEdit() => GarvanexControlProperties = new GarvanexControlProperties(this);

        public GarvanexControlProperties GarvanexControlProperties { get; }
    }
}

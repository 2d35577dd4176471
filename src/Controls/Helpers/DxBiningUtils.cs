using DevExpress.XtraEditors;

namespace Garvanex.Controls.Helpers
{
    public static class DxBiningUtils
    {
        /// <summary>Lets the manager show the editor's validation message on it.</summary>
        public static void SetupErrorProvider(BaseEdit editor, DxPropertyErrorManager manager) => manager.Register(editor);
    }
}

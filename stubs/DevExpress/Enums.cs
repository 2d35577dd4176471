// Stand-in for the DevExpress enums and small editor types that the setup page's designer code uses.
// DevExpress can't be had here; these hold only the members the project calls.
namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }

    public enum HorzAlignment { Default, Near, Center, Far }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, DropDown, Ellipsis, Close }

    public enum SearchMode { OnlyInPopup, AutoComplete, AutoFilter }

    public enum BorderStyles { Default, NoBorder, Simple, Flat }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind) => Kind = kind;

        public ButtonPredefines Kind { get; }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName) => FieldName = fieldName;

        public string FieldName { get; }

        public bool Visible { get; set; } = true;

        public int Width { get; set; } = 20;
    }

    public class CustomDisplayTextEventArgs : System.EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }

        public string DisplayText { get; set; }
    }
}

// Stand-in for the DevExpress repository items: the settings behind each editor's Properties.
// The lookup item lists its DataSource and computes the display text, which CustomDisplayText may change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// BeginInit does nothing in this stub and EndInit always raises Changed, unlike DevExpress,
    /// which holds back change notifications between BeginInit and EndInit.
    /// </summary>
    public class RepositoryItem : ISupportInitialize
    {
        public bool AutoHeight { get; set; } = true;

        public event EventHandler Changed;

        public void BeginInit()
        {
        }

        public void EndInit() => OnChanged();

        protected void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public string Caption { get; set; }

        public bool AutoWidth { get; set; }

        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        private object _dataSource;

        public event EventHandler<CustomDisplayTextEventArgs> CustomDisplayText;

        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public object DataSource
        {
            get => _dataSource;
            set
            {
                if (_dataSource is IBindingList oldList)
                    oldList.ListChanged -= OnListChanged;
                _dataSource = value;
                if (value is IBindingList newList)
                    newList.ListChanged += OnListChanged;
                OnChanged();
            }
        }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public int DropDownRows { get; set; } = 7;

        public int PopupWidth { get; set; }

        public SearchMode SearchMode { get; set; }

        public bool ShowFooter { get; set; }

        public bool ShowHeader { get; set; }

        public bool ShowLines { get; set; }

        public IList<object> Rows => (_dataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        public object GetKeyValue(object row) => GetMember(row, ValueMember);

        public object GetDataSourceRowByKeyValue(object keyValue) =>
            Rows.FirstOrDefault(row => Equals(GetKeyValue(row), keyValue));

        public string GetDisplayText(object editValue)
        {
            var row = GetDataSourceRowByKeyValue(editValue);
            var args = new CustomDisplayTextEventArgs(editValue, row == null ? "" : Convert.ToString(GetMember(row, DisplayMember)));
            CustomDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        public string GetListText(object row) =>
            string.Join("  ", Columns.Where(c => c.Visible).Select(c => Convert.ToString(GetMember(row, c.FieldName))));

        public void ForceInitialize()
        {
            if (Columns.Count == 0 && !string.IsNullOrEmpty(DisplayMember))
                Columns.Add(new LookUpColumnInfo(DisplayMember));
        }

        public void BestFit()
        {
            foreach (var column in Columns)
                column.Width = Rows.Select(row => TextRenderer.MeasureText(Convert.ToString(GetMember(row, column.FieldName)), Control.DefaultFont).Width + 12)
                    .DefaultIfEmpty(column.Width).Max();
        }

        private static object GetMember(object row, string member) =>
            string.IsNullOrEmpty(member) ? row : TypeDescriptor.GetProperties(row)[member]?.GetValue(row);

        private void OnListChanged(object sender, ListChangedEventArgs e) => OnChanged();
    }
}

// Stand-in for the DevExpress editors (TextEdit, CheckEdit, LookUpEdit) on plain Windows Forms controls.
// Each has an EditValue with its EditValueChanged event and an ErrorText shown beside it.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public abstract class BaseEdit : UserControl
    {
        private readonly ToolTip _errorTip = new ToolTip();
        private object _editValue;
        private string _errorText = "";

        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get => _editValue;
            set
            {
                if (Equals(_editValue, value))
                    return;
                _editValue = value;
                OnEditValueChanged();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>A validation message: the editor gets a red frame, and the message shows beside it and as its tooltip.</summary>
        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value ?? "";
                Padding = new Padding(_errorText.Length > 0 ? 2 : 0);
                BackColor = _errorText.Length > 0 ? Color.Red : SystemColors.Control;
                _errorTip.SetToolTip(this, _errorText);
                foreach (Control child in Controls)
                    _errorTip.SetToolTip(child, _errorText);
                if (_errorText.Length > 0 && Visible && IsHandleCreated)
                    _errorTip.Show(_errorText, this, Width + 4, 0, 5000);
                Invalidate();
            }
        }

        protected virtual void OnEditValueChanged()
        {
        }
    }

    public class TextEdit : BaseEdit
    {
        private readonly TextBox _box = new TextBox { Dock = DockStyle.Fill };

        public TextEdit()
        {
            Controls.Add(_box);
            _box.TextChanged += (sender, e) => EditValue = _box.Text;
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        public override string Text
        {
            get => _box.Text;
            set => _box.Text = value;
        }

        protected override void OnEditValueChanged()
        {
            var text = Convert.ToString(EditValue);
            if (_box.Text != text)
                _box.Text = text;
        }
    }

    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox _box = new CheckBox { Dock = DockStyle.Fill };

        public CheckEdit()
        {
            Controls.Add(_box);
            EditValue = false;
            _box.CheckedChanged += (sender, e) => EditValue = _box.Checked;
            Properties.Changed += (sender, e) => _box.Text = Properties.Caption;
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        protected override void OnEditValueChanged() => _box.Checked = EditValue is bool isChecked && isChecked;
    }

    public class LookUpEdit : BaseEdit
    {
        private readonly ListBox _list = new ListBox { IntegralHeight = false, Dock = DockStyle.Fill };
        /// <summary>
        /// Stub popup: a borderless form holding a plain ListBox that hides on deactivate, where
        /// DevExpress shows its own column popup.
        /// </summary>
        private readonly Form _popup = new Form
        {
            FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, TopMost = true
        };

        public LookUpEdit()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
            _popup.Controls.Add(_list);
            _popup.Deactivate += (sender, e) => _popup.Hide();
            _list.Click += (sender, e) =>
            {
                if (_list.SelectedIndex >= 0)
                    EditValue = Properties.GetKeyValue(Properties.Rows[_list.SelectedIndex]);
                _popup.Hide();
            };
            Properties.Changed += (sender, e) => Invalidate();
        }

        public RepositoryItemLookUpEdit Properties { get; } = new RepositoryItemLookUpEdit();

        /// <summary>The text shown in the box: DisplayMember of the row whose ValueMember is EditValue.</summary>
        public override string Text
        {
            get => Properties.GetDisplayText(EditValue);
            set => base.Text = value;
        }

        /// <summary>The popup's lines, one per row of DataSource, made of the visible Columns' fields.</summary>
        public string[] PopupLines => _list.Items.Cast<string>().ToArray();

        public void ShowPopup()
        {
            var rows = Properties.Rows;
            _list.Font = Font;
            _list.Items.Clear();
            _list.Items.AddRange(rows.Select(Properties.GetListText).ToArray<object>());
            _list.SelectedIndex = rows.IndexOf(Properties.GetDataSourceRowByKeyValue(EditValue));
            var visibleRows = Math.Max(1, Math.Min(Properties.DropDownRows, rows.Count));
            _popup.Bounds = new Rectangle(PointToScreen(new Point(0, Height)),
                new Size(Math.Max(Width, Properties.PopupWidth), visibleRows * _list.ItemHeight + 4));
            _popup.Show(FindForm());
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowPopup();
        }

        protected override void OnEditValueChanged() => Invalidate();

        protected override void OnPaint(PaintEventArgs e)
        {
            var button = new Rectangle(Width - 18, 1, 17, Height - 2);
            e.Graphics.Clear(Enabled ? SystemColors.Window : SystemColors.Control);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ErrorText.Length > 0 ? Color.Red : SystemColors.ControlDark, ButtonBorderStyle.Solid);
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(3, 0, button.Left - 3, Height), ForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            ControlPaint.DrawComboButton(e.Graphics, button, Enabled ? ButtonState.Normal : ButtonState.Inactive);
        }
    }
}

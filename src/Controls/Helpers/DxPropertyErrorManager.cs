using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Controls.Helpers
{
    /// <summary>
    /// Shows the data source's validation messages on the editors of a container: each registered
    /// editor shows the message of the model property it is bound to.
    /// </summary>
    public class DxPropertyErrorManager
    {
        private readonly Control _container;
        private readonly List<BaseEdit> _editors = new List<BaseEdit>();
        private INotifyDataErrorInfo _dataSource;

        public DxPropertyErrorManager(Control container) => _container = container;

        public object DataSource
        {
            get => _dataSource;
            set
            {
                // Unhook the old source first, so a replaced source no longer writes to these
                // editors.
                if (_dataSource != null)
                    _dataSource.ErrorsChanged -= OnErrorsChanged;
                // A source that is not INotifyDataErrorInfo is kept as null, which clears every
                // error text.
                _dataSource = value as INotifyDataErrorInfo;
                if (_dataSource != null)
                    _dataSource.ErrorsChanged += OnErrorsChanged;
                // Refresh at once, because the new source may already hold errors.
                OnErrorsChanged(this, null);
            }
        }

        public void Register(BaseEdit editor) => _editors.Add(editor);

        private void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
        {
            // Editors outside the container are skipped. Editors with no bound property get empty
            // text. Only a property's first error is shown.
            foreach (var editor in _editors.Where(x => _container.Contains(x)))
            {
                var propertyName = ControlBindings.GetBoundPropertyName(editor);
                editor.ErrorText = _dataSource == null || propertyName == null
                    ? ""
                    : _dataSource.GetErrors(propertyName).Cast<object>().FirstOrDefault()?.ToString() ?? "";
            }
        }
    }
}

using System;
using System.Collections;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Garvanex.Controls.Helpers.LookupHelpers
{
    /// <summary>
    /// Binds a lookup editor's list and supplies the text shown for an empty value or for a value
    /// that is not in the list.
    /// </summary>
    public class RepositoryItemLookUpEditManager
    {
        private readonly RepositoryItemLookUpEdit _properties;
        private bool _handleEmpty;
        private bool _handleNotInList;
        private object _emptyValue;
        private string _emptyText;
        private string _notInListText;

        public RepositoryItemLookUpEditManager(RepositoryItemLookUpEdit properties) => _properties = properties;

        /// <summary>Raised for a value that is not in the list; the handler may change the text.</summary>
        public event EventHandler<NotInListEventArgs> NotInList;

        /// <summary>
        /// A value that Equals emptyValue shows this text. That check runs first, so an empty value
        /// never raises NotInList. The method returns this, so calls can be chained.
        /// </summary>
        public RepositoryItemLookUpEditManager HandleEmpty(object emptyValue, string text)
        {
            _handleEmpty = true;
            _emptyValue = emptyValue;
            _emptyText = text;
            Subscribe();
            return this;
        }

        public RepositoryItemLookUpEditManager HandleNotInList(string text)
        {
            _handleNotInList = true;
            _notInListText = text;
            Subscribe();
            return this;
        }

        public void BindLookupEditSource(IList source) => _properties.DataSource = source;

        /// <summary>
        /// The handler stays on the properties object until this is called.
        /// </summary>
        public void Unsubscribe() => _properties.CustomDisplayText -= OnCustomDisplayText;

        /// <summary>
        /// Removing before adding keeps exactly one handler, however often HandleEmpty and
        /// HandleNotInList are called.
        /// </summary>
        private void Subscribe()
        {
            Unsubscribe();
            _properties.CustomDisplayText += OnCustomDisplayText;
        }

        private void OnCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (_handleEmpty && Equals(e.Value, _emptyValue))
            {
                e.DisplayText = _emptyText;
            }
            else if (_handleNotInList && _properties.GetDataSourceRowByKeyValue(e.Value) == null)
            {
                // Handlers get the configured text and may replace it; the last one to set it
                // wins. Values found in the list keep the editor's own text.
                var args = new NotInListEventArgs { DisplayText = _notInListText };
                NotInList?.Invoke(this, args);
                e.DisplayText = args.DisplayText;
            }
        }

        public class NotInListEventArgs : EventArgs
        {
            public string DisplayText { get; set; }
        }
    }
}

using System;
using System.Collections;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Garvanex.Controls.Helpers.LookupHelpers
{
    public static class LookupHelpers
    {
        /// <summary>A plain list: no header, footer or grid lines; typing searches in the popup only.</summary>
        public static void DefaultUi(RepositoryItemLookUpEdit properties)
        {
            properties.ShowHeader = false;
            properties.ShowFooter = false;
            properties.ShowLines = false;
            properties.SearchMode = SearchMode.OnlyInPopup;
        }

        /// <summary>Lists ILookupEntry items: shows Text, stores Value.</summary>
        public static void FormatForLookupEntry(RepositoryItemLookUpEdit properties)
        {
            DefaultUi(properties);
            properties.Columns.Clear();
            properties.Columns.Add(new LookUpColumnInfo(nameof(ILookupEntry.Text)));
            properties.DisplayMember = nameof(ILookupEntry.Text);
            properties.ValueMember = nameof(ILookupEntry.Value);
        }

        /// <summary>One popup row per item, at most maxRows.</summary>
        public static void UpdateRowCount(RepositoryItemLookUpEdit properties, int maxRows) =>
            properties.DropDownRows = Math.Min((properties.DataSource as ICollection)?.Count ?? 0, maxRows);
    }
}

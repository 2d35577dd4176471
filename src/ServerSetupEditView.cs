/*
 * Edits one step of a server setup wizard: server name, port, connection type, network adapter,
 * internet IP, language and a reset flag, all bound to ServerSetupWizardViewModel. The constructor
 * wires error display and wraps the three lookup editors in managers, and BindViewModel then
 * connects controls, commands and list sources to the view model. UpdateControls recomputes which
 * rows are visible whenever one of five view model properties changes, and UpdateAdapterPopup
 * resizes the adapter dropdown each time the adapter list changes. UnbindViewModel detaches the
 * managers, event handlers and bindings that BindViewModel set up.
 */
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.LookupHelpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Wizards.Properties;

namespace Garvanex.Wizards.ServerSetupWizard
{
    // Garvanex.Resources would hide the class from the usings above.
    using Resources = Garvanex.Wizards.Properties.Resources;

    public partial class ServerSetupEditView : ServerSetupWizardStepView
    {
        /// <summary>
        /// Each manager wraps one lookup editor's Properties and is created once in the
        /// constructor; BindViewModel gives it a source and UnbindViewModel unsubscribes it.
        /// </summary>
        private readonly RepositoryItemLookUpEditManager _connectionManager;
        private readonly DxPropertyErrorManager _errorManager;
        private readonly RepositoryItemLookUpEditManager _networkAdapterManager;
        private readonly RepositoryItemLookUpEditManager _languageManager;

        /// <summary>
        /// Runs when the language editor's value is missing from Locales and shows the culture name
        /// for the view model's Lcid instead; CultureInfo.GetCultureInfo throws for an LCID it does
        /// not recognise.
        /// </summary>
        private void _languageManager_NotInList(object sender, RepositoryItemLookUpEditManager.NotInListEventArgs e)
        {
            e.DisplayText = CultureInfo.GetCultureInfo(ServerSetupWizardViewModel.Lcid).DisplayName;
        }

        public ServerSetupEditView()
        {
            InitializeComponent();

            // Error display covers only the four editors registered below; _connection and
            // _language get no error provider.
            _errorManager = new DxPropertyErrorManager(this);
            DxBiningUtils.SetupErrorProvider(_name, _errorManager);
            DxBiningUtils.SetupErrorProvider(_port, _errorManager);
            DxBiningUtils.SetupErrorProvider(_networkAdapter, _errorManager);
            DxBiningUtils.SetupErrorProvider(_internetIp, _errorManager);

            // LookUpControls inital setup
            LookupHelpers.DefaultUi(_networkAdapter.Properties);
            // The popup lists only the ListName column, while the closed editor shows EditName, so
            // the text in the list and in the box can differ for the same item.
            _networkAdapter.Properties.Columns.Clear();
            _networkAdapter.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ListName"));
            _networkAdapter.Properties.DisplayMember = "EditName";
            _networkAdapter.Properties.ValueMember = "EditValue";


            // LookUpEdit 
            LookupHelpers.FormatForLookupEntry(_connection.Properties);
            LookupHelpers.FormatForLookupEntry(_language.Properties);

            // Managers are created after the editors are formatted and configured above.
            _networkAdapterManager = new RepositoryItemLookUpEditManager(_networkAdapter.Properties);
            _connectionManager = new RepositoryItemLookUpEditManager(_connection.Properties);
            _languageManager = new RepositoryItemLookUpEditManager(_language.Properties);

            // The reset check box and its description stay hidden until UpdateControls shows them
            // from IsResettable.
            _reset.Visible = false;

            _resetDescription.Visible = false;
        }

        protected override string GetStepName()
            => Resources.ServerSetupEditView_StepName;

        protected override void BindViewModel()
        {
            // Set first so validation errors from the bindings below have a source to read.
            _errorManager.DataSource = ServerSetupWizardViewModel;

            ControlBindings
                .AddOneWayBinding(_header, x => x.Text, ServerSetupWizardViewModel, x => x.Step,
                    stepNumber => ServerSetupWizardStepViewHelper.GetStepCaption(
                        stepNumber, GetStepName()));

            ControlBindings.AddCommandBinding(_ok, ServerSetupWizardViewModel.SetupCommand);
            ControlBindings.AddCommandBinding(_cancel, ServerSetupWizardViewModel.ExitCommand);


            ControlBindings.AddBinding(_name, x => x.EditValue, ServerSetupWizardViewModel, x => x.Name);
            ControlBindings.AddBinding(_port, x => x.EditValue, ServerSetupWizardViewModel, x => x.Port);
            ControlBindings.AddBinding(_internetIp, x => x.EditValue, ServerSetupWizardViewModel, x => x.InternetIp);
            ControlBindings.AddBinding(_reset, x => x.EditValue, ServerSetupWizardViewModel, x => x.IsReset);
            // These editors are disabled once IsConfigured is true, because the converter inverts
            // the flag.
            ControlBindings.AddOneWayBinding(_name, x => x.Enabled, ServerSetupWizardViewModel, x => x.IsConfigured, x => !x);
            ControlBindings.AddOneWayBinding(_networkAdapter, x => x.Enabled, ServerSetupWizardViewModel, x => x.IsConfigured, x => !x);
            ControlBindings.AddOneWayBinding(_internetIp, x => x.Enabled, ServerSetupWizardViewModel, x => x.IsConfigured, x => !x);

            // All five triggers call the same UpdateControls, which rebuilds every visibility
            // rule, so a change to any one of them refreshes the whole form.
            ControlBindings.AddActionBinding(this, ServerSetupWizardViewModel, x => x.HasName, (view, model) => UpdateControls(view, model));
            ControlBindings.AddActionBinding(this, ServerSetupWizardViewModel, x => x.HasConnection, (view, model) => UpdateControls(view, model));
            ControlBindings.AddActionBinding(this, ServerSetupWizardViewModel, x => x.IsConfigured, (view, model) => UpdateControls(view, model));
            ControlBindings.AddActionBinding(this, ServerSetupWizardViewModel, x => x.ConnectionType, (view, model) => UpdateControls(view, model));
            ControlBindings.AddActionBinding(this, ServerSetupWizardViewModel, x => x.IsResettable, (view, model) => UpdateControls(view, model));

            // Connection Type Dropdown
            _connectionManager.HandleNotInList("Select a connection type");
            _connectionManager.BindLookupEditSource(ServerSetupWizardViewModel.ConnectionTypes);

            // Shows up to 10 rows before the connection popup scrolls.
            LookupHelpers.UpdateRowCount(_connection.Properties, 10);
            ControlBindings.AddBinding(_connection, x => x.EditValue, ServerSetupWizardViewModel, x => x.ConnectionType);

            // Network Adapter Dropdown
            _networkAdapterManager.HandleEmpty(null, "Select a network");
            _networkAdapterManager.BindLookupEditSource(ServerSetupWizardViewModel.Adapters);
            ControlBindings.AddBinding(_networkAdapter, x => x.EditValue, ServerSetupWizardViewModel, x => x.Adapter);
            // Removed again in UnbindViewModel; without that the view would keep reacting to list
            // changes after it is unbound.
            ServerSetupWizardViewModel.Adapters.ListChanged += Adapters_ListChanged;

            // Sizes the popup for the adapters already present, since ListChanged reports only
            // later changes.
            UpdateAdapterPopup();

            // Language Dropdown 
            ControlBindings.AddBinding(_language, x => x.EditValue, ServerSetupWizardViewModel, x => x.Lcid);
            _languageManager.BindLookupEditSource(ServerSetupWizardViewModel.Locales);
            // A value of 0 is treated as empty and shown as blank text; a value missing from the
            // list gets its text from _languageManager_NotInList.
            _languageManager.HandleEmpty(0, "").HandleNotInList(null);
            _languageManager.NotInList += _languageManager_NotInList;
        }

        /// <summary>
        /// Width is the widest of header, table and footer, and height is their sum plus vertical
        /// padding; for example 400x60, 520x300 and 380x50 with 10 above and below give 520x430.
        /// The table is measured rather than the scrollable panel around it.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var headerSize = _header.GetPreferredSize(proposedSize);
            var tableSize = _table.GetPreferredSize(proposedSize);
            var footerSize = _footer.GetPreferredSize(proposedSize);
            var width = Math.Max(headerSize.Width, Math.Max(tableSize.Width, footerSize.Width));
            var height = headerSize.Height + tableSize.Height + footerSize.Height;
            height += Padding.Vertical;

            return new Size(width, height);
        }

        /// <summary>
        /// Example: HasConnection true, IsConfigured false and ConnectionType LanInternet show the
        /// connection, adapter and internet IP rows; with IsConfigured true all three groups are
        /// hidden.
        /// </summary>
        private void UpdateControls(ServerSetupEditView view, ServerSetupWizardViewModel model)
        {
            // Suppresses repainting while many Visible and Text values change at once.
            using (this.NoRedraw())
            {
                _name.Visible = model.HasName;
                _nameLabel.Visible = model.HasName;
                _nameDescription.Visible = model.HasName;

                _connection.Visible = model.HasConnection && !model.IsConfigured;
                _connectionLabel.Visible = model.HasConnection && !model.IsConfigured;
                _connectionDescriptionLabel.Visible = model.HasConnection && !model.IsConfigured;

                _networkAdapter.Visible = model.HasConnection && !model.IsConfigured;
                _networkAdapterLabel.Visible = model.HasConnection && !model.IsConfigured;
                _networkAdapterDescription.Visible = model.HasConnection && !model.IsConfigured;
                _internetIp.Visible = model.HasConnection && !model.IsConfigured && (model.ConnectionType == ConnectionType.LanInternet);
                _internetIpDescription.Visible = model.HasConnection && !model.IsConfigured && (model.ConnectionType == ConnectionType.LanInternet);
                _internetIpLabel.Visible = model.HasConnection && !model.IsConfigured && (model.ConnectionType == ConnectionType.LanInternet); 

                // The labels are only rewritten while unconfigured, when the adapter rows can be
                // visible; Internet gets its own wording and every other connection type shares
                // the default text.
                if (!model.IsConfigured)
                {
                    if (model.ConnectionType == ConnectionType.Internet)
                    {
                        _networkAdapterLabel.Text = Resources.ServerSetupEditView_ConnectionType_Internet_Label;
                        _networkAdapterDescription.Text = Resources.ServerSetupEditView_ConnectionType_Internet_Description;
                    }
                    else
                    {
                        _networkAdapterLabel.Text = Resources.ServerSetupEditView_ConnectionType_Default_Label;
                        _networkAdapterDescription.Text = Resources.ServerSetupEditView_ConnectionType_Default_Description;
                    }
                }
                
                
                _reset.Visible = model.IsResettable;

                _resetDescription.Visible = model.IsResettable;
            }
        }

        private void Adapters_ListChanged(object sender, ListChangedEventArgs e) => UpdateAdapterPopup();

        /// <summary>
        /// DropDownRows equals the adapter count, so every adapter fits without scrolling, and 0
        /// adapters gives 0 rows.
        /// </summary>
        private void UpdateAdapterPopup()
        {
            _networkAdapter.Properties.DropDownRows = ServerSetupWizardViewModel.Adapters.Count;
            // ForceInitialize runs before BestFit so the columns are measured against the current
            // data.
            _networkAdapter.Properties.ForceInitialize();
            _networkAdapter.Properties.BestFit();
            var width = _networkAdapter.Properties.Columns
                .Cast<DevExpress.XtraEditors.Controls.LookUpColumnInfo>()
                .Where(column => column.Visible)
                .Select(column => column.Width)
                .Sum();
            // The popup is never narrower than the editor: a best-fit column of 240 in a 200-wide
            // editor gives 240, and a column of 150 gives 200.
            _networkAdapter.Properties.PopupWidth = Math.Max(_networkAdapter.Width, width);
        }

        /// <summary>
        /// Undoes BindViewModel: detaches the managers and the adapter and NotInList handlers,
        /// clears the error source and the language list, then drops all control bindings.
        /// </summary>
        protected override void UnbindViewModel()
        {
            _networkAdapterManager.Unsubscribe();
            _connectionManager.Unsubscribe();
            ServerSetupWizardViewModel.Adapters.ListChanged -= Adapters_ListChanged;
            _errorManager.DataSource = null;
            // The handler is removed before the language manager unsubscribes, so it cannot run
            // while the manager is being torn down.
            _languageManager.NotInList -= _languageManager_NotInList;
            _languageManager.Unsubscribe();
            _languageManager.BindLookupEditSource(null);

            ControlBindings.Clear();
        }
    }
}

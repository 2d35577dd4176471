/*
 * Keeps one window in step with a ServerSetupWizardViewModel. It subscribes to PropertyChanged and
 * CloseRequested in the constructor and unsubscribes when the window closes. Both page controls
 * are created once and reused, and ShowPage keeps only the current one in Controls and bound.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Wizards.ServerSetupWizard
{
    /// <summary>
    /// The wizard's window: shows the page that the view model's StepKind selects, is titled by its
    /// Caption, refuses to close while CanClose is false and closes on its Close.
    /// </summary>
    public class ServerSetupWizardForm : Form
    {
        private readonly ServerSetupWizardViewModel _viewModel;
        private readonly ServerSetupEditView _setupView = new ServerSetupEditView { Dock = DockStyle.Fill };
        private readonly ServerSetupStatusView _statusView = new ServerSetupStatusView { Dock = DockStyle.Fill };
        /// <summary>
        /// Step number of the page now bound. Together with Page it lets ShowPage skip rebinding
        /// when nothing changed; it starts at 0 and Page starts null, so the first call always
        /// binds.
        /// </summary>
        private int _shownStep;

        public ServerSetupWizardForm(ServerSetupWizardViewModel viewModel)
        {
            _viewModel = viewModel;
            // Both pages fill the client area, so the window takes the setup page's initial size.
            ClientSize = _setupView.Size;
            StartPosition = FormStartPosition.CenterScreen;
            Text = viewModel.Caption;
            viewModel.PropertyChanged += OnViewModelPropertyChanged;
            viewModel.CloseRequested += OnCloseRequested;
            ShowPage();
        }

        public ServerSetupWizardStepView Page { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = !_viewModel.CanClose;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _viewModel.CloseRequested -= OnCloseRequested;
            // The constructor's ShowPage always sets Page, so it is not null here; unbinding makes
            // the page drop its bindings to the view model.
            Page.ServerSetupWizardViewModel = null;
            base.OnFormClosed(e);
        }

        private void OnCloseRequested(object sender, bool result)
        {
            // The view model's bool becomes the dialog result seen by ShowDialog's caller.
            // OnFormClosing still cancels the close if CanClose is false.
            DialogResult = result ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A Step change alone does not call ShowPage; its Step check matters only when
            // StepKind is raised.
            if (e.PropertyName == nameof(ServerSetupWizardViewModel.Caption))
                Text = _viewModel.Caption;
            else if (e.PropertyName == nameof(ServerSetupWizardViewModel.StepKind))
                ShowPage();
        }

        /// <summary>A new step rebinds its page, so the page shows the values of that step.</summary>
        private void ShowPage()
        {
            // ServerSetup gets the edit page; Completing, Completed and Failed all share the
            // status page.
            ServerSetupWizardStepView page = _viewModel.StepKind == ServerSetupWizardStepViewKind.ServerSetup ? (ServerSetupWizardStepView)_setupView : _statusView;

            // The same page kind with a new Step, for example edit page with Step 2 shown and Step
            // 1 now, still rebinds, so the page shows that step's values.
            if (page == Page && _viewModel.Step == _shownStep)
                return;

            if (Page != null)
            {
                // The old page is unbound before removal, which also covers rebinding the same
                // page to a new step.
                Page.ServerSetupWizardViewModel = null;
                Controls.Remove(Page);
            }

            Page = page;
            _shownStep = _viewModel.Step;
            Controls.Add(page);
            page.ServerSetupWizardViewModel = _viewModel;
        }
    }
}

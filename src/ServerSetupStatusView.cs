using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;

namespace Garvanex.Wizards.ServerSetupWizard
{
    /// <summary>
    /// The completing, completed and failed pages: the step header, a message (the failure reason on
    /// the failed page), "start over" on the failed page, and Exit.
    /// </summary>
    public class ServerSetupStatusView : ServerSetupWizardStepView
    {
        private readonly GarvanexViewHeaderControl _header = new GarvanexViewHeaderControl { Dock = DockStyle.Top, Height = 50, DrawLine = true };
        private readonly GarvanexLabel _message = new GarvanexLabel { Name = "_message", Dock = DockStyle.Fill, Padding = new Padding(20) };
        private readonly GarvanexSimpleButton _startOver = new GarvanexSimpleButton { Name = "_startOver", Text = Properties.Resources.ServerSetupStatusView_StartOver, AutoSize = true };
        private readonly GarvanexSimpleButton _exit = new GarvanexSimpleButton { Name = "_exit", Text = Properties.Resources.ServerSetupStatusView_Exit, AutoSize = true };

        public ServerSetupStatusView()
        {
            var footer = new GarvanexViewFooterControl { Dock = DockStyle.Bottom, Height = 44 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            footer.Panel.BackColor = Color.WhiteSmoke;
            // In a right-to-left flow the first control added sits rightmost, so Exit ends up to
            // the right of start over.
            buttons.Controls.Add(_exit);
            buttons.Controls.Add(_startOver);
            footer.Panel.Controls.Add(buttons);
            // WinForms docks the last-added control first. The header and footer therefore take
            // their space, and the message fills what is left.
            Controls.Add(_message);
            Controls.Add(footer);
            Controls.Add(_header);
        }

        /// <summary>
        /// With no view model, StepKind is null and the failed page's name is returned.
        /// </summary>
        protected override string GetStepName()
        {
            switch (ServerSetupWizardViewModel?.StepKind)
            {
                case ServerSetupWizardStepViewKind.ServerSetupCompleting: return Properties.Resources.ServerSetupStatusView_Completing_StepName;
                case ServerSetupWizardStepViewKind.ServerSetupCompleted: return Properties.Resources.ServerSetupStatusView_Completed_StepName;
                default: return Properties.Resources.ServerSetupStatusView_Failed_StepName;
            }
        }

        protected override void BindViewModel()
        {
            // Start over runs the view model's CancelCommand, not a command of its own.
            ControlBindings.AddCommandBinding(_startOver, ServerSetupWizardViewModel.CancelCommand);
            ControlBindings.AddCommandBinding(_exit, ServerSetupWizardViewModel.ExitCommand);
            // This runs whenever StepKind changes. It sets the caption from the step number and
            // this page's name, and shows start over only on the failed page.
            ControlBindings.AddActionBinding(this, ServerSetupWizardViewModel, x => x.StepKind, (view, model) =>
            {
                _header.Text = ServerSetupWizardStepViewHelper.GetStepCaption(model.Step, GetStepName());
                _startOver.Visible = model.StepKind == ServerSetupWizardStepViewKind.ServerSetupFailed;
                switch (model.StepKind)
                {
                    case ServerSetupWizardStepViewKind.ServerSetupCompleting: _message.Text = Properties.Resources.ServerSetupStatusView_Completing_Message; break;
                    case ServerSetupWizardStepViewKind.ServerSetupCompleted: _message.Text = Properties.Resources.ServerSetupStatusView_Completed_Message; break;
                    // Any kind other than completing or completed shows the failure reason.
                    default: _message.Text = model.FailureReason; break;
                }
            });
        }
    }
}

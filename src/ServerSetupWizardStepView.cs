/*
 * Base for wizard pages. Its view model setter pairs every bind with an unbind of the previous
 * model, and subclasses override BindViewModel and UnbindViewModel. Bindings kept in
 * ControlBindings are cleared by the default unbind.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Infrastructure.Bindings;

namespace Garvanex.Wizards.ServerSetupWizard
{
    /// <summary>A page of the server setup wizard; setting its view model unbinds the old one and binds the new.</summary>
    public class ServerSetupWizardStepView : UserControl
    {
        private ServerSetupWizardViewModel _viewModel;

        /// <summary>
        /// Hidden from the designer and its serialization, so the view model is set only at run
        /// time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ServerSetupWizardViewModel ServerSetupWizardViewModel
        {
            get { return _viewModel; }
            set
            {
                // The old model is unbound while _viewModel still refers to it; assigning null
                // only unbinds.
                if (_viewModel != null)
                    UnbindViewModel();
                _viewModel = value;
                if (_viewModel != null)
                    BindViewModel();
            }
        }

        protected ControlBindings ControlBindings { get; } = new ControlBindings();

        protected virtual string GetStepName() => "";

        protected virtual void BindViewModel()
        {
        }

        protected virtual void UnbindViewModel() => ControlBindings.Clear();
    }
}

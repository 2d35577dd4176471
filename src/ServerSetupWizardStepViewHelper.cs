/*
 * Fills the resource format with the step number and the step name.
 */
namespace Garvanex.Wizards.ServerSetupWizard
{
    public static class ServerSetupWizardStepViewHelper
    {
        public static string GetStepCaption(int step, string stepName) =>
            string.Format(Properties.Resources.ServerSetupWizardStepView_Caption_Format, step, stepName);
    }
}

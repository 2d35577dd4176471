/*
 * Page kinds: ServerSetup gets the edit page, the rest the status page.
 */
namespace Garvanex.Wizards.ServerSetupWizard
{
    public enum ServerSetupWizardStepViewKind
    {
        ServerSetup,
        ServerSetupCompleting,
        ServerSetupCompleted,
        ServerSetupFailed
    }
}

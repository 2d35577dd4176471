using System;
using System.Windows.Forms;
using Garvanex.Wizards.ServerSetupWizard;

namespace Garvanex.Wizards
{
    internal static class Program
    {
        /// <summary>
        /// The Windows Forms UI thread needs a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // SetCompatibleTextRenderingDefault throws once any window exists, so it runs before
            // the form is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ServerSetupWizardForm(new ServerSetupWizardViewModel()));
        }
    }
}

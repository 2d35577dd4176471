using System;
using System.Windows.Forms;
using CentralServer;
using Ralsavel.Diagnostics;

namespace Garvanex.Wizards.Infrastructure.Tools
{
    /// <summary>Checks the central server and stops and starts its services.</summary>
    public static class ServerHelpers
    {
        /// <summary>False, after telling the user why, when the server's configuration can't be read now.</summary>
        public static bool CheckServer()
        {
            try
            {
                ServerState.Load();
                return true;
            }
            catch (CSException e)
            {
                MessageBox.Show(CSException.GetErrorMessage(e.ErrorCode), Properties.Resources.ServerSetupWizardViewModel_Caption,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public static void StopAllServices() => InformationHelper.Change(state => state.ServicesRunning = false);

        /// <summary>Starts the services; false when they could not be started. With traceErrors the failure is traced.</summary>
        public static bool TryStartAllServices(bool traceErrors)
        {
            try
            {
                InformationHelper.Change(state => state.ServicesRunning = true);
                return true;
            }
            catch (Exception e)
            {
                if (traceErrors)
                    Trace.Write(e);
                return false;
            }
        }
    }
}

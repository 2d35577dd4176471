/*
 * Gives every test its own server state folder through process-wide environment variables, which
 * is why tests are not run in parallel. It also writes starting states, waits for background
 * wizard work while pumping Windows Forms messages, and finds controls by name.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Wizards.ServerSetupWizard;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Garvanex.Wizards.Tests
{
    /// <summary>Puts the central server stand-in's state in a new temporary folder for each test.</summary>
    public abstract class Server
    {
        protected Server()
        {
            // xUnit builds a new instance for each test, so every test gets a fresh folder named
            // with a new GUID.
            Environment.SetEnvironmentVariable("GARVANEX_SERVER_DIR", Path.Combine(Path.GetTempPath(), "garvanex-" + Guid.NewGuid()));
            // Clearing this keeps a value set earlier in the process from carrying into this test.
            Environment.SetEnvironmentVariable("GARVANEX_PRODUCT_TYPE", null);
        }

        /// <summary>
        /// Loads the state again on each read, so tests see what was last saved.
        /// </summary>
        protected static ServerState State => ServerState.Load();

        /// <summary>A newly installed server of this type, or one that is configured with "Server" on port 5000.</summary>
        protected static void Install(ProductTypes productType, bool configured = false)
        {
            var state = new ServerState { ProductType = productType.ToString() };
            if (configured)
            {
                state.Database = new ServerDatabase { Id = Guid.NewGuid(), Name = "Server", Port = 5000 };
                state.Database.Connections.Add(new ServerConnection { Name = "Server network", ServerPort = 5000, InternetPort = 5000 });
            }
            state.Save();
        }

        protected static void WaitUntil(Func<bool> done)
        {
            // Polls every 10 ms for up to 20 seconds and pumps Windows Forms messages so work
            // posted back to this thread can finish.
            for (var deadline = DateTime.Now.AddSeconds(20); !done() && DateTime.Now < deadline; Thread.Sleep(10))
                Application.DoEvents();
            // Rechecks after the loop so a timeout fails the test.
            Assert.True(done());
        }

        protected static void Setup(ServerSetupWizardViewModel model)
        {
            model.SetupCommand.Execute();
            WaitUntil(() => model.CanClose && model.StepKind != ServerSetupWizardStepViewKind.ServerSetupCompleting);
        }

        /// <summary>
        /// Searches all descendants and needs exactly one match, and the cast throws if the control
        /// has another type.
        /// </summary>
        protected static T Find<T>(Control parent, string name) where T : Control =>
            (T)parent.Controls.Find(name, true).Single();
    }
}

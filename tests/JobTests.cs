/*
 * Drives the wizard end to end against the file-based server state. Each test prepares that state,
 * through helpers of the Server base class or by writing state.xml itself, then builds a view
 * model. It drives the model through its commands or through the window's controls, found by field
 * names such as _name and _ok. Finally it checks the model, the shown page and the state read back
 * afterwards.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using DevExpress.XtraEditors;
using Garvanex.Controls.UserControls;
using Garvanex.Wizards.ServerSetupWizard;
using Xunit;

namespace Garvanex.Wizards.Tests
{
    /// <summary>One test a job of the wizard, through the view model, its pages and the window as the program joins them.</summary>
    public class JobTests : Server
    {
        /// <summary>
        /// Each case pairs a product type and configured flag with the editors expected visible.
        /// SecretAlarm shows name, connection and adapter; VolaSystem only name; configured NotSet
        /// adds the reset box.
        /// </summary>
        [Theory]
        [InlineData(ProductTypes.SecretAlarm, false, "_name _connection _networkAdapter _port _language")]
        [InlineData(ProductTypes.VolaSystem, false, "_name _port _language")]
        [InlineData(ProductTypes.NotSet, true, "_port _language _reset")]
        public void Start_OpensTheSetupPageWithTheFieldsOfTheProductType(ProductTypes productType, bool configured, string fields)
        {
            Install(productType, configured);

            using (var form = new ServerSetupWizardForm(new ServerSetupWizardViewModel()))
            {
                form.Show();

                Assert.IsType<ServerSetupEditView>(form.Page);
                Assert.Equal("Step 1: Server settings", Find<GarvanexViewHeaderControl>(form, "_header").Text);
                // The seven candidates fix the order, and the joined string is compared whole, so
                // every editor outside the expected set must be hidden.
                var shown = "_name _connection _networkAdapter _internetIp _port _language _reset".Split(' ').Where(x => Find<BaseEdit>(form, x).Visible);
                Assert.Equal(fields, string.Join(" ", shown));
                var language = Find<Control>(form, "_language");
                var label = Find<Control>(form, "_languageLabel");
                // The language editor must lie right of its label and overlap it vertically, that
                // is, sit on the same row.
                Assert.True(language.Left >= label.Right && language.Top < label.Bottom && label.Top < language.Bottom);
            }
        }

        [Fact]
        public void NewLanInternetServer_IsInitializedWithItsConnectionAndLanguage()
        {
            // No port is set on the model, so 60554 in the assertions is the port the model
            // supplies by default.
            var model = new ServerSetupWizardViewModel { ConnectionType = ConnectionType.LanInternet, InternetIp = "203.0.113.5", Lcid = 1031, Name = "Main" };

            Setup(model);

            Assert.Equal(ServerSetupWizardStepViewKind.ServerSetupCompleted, model.StepKind);
            var state = State;
            // The typed name and Lcid are stored, and the services must be left running after
            // setup.
            Assert.Equal(("Main", 60554, 1031, true), (state.Database.Name, state.Database.Port, state.PreferredLcid, state.ServicesRunning));
            var connection = state.Database.Connections.Single();
            // The connection is named after the server plus " network"; its LAN address is the
            // adapter's address with mask, and the typed internet address is kept.
            Assert.Equal(("Main network", model.Adapter.IpAddressWithMask, "203.0.113.5", 60554, 8080),
                (connection.Name, connection.ServerAddress, connection.InternetAddress, connection.ServerPort, connection.ServerWebPort));
        }

        [Fact]
        public void NewLanServer_DropsAnInternetAddressTypedForLanInternet()
        {
            // The invalid internet address is typed while LanInternet is chosen, then the type
            // becomes Lan. Setup must succeed and store no internet address.
            var model = new ServerSetupWizardViewModel { ConnectionType = ConnectionType.LanInternet, InternetIp = "not valid!" };
            model.ConnectionType = ConnectionType.Lan;

            Setup(model);

            var connection = State.Database.Connections.Single();
            Assert.Equal((model.Adapter.IpAddressWithMask, null), (connection.ServerAddress, connection.InternetAddress));
        }

        [Fact]
        public void NewInternetServer_TakesTheAdapterAddressAsInternetAddress()
        {
            // With Internet alone, the adapter's address without mask becomes the internet address
            // and no LAN address is stored.
            var model = new ServerSetupWizardViewModel { ConnectionType = ConnectionType.Internet };

            Setup(model);

            Assert.Equal(ServerSetupWizardStepViewKind.ServerSetupCompleted, model.StepKind);
            var connection = State.Database.Connections.Single();
            Assert.Null(connection.ServerAddress);
            Assert.Equal(model.Adapter.IpAddress, connection.InternetAddress);
        }

        [Fact]
        public void NewClient_SavesTheLocalConnection()
        {
            // For a VolaSystem install the database is named "Local server". Its single connection
            // has no name and no server address, and an empty internet address.
            Install(ProductTypes.VolaSystem);
            var model = new ServerSetupWizardViewModel();

            Setup(model);

            Assert.Equal("Local server", State.Database.Name);
            var connection = State.Database.Connections.Single();
            Assert.Equal((null, null, "", 60554), (connection.Name, connection.ServerAddress, connection.InternetAddress, connection.ServerPort));
        }

        [Fact]
        public void ConfiguredServer_WritesThePortTypedOnThePage_AndItsConnectionsFollow()
        {
            Install(ProductTypes.SecretAlarm, configured: true);
            var model = new ServerSetupWizardViewModel();

            using (var form = new ServerSetupWizardForm(model))
            {
                form.Show();
                // Typing into the page's editor tests the binding from control to view model as
                // well as the port write.
                Find<TextEdit>(form, "_port").Text = "6000";
                Find<Button>(form, "_ok").PerformClick();
                // Setup may still be running when the click returns, so the test waits for
                // Completed with CanClose true.
                WaitUntil(() => model.StepKind == ServerSetupWizardStepViewKind.ServerSetupCompleted && model.CanClose);
            }

            Assert.Equal(("Server", 6000), (State.Database.Name, State.Database.Port));
            // The first existing connection follows the new port in both its server and internet
            // port.
            Assert.Equal((6000, 6000), (State.Database.Connections[0].ServerPort, State.Database.Connections[0].InternetPort));
        }

        [Fact]
        public void ConfiguredNotSetServer_WithResetTicked_IsReinitialized()
        {
            // ConfigureServer is called directly, without commands or pages. With IsReset the
            // database is made anew: new Id, port 5000, no connections.
            Install(ProductTypes.NotSet, configured: true);
            var oldId = State.Database.Id;
            var model = new ServerSetupWizardViewModel { IsReset = true };

            model.ConfigureServer();

            Assert.NotEqual(oldId, State.Database.Id);
            Assert.Equal(5000, State.Database.Port);
            Assert.Empty(State.Database.Connections);
        }

        [Fact]
        public void ConfiguredServer_NothingChanged_OnlyStartsTheServicesAndCloses()
        {
            Install(ProductTypes.SecretAlarm, configured: true);
            var before = State.Database.Id;
            // The padded name must count as unchanged against the saved "Server", so setup only
            // restarts the services and keeps the Id and PreferredLcid 0.
            var model = new ServerSetupWizardViewModel { Name = " Server " };
            var closed = false;
            model.CloseRequested += (sender, result) => closed = true;

            // Run without any window; closing is seen only through CloseRequested.
            model.SetupCommand.Execute();
            WaitUntil(() => closed);

            Assert.True(State.ServicesRunning);
            Assert.Equal((before, 0), (State.Database.Id, State.PreferredLcid));
        }

        [Fact]
        public void WrongInput_IsRefusedWithItsMessageOnTheEditor_UntilMended()
        {
            using (var form = new ServerSetupWizardForm(new ServerSetupWizardViewModel()))
            {
                form.Show();
                var name = Find<TextEdit>(form, "_name");
                // Emptying the name and clicking OK must put the message on the editor and write
                // no database.
                name.Text = "";
                Find<Button>(form, "_ok").PerformClick();

                Assert.Equal("Enter the server name.", name.ErrorText);
                Assert.Null(State.Database);

                // A valid name clears the message at once, without another click.
                name.Text = "Main";
                Assert.Equal("", name.ErrorText);
            }
        }

        [Fact]
        public void FailureWhileConfiguring_ShowsTheReason_RestartsTheServices_AndStartsOver()
        {
            Install(ProductTypes.SecretAlarm, configured: true);
            var model = new ServerSetupWizardViewModel { Port = 6000 };
            var state = State;
            // Removing the database from a configured state makes configuring fail with
            // DatabaseNotInitialized, which the model reports behind its prefix.
            state.Database = null;
            state.Save();

            using (var form = new ServerSetupWizardForm(model))
            {
                Setup(model);

                Assert.IsType<ServerSetupStatusView>(form.Page);
                Assert.Equal("The server could not be set up: " + CSException.GetErrorMessage(CSException.DatabaseNotInitialized), model.FailureReason);
                // The services must be running again after the failure.
                Assert.True(State.ServicesRunning);

                // Cancel on the failed page returns to step 1 of the edit page, with IsConfigured
                // back to false.
                model.CancelCommand.Execute();

                Assert.IsType<ServerSetupEditView>(form.Page);
                Assert.Equal((ServerSetupWizardStepViewKind.ServerSetup, 1, false), (model.StepKind, model.Step, model.IsConfigured));
            }
        }

        /// <summary>
        /// The first file is not XML, so Load wraps the parse error as StateUnreadable. The second
        /// parses but names a product type the model cannot map.
        /// </summary>
        [Theory]
        [InlineData("<broken", "The central server's configuration can't be read.")]
        [InlineData("<ServerState><ProductType>7</ProductType></ServerState>", "Unable to determine product type.")]
        public void FailureWhileLoading_ShowsTheFailedPage(string stateFile, string reason)
        {
            // Written directly rather than through Save, so any text can be stored.
            Directory.CreateDirectory(Path.GetDirectoryName(ServerState.FilePath));
            File.WriteAllText(ServerState.FilePath, stateFile);

            var model = new ServerSetupWizardViewModel();

            Assert.Equal((ServerSetupWizardStepViewKind.ServerSetupFailed, reason), (model.StepKind, model.FailureReason));
        }

        [Fact]
        public void Pickers_ListTheirItems_AndTheConnectionTypeShowsTheInternetRow()
        {
            // A preferred Lcid is stored so that the language picker starts on that culture.
            new ServerState { ProductType = "SecretAlarm", PreferredLcid = 1031 }.Save();
            var model = new ServerSetupWizardViewModel();

            using (var form = new ServerSetupWizardForm(model))
            {
                form.Show();
                var adapter = Find<LookUpEdit>(form, "_networkAdapter");
                var language = Find<LookUpEdit>(form, "_language");
                var connection = Find<LookUpEdit>(form, "_connection");

                adapter.ShowPopup();
                // The adapter popup lists each adapter's ListName, while the closed editor shows
                // the first adapter's address with mask.
                Assert.Equal(model.Adapters.Select(x => x.ListName), adapter.PopupLines);
                Assert.Equal(model.Adapters[0].IpAddressWithMask, adapter.Text);
                language.ShowPopup();
                // Languages must be listed in sorted order.
                Assert.Equal(language.PopupLines.OrderBy(x => x), language.PopupLines);
                Assert.Equal(CultureInfo.GetCultureInfo(1031).DisplayName, language.Text);

                // Setting EditValue raises the editor's change event. The assertions need the page
                // to react: the internet row is visible only for LanInternet, and the adapter
                // label changes for Internet.
                connection.EditValue = ConnectionType.LanInternet;
                Assert.True(Find<TextEdit>(form, "_internetIp").Visible);
                connection.EditValue = ConnectionType.Internet;
                Assert.False(Find<TextEdit>(form, "_internetIp").Visible);
                Assert.Equal("Internet adapter:", Find<Label>(form, "_networkAdapterLabel").Text);
            }
        }
    }
}

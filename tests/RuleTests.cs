/*
 * Checks the setup wizard's rules: how an adapter names itself, which properties validation
 * rejects for each product type and configuration state, and what name, port and reset option a
 * new view model starts with. Each test first writes a server state with the base class's Install
 * and then builds a new ServerSetupWizardViewModel that starts from that state.
 */
using System.Linq;
using CentralServer;
using Garvanex.Wizards.ServerSetupWizard;
using Xunit;

namespace Garvanex.Wizards.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests : Server
    {
        [Fact]
        public void Adapter_NamesItselfByAddressAndMaskBits()
        {
            var adapter = Adapter.FromNetworkAdapterInformation(new NetworkAdapterInformation { Title = "eth0", IpAddress = "10.1.2.3", IpAddressMask = "255.255.240.0" });

            Assert.Equal(("10.1.2.3/20", "10.1.2.3/20", "eth0 10.1.2.3 [255.255.240.0]"), (adapter.EditName, adapter.IpAddressWithMask, adapter.ListName));
            // With no network, the adapter falls back to loopback with an 8-bit mask.
            Assert.Equal(("127.0.0.1", "127.0.0.1/8"), (Adapter.NoNetwork().IpAddress, Adapter.NoNetwork().IpAddressWithMask));
        }

        /// <summary>
        /// Each row gives the product type, whether a server is already configured, a property and
        /// its value, and the one property expected to fail, or null when validation should pass.
        /// </summary>
        [Theory]
        [InlineData(ProductTypes.SecretAlarm, false, "Name", "  ", "Name")]
        [InlineData(ProductTypes.NotSet, false, "Name", "", null)]
        [InlineData(ProductTypes.SecretAlarm, false, "Port", 0, "Port")]
        [InlineData(ProductTypes.SecretAlarm, false, "Port", 65536, "Port")]
        [InlineData(ProductTypes.SecretAlarm, false, "Adapter", null, "Adapter")]
        [InlineData(ProductTypes.SecretAlarm, true, "Adapter", null, null)]
        [InlineData(ProductTypes.SecretAlarm, false, "ConnectionType", ConnectionType.LanInternet, "InternetIp")]
        [InlineData(ProductTypes.SecretAlarm, false, "InternetIp", "not a host!", "InternetIp")]
        [InlineData(ProductTypes.SecretAlarm, true, "InternetIp", "not a host!", null)]
        [InlineData(ProductTypes.VolaSystem, false, "InternetIp", "not a host!", null)]
        public void Validation_RefusesOnlyWhatTheStepAndTypeNeed(ProductTypes productType, bool configured, string property, object value, string failing)
        {
            Install(productType, configured);
            var model = new ServerSetupWizardViewModel();
            // The LanInternet row shows that this connection type is what brings the internet
            // address under validation, so it is set before the address is.
            if (property == "InternetIp")
                model.ConnectionType = ConnectionType.LanInternet;
            // Reflection lets int, enum, string and null values share one path, and each property
            // name must match a public property.
            typeof(ServerSetupWizardViewModel).GetProperty(property).SetValue(model, value);

            Assert.Equal(failing == null, model.Validate());
            // SingleOrDefault throws if more than one property has errors, so this also checks
            // that only the expected property fails.
            Assert.Equal(failing, new[] { "Name", "Port", "Adapter", "InternetIp" }.SingleOrDefault(x => model.GetErrors(x).Cast<object>().Any()));
        }

        [Theory]
        [InlineData(ProductTypes.SecretAlarm, false, "Central server", false)]
        [InlineData(ProductTypes.VolaSystem, false, "Local server", false)]
        [InlineData(ProductTypes.NotSet, false, "Local server", false)]
        [InlineData(ProductTypes.NotSet, true, "Server", true)]
        public void Initialize_TakesNameAndResetFromProductTypeAndConfiguration(ProductTypes productType, bool configured, string name, bool resettable)
        {
            Install(productType, configured);

            var model = new ServerSetupWizardViewModel();

            // An unconfigured server starts on port 60554, while a configured one takes the stored
            // port 5000.
            Assert.Equal((name, configured ? 5000 : 60554, resettable), (model.Name, model.Port, model.IsResettable));
        }
    }
}

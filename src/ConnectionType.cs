using System.ComponentModel;

namespace Garvanex.Wizards.ServerSetupWizard
{
    /// <summary>How clients reach the server.</summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Each value carries its display text in a Description attribute.
        /// </summary>
        [Description("Local network")]
        Lan,

        [Description("Local network and internet")]
        LanInternet,

        [Description("Internet")]
        Internet
    }
}

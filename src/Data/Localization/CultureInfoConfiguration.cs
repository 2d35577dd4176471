using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CentralServer;

namespace Garvanex.Data.Localization
{
    /// <summary>The cultures the user can pick and the server's preferred one, kept in the server's state.</summary>
    public static class CultureInfoConfiguration
    {
        private const string DefaultCulture = "en-US";

        public static IEnumerable<CultureInfo> GetUserAvailableCultureInfos() =>
            new[] { DefaultCulture, "de-DE", "ru-RU" }.Select(CultureInfo.GetCultureInfo);

        public static CultureInfo GetServerPreferredCultureInfo()
        {
            var lcid = ServerState.Load().PreferredLcid;

            // An LCID of 0 means none is stored, so en-US is used. An unknown nonzero LCID throws
            // CultureNotFoundException.
            return lcid == 0 ? CultureInfo.GetCultureInfo(DefaultCulture) : CultureInfo.GetCultureInfo(lcid);
        }

        public static void SetServerPreferredCultureInfo(int lcid)
        {
            // The other state fields are saved back as they were loaded.
            var state = ServerState.Load();
            state.PreferredLcid = lcid;
            state.Save();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CentralServer;

namespace Garvanex.Wizards.Infrastructure.Tools
{
    /// <summary>Reads and writes the central server's configuration.</summary>
    public static class InformationHelper
    {
        /// <summary>
        /// ProductType is parsed by name. A null or unknown name throws, as Enum.Parse does.
        /// </summary>
        public static ProductTypes GetServerProductType() =>
            (ProductTypes)Enum.Parse(typeof(ProductTypes), ServerState.Load().ProductType);

        /// <summary>This machine's IPv4 addresses, one entry per adapter and address.</summary>
        public static IEnumerable<NetworkAdapterInformation> GetNetworkAdapters() =>
            from networkInterface in NetworkInterface.GetAllNetworkInterfaces()
            from address in networkInterface.GetIPProperties().UnicastAddresses
            where address.Address.AddressFamily == AddressFamily.InterNetwork
            select new NetworkAdapterInformation
            {
                // Only IPv4 addresses are listed, and an adapter with several addresses gives
                // several entries. A missing mask shows as 0.0.0.0.
                Title = networkInterface.Name,
                IpAddress = address.Address.ToString(),
                IpAddressMask = address.IPv4Mask?.ToString() ?? "0.0.0.0"
            };

        /// <summary>Throws CSException while the server's database is not initialized.</summary>
        public static LocalServerConfigData GetServerLocalConfig()
        {
            var database = ServerState.Load().Database ?? throw new CSException(CSException.DatabaseNotInitialized);

            return new LocalServerConfigData { Name = database.Name, Port = database.Port };
        }

        /// <summary>
        /// This replaces any existing database without copying its connections; PreferredLcid is
        /// left as it is.
        /// </summary>
        public static void InitializeServerDatabase(Guid serverId, int port, string name) =>
            Change(state => state.Database = new ServerDatabase { Id = serverId, Port = port, Name = name });

        /// <summary>Replaces the database; its connections stay unless clearConnections is set.</summary>
        public static void ReInitializeServerDatabase(Guid serverId, int port, string name, bool clearConnections, bool keepPreferredCulture) =>
            Change(state =>
            {
                // Old connections carry over unless clearConnections is set. With no old database,
                // the list starts empty.
                var connections = clearConnections ? new List<ServerConnection>() : state.Database?.Connections ?? new List<ServerConnection>();
                state.Database = new ServerDatabase { Id = serverId, Port = port, Name = name, Connections = connections };
                // A PreferredLcid of 0 makes the preferred culture fall back to the default.
                if (!keepPreferredCulture)
                    state.PreferredLcid = 0;
            });

        public static void SetServerName(string name) => ChangeDatabase(database => database.Name = name);

        public static void SetServerPort(int port) => ChangeDatabase(database => database.Port = port);

        /// <summary>
        /// No check is made for an existing name, so repeated calls add duplicate connections.
        /// </summary>
        public static void SaveConnection(string name, string serverAddress, string inetAddress, int serverPort, int serverWebPort,
            int internetPort, int internetWebPort) =>
            ChangeDatabase(database => database.Connections.Add(new ServerConnection
            {
                Name = name,
                ServerAddress = serverAddress,
                InternetAddress = inetAddress,
                ServerPort = serverPort,
                ServerWebPort = serverWebPort,
                InternetPort = internetPort,
                InternetWebPort = internetWebPort
            }));

        /// <summary>Points every connection's server ports at the server's new port.</summary>
        public static void UpdateConnectionVmsPort(int port) =>
            ChangeDatabase(database =>
            {
                // The LAN and internet server ports both take the new port; the web ports keep
                // their values.
                foreach (var connection in database.Connections)
                    connection.ServerPort = connection.InternetPort = port;
            });

        /// <summary>
        /// Every change loads the whole state afresh and saves the whole state: one load and one
        /// save per call.
        /// </summary>
        internal static void Change(Action<ServerState> change)
        {
            var state = ServerState.Load();
            change(state);
            state.Save();
        }

        /// <summary>
        /// When the database is not initialized, the throw happens before Save, so nothing is
        /// written.
        /// </summary>
        private static void ChangeDatabase(Action<ServerDatabase> change) =>
            Change(state => change(state.Database ?? throw new CSException(CSException.DatabaseNotInitialized)));
    }
}

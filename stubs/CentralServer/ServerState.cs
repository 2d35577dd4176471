// Stand-in for the central server itself (its database and its Windows services), which can't run here.
// Its state is one XML file, state.xml, in the folder that GARVANEX_SERVER_DIR names (by default
// %LOCALAPPDATA%/Garvanex/CentralServer). A missing file is a newly installed server with no database,
// of the product type that GARVANEX_PRODUCT_TYPE names (SecretAlarm when unset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace CentralServer
{
    public class ServerState
    {
        public string ProductType { get; set; }

        public int PreferredLcid { get; set; }

        public bool ServicesRunning { get; set; }

        public ServerDatabase Database { get; set; }

        public static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("GARVANEX_SERVER_DIR") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Garvanex", "CentralServer"),
            "state.xml");

        public static ServerState Load()
        {
            if (!File.Exists(FilePath))
                return new ServerState { ProductType = Environment.GetEnvironmentVariable("GARVANEX_PRODUCT_TYPE") ?? "SecretAlarm" };

            try
            {
                using (var stream = File.OpenRead(FilePath))
                    return (ServerState)new XmlSerializer(typeof(ServerState)).Deserialize(stream);
            }
            catch (Exception e)
            {
                throw new CSException(CSException.StateUnreadable, e);
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var stream = File.Create(FilePath))
                new XmlSerializer(typeof(ServerState)).Serialize(stream, this);
        }
    }

    public class ServerDatabase
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int Port { get; set; }

        public List<ServerConnection> Connections { get; set; } = new List<ServerConnection>();
    }

    public class ServerConnection
    {
        public string Name { get; set; }

        public string ServerAddress { get; set; }

        public string InternetAddress { get; set; }

        public int ServerPort { get; set; }

        public int ServerWebPort { get; set; }

        public int InternetPort { get; set; }

        public int InternetWebPort { get; set; }
    }
}

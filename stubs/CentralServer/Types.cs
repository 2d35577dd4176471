// Stand-in for the central server's client library types that the wizard uses.
namespace CentralServer
{
    public enum ProductTypes { NotSet, SecretAlarm, VolaSystem }

    public class NetworkAdapterInformation
    {
        public string Title { get; set; }

        public string IpAddress { get; set; }

        public string IpAddressMask { get; set; }
    }

    public class LocalServerConfigData
    {
        public string Name { get; set; }

        public int Port { get; set; }
    }
}

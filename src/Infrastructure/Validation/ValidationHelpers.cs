using System;

namespace Garvanex.Infrastructure.Validation
{
    public static class ValidationHelpers
    {
        /// <summary>0 to 65535; 0 (any free port) passes.</summary>
        public static bool IsValidPort(int port) => port >= 0 && port <= 65535;

        /// <summary>A DNS name or an IPv4 or IPv6 address.</summary>
        public static bool IsValidHostName(string hostName) => Uri.CheckHostName(hostName) != UriHostNameType.Unknown;
    }
}

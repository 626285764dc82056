using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;

namespace MinoBex.Dialogs
{
    public class Net
    {
        /// <summary>
        /// Vraci pole IP adres (dostupne interface)
        /// </summary>
        public List<IPAddress> GetIPInterfaces()
        {
            var list = new List<IPAddress>();

            // IPAddress.Any maps to ID 0 through GetIDFromNetInterfaceIP.
            list.Add(IPAddress.Any);
            return list;
        }

        /// <summary>
        /// ID, odpovida IPAdrese, predavani parametru NetInterface do tunneru
        /// </summary>
        public static UInt32 GetIDFromNetInterfaceIP(IPAddress ip)
        {
            var bytes = ip.GetAddressBytes();
            if ((bytes != null) && (bytes.Length == 4))
            {
                return (UInt32)(((bytes[0] << 8 | bytes[1]) << 8 | bytes[2]) << 8 | bytes[3]);
            }
            return 0;
        }
    }
}

/*
 * Expands an IPTV blind-search range into UDP stream entries. IPFromString packs a dotted IPv4
 * string into a 32-bit value. IPTV_UpdateStepsValue takes two such values and a port range, counts
 * the address and port pairs, and, when given a list, fills it with one TransponderInfo per pair
 * up to maxCount.
 */
using System;
using System.Collections.Generic;
using static ChList.Import.M3uFormat;
using System.Web;
using Tools;
using Providers;
using Providers.Satellite;
using ChList;
using BaseEngine;
using BaseTypes;
using NoPCL;
using BaseEngineCP;

namespace CPC.Scanner
{
    public class BlindSearchFunctions
    {
        public static UInt32 IPFromString(string s)
        {
            uint val = 0;
            int dup_j = 0;
            int i = 0;
            int slen = s.Length;

            for (int bytec = 0; bytec < 4; bytec++)
            {
                int n = 0;

                while (i < slen)
                {
                    char ch = s[i++];

                    if (ch == '.') break;

                    if ((ch >= '0') && (ch <= '9'))
                    {
                        n = n * 10 + (ch - '0');
                        continue;
                    }

                    if (ch == ' ')
                    {
                        continue;
                    }

                    return 0;
                }

                val = (val << 8) | ((uint)n & 0xff);

                dup_j++;
            }

            if (dup_j != 4)
                return 0;

            return val;
        }

        public static bool IPTV_UpdateStepsValue(List<BaseTypes.TransponderInfo> result_list, out long steps,
            string fromAddr, string toAddr, string fromPort, string toPort, int maxCount, CustomListProvider prov)
        {
            steps = 0;

            uint from_addr_word = IPFromString(fromAddr);
            uint to_addr_word = IPFromString(toAddr);

            if (from_addr_word != 0 && to_addr_word != 0)
            {
                int from_port = MyStrings.SafeToInt(fromPort);
                int to_port = MyStrings.SafeToInt(toPort);

                if (from_addr_word <= to_addr_word && from_port <= to_port)
                {
                    // The count is computed in long, so a wide address range multiplied by a port
                    // range cannot overflow int.
                    steps = ((long)to_addr_word - (long)from_addr_word + 1) * (to_port - from_port + 1);

                    if (result_list != null)
                    {
                        // Both loops stop once the list holds maxCount items, and entries already
                        // in the list count toward that limit.
                        for (uint addr_i = from_addr_word; addr_i <= to_addr_word && result_list.Count < maxCount; addr_i++)
                        {
                            for (int port_i = from_port; port_i <= to_port && result_list.Count < maxCount; port_i++)
                            {
                                var tr_info = new BaseTypes.TransponderInfo();


                                tr_info.m_Url = string.Format("udp://@{0}.{1}.{2}.{3}:{4}",
                                    (addr_i >> 24) & 0xff, (addr_i >> 16) & 0xff,
                                    (addr_i >> 8) & 0xff, addr_i & 0xff, port_i);

                                tr_info.m_Url = prov.GenUrlWithProxy(tr_info.m_Url);


                                // The port goes into the name only when the range spans more than
                                // one port; with a single port every name would carry the same
                                // value.
                                if (from_port != to_port)
                                {
                                    tr_info.m_ChName = string.Format("{0}.{1}.{2}.{3}:{4}",
                                        (addr_i >> 24) & 0xff, (addr_i >> 16) & 0xff, (addr_i >> 8) & 0xff, addr_i & 0xff, port_i);
                                }
                                else
                                {
                                    tr_info.m_ChName = string.Format("{0}.{1}.{2}.{3}",
                                        (addr_i >> 24) & 0xff, (addr_i >> 16) & 0xff, (addr_i >> 8) & 0xff, addr_i & 0xff);
                                }
                                result_list.Add(tr_info);
                            }
                        }
                    }
                }
                else
                    return false;// Problems when parsing address of addr ports
            }
            else
                return false;// Problems when parsing address

            if (steps >= maxCount)
            {
                steps = maxCount;
            }
            return true;
        }
    }
}

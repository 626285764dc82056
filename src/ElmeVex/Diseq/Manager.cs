/*
 * Keeps the root of a device tree whose ports are tuners, and the transponder lists that go with
 * each tuner type. LoadTree reads an index of the list files in each folder, rebuilds the tree
 * from DiseqTree.ini and then matches the tuners to the devices found now. LoadTranspondersList
 * parses one chosen list, either INI lines or an m3u play list, into CTransponderInfo entries.
 * SetDiseqPresset rebuilds the chain below a single satellite tuner. The other members turn list
 * ids, list indexes, satellite positions and scan points into one another and into names. The
 * cached index lists are filled only by LoadTree, so the lookups return empty results until it has
 * run.
 */
using System;
using System.Collections;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using ChFormat;
using chdb;
using PositionerLib;
using MinoBex;
using IniFiles;
using IPTV;

namespace ElmeVex.Diseq
{
    /// <summary>
    /// Kinds of tree node that GetID returns; SetDiseqPresset walks a chain and stops at the first
    /// node that reports LNB.
    /// </summary>
    internal enum EObjID
    {
        Base = 0,
        LNB,
        Switch,
        Positioner,
        Manager,
        Tuner,
    }

    /// <summary>
    /// FindObjectForChannel in CManager tries these modes in the order they are declared, from the
    /// strictest match to the loosest.
    /// </summary>
    internal enum EObjectFindMode
    {
        Full = 0,
        AnyDevice,
        OnlyPosition,
        FirstLnb
    }

    //-----------------------------------------------------------------------------
    /// <summary>
    /// View presset
    /// </summary>
    //-----------------------------------------------------------------------------
    internal enum EGraphPresset
    {
        /// <summary>
        /// LoadTree and SaveTree store these numbers as the integer "Mode" key in DiseqTree.ini, so
        /// changing a value changes what a saved file means.
        /// </summary>
        OnlyLnb = 0,
        Switch = 2,
        Positioner = 3,
        Custom = 255
    }

    /// <summary>
    /// Root of the tree: it has no parent, and its ports are the tuner objects held in m_Tuners.
    /// </summary>
    internal class CManager : CObject
    {
        /// <summary>
        /// Shared instance; FindObjectForScanPoint searches through this instance rather than
        /// through the object it is called on.
        /// </summary>
        public static CManager Manager = new CManager();
        /// <summary>
        /// Starts at 0, which is OnlyLnb, until LoadTree reads the saved mode.
        /// </summary>
        private EGraphPresset m_Presset = 0;
        /// <summary>
        /// Index of satellite list files (CTransponderListInfo); LoadTree refills it, and
        /// GetSatNames, GetIndexById and GetSatelliteName read it.
        /// </summary>
        private ArrayList m_SatInfoList = new ArrayList();
        private ArrayList m_CabInfoList = new ArrayList();
        private ArrayList m_TerInfoList2 = new ArrayList();
        private ArrayList m_IPTVInfoList = new ArrayList();
        /// <summary>
        /// Tuner ports. For a short time during LoadTree this list holds null placeholders; they
        /// are removed before LoadTree returns.
        /// </summary>
        private ArrayList m_Tuners = new ArrayList();

        /// <summary>
        /// One entry of a list index: the file id used to open the list again, and the caption
        /// shown to the user.
        /// </summary>
        class CTransponderListInfo
        {
            public string m_ID;         //!< file name without extension
            public string m_Caption;    //!< name in list box
        }

        /// <summary>
        /// A null parent marks this object as the top of the tree.
        /// </summary>
        public CManager()
            : base(null)
        {
        }

        public override int GetPortCount()
        {
            return m_Tuners.Count;
        }

        /// <summary>
        /// The ArrayList indexer only replaces a slot that already exists, and an idx at or beyond
        /// Count throws. Slots must therefore exist before a child can be set, which is why
        /// LoadTree adds placeholders first.
        /// </summary>
        public override void SetPort(int idx, CObject child)
        {
            m_Tuners[idx] = child;
        }

        public override CObject GetPort(int idx)
        {
            return (CObject)m_Tuners[idx];
        }

        public override EObjID GetID()
        {
            return EObjID.Manager;
        }

        /// <summary>
        /// Builds the application path plus "Transponders\" plus a subfolder for each type. dvb_s
        /// and any other type get no subfolder, so satellite lists sit directly in Transponders\.
        /// </summary>
        private string GetTranspondersPath(ETunerTypes type)
        {
            string type_path = "";

            switch (type)
            {
                case ETunerTypes.dvb_c: type_path = "CabFiles\\"; break;
                case ETunerTypes.dvb_t: type_path = "TerFiles\\"; break;
                case ETunerTypes.IPTV: type_path = "IPTV\\"; break;
            }

            return (COptionsClass.GetMyPath() + "Transponders\\" + type_path);
        }

        /// <summary>
        /// Rebuilds one index list from the files in the type's folder. A folder that does not
        /// exist leaves the list empty.
        /// </summary>
        private void LoadTranspondersListInfoLists(ETunerTypes type, ArrayList list)
        {
            list.Clear();

            //--- build path ---
            string full_path = GetTranspondersPath(type);
            DirectoryInfo folder = new DirectoryInfo(full_path);

            if (type == ETunerTypes.IPTV) //--- TRY TO LOAD IPTV PLAY LISTS
            {
                if (folder.Exists)
                {
                    // For a play list, the file name without its extension serves as both id and
                    // caption.
                    foreach (FileInfo fi in folder.GetFiles("*.m3u"))
                    {
                        CTransponderListInfo info = new CTransponderListInfo();
                        info.m_Caption = Path.GetFileNameWithoutExtension(fi.Name);
                        info.m_ID = Path.GetFileNameWithoutExtension(fi.Name);
                        list.Add(info);
                    }
                }
            }
            else // other transponder lists
            {
                // dvb_s and any unlisted type read the SATTYPE section.
                string sec_children = "SATTYPE";

                switch (type)
                {
                    case ETunerTypes.dvb_c: sec_children = "CABTYPE"; break;
                    case ETunerTypes.dvb_t: sec_children = "TERTYPE"; break;
                }

                if (folder.Exists)
                {
                    foreach (FileInfo fi in folder.GetFiles("*.ini"))
                    {
                        CIniFile cfg = new CIniFile(fi.FullName);
                        CTransponderListInfo info = new CTransponderListInfo();

                        // Terrestrial captions get key "1" as a prefix: key "1" = "A" and key "2"
                        // = "B" give "A - B". For other types the caption starts as null, and
                        // concatenating onto null gives just the key "2" text.
                        if (type == ETunerTypes.dvb_t)
                        {
                            info.m_Caption = cfg.ReadString(sec_children, "1", "") + " - ";
                        }

                        // A file without key "2" is listed as "noname".
                        info.m_Caption += cfg.ReadString(sec_children, "2", "noname");
                        info.m_ID = System.IO.Path.GetFileNameWithoutExtension(fi.Name);
                        list.Add(info);
                    }
                }
            }
        }

        private void LoadIPTVPlayList(ArrayList list, string id)
        {
            string[] lines = System.IO.File.ReadAllLines(GetTranspondersPath(ETunerTypes.IPTV) + id + ".m3u");
 
            if (list == null)
            {
                return;
            }

            string title = "";
            foreach (string str in lines)
            {
                try
                {
                    // Substring throws on a line shorter than the tag. The empty catch below then
                    // skips that line, so short lines and blank lines are ignored.
                    if (str.Substring(0, 8).ToUpper() == "#EXTINF:")
                    {
                        // The title is the text after the first comma, or else everything after
                        // the tag: "#EXTINF:-1,News" gives "News".
                        int idx = str.IndexOf(",");
                          if (idx > 0)
                              title = str.Substring(idx + 1, str.Length - idx - 1);
                          else
                              title = str.Substring(8, str.Length - 8);
                    }
                    
                    if (str.Substring(0, 7).ToLower() == "udp://@")
                    {
                        // test udp://@235.5.250.28:1234
                        string ss = str.Substring(7, str.Length - 7);
                        int idx = ss.IndexOf(':');

                        if (idx > 0)
                        {
                            CTransponderInfo info = new CTransponderInfo();
                            // With no title, the name falls back to the full address text, port
                            // included, because ss is shortened only later.
                            info.m_ChName = (title.Length > 0) ? title : ss;
                            info.m_Port = GlobalResources.SafeToInt(ss.Substring(idx + 1, ss.Length - idx - 1).Trim());
                            ss = ss.Substring(0, idx).Trim();
                       
                            info.m_MulticastGroup.IpFromString(ss);
                            list.Add(info);  
                        }
                        // The title is cleared even when no entry was added, so it never carries
                        // over to a later address.
                        title = "";
                    }
                } 
                catch
                { }
            }
        }

        /// <summary>
        /// Fills list from the file with the given id; the list is cleared first. IPTV ids open an
        /// m3u file; every other type opens an INI file with a "DVB" section.
        /// </summary>
        public void LoadTranspondersList(ETunerTypes type, ArrayList list, string id)
        {
            list.Clear();

            if (type == ETunerTypes.IPTV) //--- TRY TO LOAD IPTV PLAY LISTS
            {
                LoadIPTVPlayList(list, id); // LOAD FILES
                return;
            }

            CIniFile cfg = new CIniFile(GetTranspondersPath(type) + id + ".ini");

            // Key "0" holds the entry count, and the entries are read from keys 1 to count. A
            // missing count reads as 0 and gives an empty list.
            int csize = cfg.ReadInt("DVB", "0", 0);

            for (int i = 1; i <= csize; i++)
            {
                string sline = cfg.ReadString("DVB", i.ToString(), "");
                // Anything after ';' is a comment and is cut off. A line that is empty after
                // trimming adds no entry.
                int point = sline.IndexOf(';');

                if (point > -1)
                {
                    sline = sline.Substring(0, point);
                }

                sline = sline.Trim();

                if (sline.Length > 0)
                {
                    char[] delim = {','};
                    // Fields are comma separated and trimmed. Nothing here catches a line with too
                    // few fields, so its index error leaves this method.
                    string[] arr = sline.Split(delim);

                    for (int j = 0; j < arr.Length; j++)
                    {
                        arr[j] = arr[j].Trim();
                    }

                    CTransponderInfo info = new CTransponderInfo();

                    switch (type)
                    {
                        case ETunerTypes.dvb_t:
                            {
                                info.m_ChName = arr[0];
                                // Parsing with the en-US culture makes '.' the decimal point
                                // whatever the system culture is; the result is then truncated.
                                // Values below 10000 are scaled up: "474.5" gives 474, then
                                // 474000, while "474000" stays as it is.
                                info.m_Frequency = (int)(Convert.ToDouble(arr[1], CultureInfo.GetCultureInfo("en-US")));

                                if (info.m_Frequency < 10000)
                                {
                                    info.m_Frequency *= 1000;
                                }

                                // The fifth field is a code: "0" stores 6000000 in m_SymbolRate,
                                // "1" stores 7000000, and any other value stores 8000000.
                                switch (arr[4])
                                {
                                    case "0":
                                        info.m_SymbolRate = 6000000;
                                        break;
                                    case "1":
                                        info.m_SymbolRate = 7000000;
                                        break;
                                    default:
                                        info.m_SymbolRate = 8000000;
                                        break;
                                }
                                break;
                            }
                        case ETunerTypes.dvb_c:
                            {
                                // Cable fields are frequency, symbol rate and QAM. The frequency
                                // is not scaled, but a symbol rate below 1000000 is multiplied by
                                // 1000, so "6900" gives 6900000.
                                info.m_Frequency = (int)(Convert.ToDouble(arr[0], CultureInfo.GetCultureInfo("en-US")));
                                info.m_SymbolRate = GlobalResources.SafeToInt(arr[1]);

                                if (info.m_SymbolRate < 1000000)
                                {
                                    info.m_SymbolRate *= 1000;
                                }

                                info.m_Qam = GlobalResources.SafeToInt(arr[2]);

                                // The plain numbers 16, 32, 64, 128 and 256 are turned into
                                // EModulationType values. Any other number stays in m_Qam as
                                // written.
                                if (info.m_Qam == 16)
                                {
                                    info.m_Qam = (int)EModulationType._16Qam;
                                }

                                if (info.m_Qam == 32)
                                {
                                    info.m_Qam = (int)EModulationType._32Qam;
                                }

                                if (info.m_Qam == 64)
                                {
                                    info.m_Qam = (int)EModulationType._64Qam;
                                }

                                if (info.m_Qam == 128)
                                {
                                    info.m_Qam = (int)EModulationType._128Qam;
                                }

                                if (info.m_Qam == 256)
                                {
                                    info.m_Qam = (int)EModulationType._256Qam;
                                }
                            }
                            break;

                        case ETunerTypes.dvb_s:
                            {
                                // Satellite frequencies below 40000 are scaled by 1000, so "11778"
                                // gives 11778000.
                                info.m_Frequency = (int)Convert.ToDouble(arr[0], CultureInfo.GetCultureInfo("en-US"));

                                if (info.m_Frequency < 40000)
                                {
                                    info.m_Frequency *= 1000;
                                }

                                // Only a first letter of 'V' or 'R' marks vertical; any other
                                // letter means horizontal, and an empty field throws.
                                char pl = arr[1][0];
                                info.m_IsVertPol = (pl == 'V') || (pl == 'R');

                                info.m_SymbolRate = GlobalResources.SafeToInt(arr[2]);

                                if (info.m_SymbolRate < 1000000)
                                {
                                    info.m_SymbolRate *= 1000;
                                }

                                // The FEC field is optional and holds digits without a slash, such
                                // as "34" for 3/4. A code not listed leaves m_FEC at its default.
                                if (arr.Length > 3)
                                {
                                    switch (arr[3])
                                    {
                                        case "12":
                                            info.m_FEC = EFecValues.F_1_2;
                                            break;
                                        case "23":
                                            info.m_FEC = EFecValues.F_2_3;
                                            break;
                                        case "34":
                                            info.m_FEC = EFecValues.F_3_4;
                                            break;
                                        case "35":
                                            info.m_FEC = EFecValues.F_3_5;
                                            break;
                                        case "45":
                                            info.m_FEC = EFecValues.F_4_5;
                                            break;
                                        case "56":
                                            info.m_FEC = EFecValues.F_5_6;
                                            break;
                                        case "511":
                                            info.m_FEC = EFecValues.F_5_11;
                                            break;
                                        case "78":
                                            info.m_FEC = EFecValues.F_7_8;
                                            break;
                                        case "89":
                                            info.m_FEC = EFecValues.F_8_9;
                                            break;
                                    }

                                    // The S2 flag is the fifth field, and it is read only when the
                                    // FEC field is present.
                                    if (arr.Length > 4)
                                    {
                                        info.m_bDVB_S2 = ((arr[4] == "s2") || (arr[4] == "S2"));
                                    }
                                }
                                break;
                            }
                    }

                    // Each non-empty line adds one entry, even for a type that no case above
                    // handles.
                    list.Add(info);
                }
            }
        }

        /// <summary>
        /// The order of steps matters: the index lists are refreshed first, then the saved tree is
        /// loaded into placeholder slots, slots left empty are dropped, and last the tuners are
        /// matched against the devices present now.
        /// </summary>
        public void LoadTree()
        {
            m_Tuners.Clear();

            LoadTranspondersListInfoLists(ETunerTypes.dvb_s, m_SatInfoList);
            LoadTranspondersListInfoLists(ETunerTypes.dvb_c, m_CabInfoList);
            LoadTranspondersListInfoLists(ETunerTypes.dvb_t, m_TerInfoList2);
            LoadTranspondersListInfoLists(ETunerTypes.IPTV, m_IPTVInfoList);

            CIniFile cfg = new CIniFile(COptionsClass.GetMyPath() + "DiseqTree.ini");

            // When the file has no keys, this defaults to one tuner slot and mode 0.
            int cnt = cfg.ReadInt("Main", "TunerCount", 1);
            m_Presset = (EGraphPresset)cfg.ReadInt("Main", "Mode", 0);

            for (int i = 0; i < cnt; i++)
            {
                m_Tuners.Add(null);
            }

            base.Load(cfg, "Tuner");

            // i is stepped back after RemoveAt so that the element which moved into slot i is
            // checked too.
            for (int i = 0; i < m_Tuners.Count; i++)
            {
                if (m_Tuners[i] == null)
                {
                    m_Tuners.RemoveAt(i);
                    i--;
                }
            }

            UpdateTunersList();
        }

        /// <summary>
        /// Writes the current tuner count and mode; the tuners themselves are saved through
        /// base.Save under the "Tuner" prefix.
        /// </summary>
        public void SaveTree()
        {
            CIniFile cfg = new CIniFile(COptionsClass.GetMyPath() + "DiseqTree.ini");

            cfg.WriteInt("Main", "TunerCount", GetPortCount());
            cfg.WriteInt("Main", "Mode", (int)m_Presset);

            base.Save(cfg, "Tuner");
        }

        /// <summary>
        /// Keeps one CTuner for each detected device. Tuners whose device is gone are dropped,
        /// known tuners get the current device name, and new devices are added at the end. Every
        /// port is cast to CTuner, so a port holding any other object throws. The method always
        /// returns true.
        /// </summary>
        private bool UpdateTunersList()
        {
            ArrayList list = new ArrayList();
            CDeviceInfo.GetList(list, true);

            //
            // Deleting
            //
            for (int i = 0; i < m_Tuners.Count; i++)
            {
                bool ok = false;


                foreach (CDeviceInfo dev in list)
                {
                    if (dev.m_ID.Compare2(((CTuner)m_Tuners[i]).m_DeviceID) == 0)
                    {
                        ok = true;
                        break;
                    }
                }

                if (!ok)
                {
                    m_Tuners.RemoveAt(i);
                    i--;
                }
            }

            //
            // Adding
            //
            foreach (CDeviceInfo dev in list)
            {
                int idx = -1;

                // The idx test in the loop condition stops the search at the first tuner that
                // matches.
                for (int i = 0; (idx == -1) && (i < m_Tuners.Count); i++)
                {
                    if (dev.m_ID.Compare2(((CTuner)m_Tuners[i]).m_DeviceID) == 0)
                    {
                        idx = i;
                        ((CTuner)m_Tuners[i]).m_DeviceName = dev.m_Name;
                    }
                }

                if (idx == -1)
                {
                    CTuner tuner = new CTuner(this);
                    tuner.m_DeviceID = dev.m_ID;
                    tuner.m_DeviceName = dev.m_Name;
                    m_Tuners.Add(tuner);
                }
            }

            return true;
        }

        public EGraphPresset GetDiseqPresset()
        {
            return m_Presset;
        }

        /// <summary>
        /// Returns false, with nothing changed, when there is not exactly one tuner, unless the
        /// preset is Custom. It also returns false when the single tuner is not dvb_s. Custom sets
        /// no dist below, so with any number of tuners it only records the mode.
        /// </summary>
        public bool SetDiseqPresset(EGraphPresset presset)
        {
            if ((m_Tuners.Count != 1) && (presset != EGraphPresset.Custom))
            {
                return false;
            }

            if (m_Presset == presset)
            {
                return true;
            }

            // With zero tuners only Custom gets here, and only the mode is stored.
            if (m_Tuners.Count == 0)
            {
                m_Presset = presset;
                return true;
            }

            CTuner tuner = (CTuner)m_Tuners[0];

            if (tuner.m_DeviceID.m_Type != ETunerTypes.dvb_s)
            {
                return false;
            }

            CObject lnb = null;

            // Follows port 0 downward to find an existing LNB, so that its settings survive the
            // rebuild.
            for (CObject cur = tuner; cur != null; cur = cur.GetPort(0))
            {
                if (cur.GetID() == EObjID.LNB)
                {
                    lnb = cur;
                    break;
                }
            }

            m_Presset = presset;
            CObject dist = null;

            switch (presset)
            {
                // Switch and Positioner put a new device directly under the tuner, replacing
                // whatever was on port 0. OnlyLnb hangs the LNB straight on the tuner.
                case EGraphPresset.Switch: tuner.SetPort(0, dist = new CSwitch(tuner)); ((CSwitch)dist).SetSwitchType(EDiseqTypes.Switch); break;
                case EGraphPresset.Positioner: tuner.SetPort(0, dist = new CPositioner(tuner)); break;
                case EGraphPresset.OnlyLnb: dist = tuner; break;
            }

            if (dist != null)
            {
                if (lnb == null)
                {
                    dist.SetPort(0, new CLnb(dist));
                }
                else
                {
                    // The reused LNB is given its new parent before it is attached, so that its
                    // parent matches the node that holds it.
                    lnb.SetParent(dist);
                    dist.SetPort(0, lnb);
                }
            }

            return true;
        }

        /// <summary>
        /// Clears the collection so the tree is built fresh rather than added after old nodes.
        /// </summary>
        public override void CreateTreeNode(TreeNodeCollection nodes)
        {
            nodes.Clear();
            base.CreateTreeNode(nodes);
        }

        /// <summary>
        /// Returns the cached index for the type, or null for a type without one.
        /// </summary>
        private ArrayList GetListByType(ETunerTypes type)
        {
            ArrayList list = null;

            switch (type)
            {
                case ETunerTypes.dvb_c: list = m_CabInfoList; break;
                case ETunerTypes.dvb_s: list = m_SatInfoList; break;
                case ETunerTypes.dvb_t: list = m_TerInfoList2; break;
                case ETunerTypes.IPTV: list = m_IPTVInfoList; break;
            }
            return list;
        }

        public string[] GetSatNames(ETunerTypes type)
        {
            string[] names = null;

            if (type == ETunerTypes.dvb_s) // DVB_S
            {
                // Satellite entries show "id : caption", such as "0130 : name". Other types show
                // only the caption. An unknown type returns null.
                names = new string[m_SatInfoList.Count];

                for (int i = 0; i < m_SatInfoList.Count; i++)
                {
                    names[i] = ((CTransponderListInfo)m_SatInfoList[i]).m_ID + " : " + ((CTransponderListInfo)m_SatInfoList[i]).m_Caption;
                }
            }
            else
            {
                ArrayList list = GetListByType(type);

                if (list != null) // others
                {
                    names = new string[list.Count];

                    for (int i = 0; i < list.Count; i++)
                    {
                        names[i] = ((CTransponderListInfo)list[i]).m_Caption;
                    }
                }
            }

            return names;
        }

        public string GetIdByIndex(ETunerTypes type, int idx)
        {
            ArrayList list = GetListByType(type);

            if (list != null)
            {
                // idx is not checked; an index outside the list throws.
                return ((CTransponderListInfo)list[idx]).m_ID;
            }

            return "";
        }

        public int GetIndexById(ETunerTypes type, string id)
        {
            ArrayList list = GetListByType(type);

            // The match ignores case. A null id throws here.
            id = id.ToLower();

            if (list == null)
            {
                return -1;
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (((CTransponderListInfo)list[i]).m_ID.ToLower() == id)
                {
                    return i;
                }
            }

            return -1;
        }

        public string GetSatelliteName(int position)
        {
            string str = position.ToString();

            // Pads the position to four digits to match the satellite file ids: 130 gives "0130".
            // A position of more than four digits makes the Substring length negative, and it
            // throws.
            str = ("0000".Substring(0, 4 - str.Length)) + str;

            foreach (CTransponderListInfo tl in m_SatInfoList)
            {
                if (tl.m_ID == str)
                {
                    return tl.m_Caption;
                }
            }

            return "satellite name not founded";
        }

        /// <summary>
        /// Empty ports are skipped; the tree counts as complete when every tuner that is present
        /// reports complete.
        /// </summary>
        public override bool IsTreeComplited()
        {
            for (int i = 0; i < GetPortCount(); i++)
            {
                if ((GetPort(i) != null) && (!GetPort(i).IsTreeComplited()))
                {
                    return false;
                }
            }

            return true;
        }

        public override void CreateMenuItem(ToolStripItemCollection menus, EventHandler scan_event)
        {
            menus.Clear();

            base.CreateMenuItem(menus, scan_event);
        }

        public override CDiseqTreeItem GetDiseqTreeItem(CObject child)
        {
            return new CDiseqTreeItem();
        }

        /// <summary>
        /// The mode argument is ignored. The base search runs up to four times, from Full to
        /// FirstLnb, and the first hit is returned; the result is null when all four fail.
        /// </summary>
        public override CDiseqTreeItem FindObjectForChannel(CChannelID id, EObjectFindMode mode)
        {
            CDiseqTreeItem res = base.FindObjectForChannel(id, EObjectFindMode.Full);

            if (res != null)
            {
                return res;
            }

            res = base.FindObjectForChannel(id, EObjectFindMode.AnyDevice);

            if (res != null)
            {
                return res;
            }

            res = base.FindObjectForChannel(id, EObjectFindMode.OnlyPosition);

            if (res != null)
            {
                return res;
            }

            res = base.FindObjectForChannel(id, EObjectFindMode.FirstLnb);
            return res;
        }
        
        public string GetIdByScanPoint(CDynamicListFilterItem Point)
        {
            switch (Point.m_DeviceID.m_Type)
            {
                // For satellite points the list id is the position padded to four digits, as in
                // GetSatelliteName. Other types use the list chosen on the matching tuner, or ""
                // when no tuner matches.
                case ETunerTypes.dvb_s: return ("0000".Substring(0, 4 - Point.m_Position.ToString().Length)) + Point.m_Position.ToString();
            }

            for (int i = 0; i < m_Tuners.Count; i++)
            {
                CTuner tuner = (CTuner)m_Tuners[i];
                if (tuner.m_DeviceID.Compare2(Point.m_DeviceID) == 0)
                {
                    return tuner.m_CableTrList;
                }
            }

            return "";
        }

        /// <summary>
        /// Counts the satellite tuners and finds the tuner for the point; if several match, the
        /// last one wins.
        /// </summary>
        public string GetScanPointName(CDynamicListFilterItem Point)
        {
            CTuner tuner = null;
            int sat_cnt = 0;

            for (int i = 0; i < m_Tuners.Count; i++)
            {
                CTuner ctuner = (CTuner)m_Tuners[i];

                if (ctuner.m_DeviceID.m_Type == ETunerTypes.dvb_s)
                {
                    sat_cnt++;
                }

                if (ctuner.m_DeviceID.Compare2(Point.m_DeviceID) == 0)
                {
                    tuner = ctuner;
                }
            }

            string str = "";

            if (tuner != null)
            {
                if (tuner.m_DeviceID.m_Type == ETunerTypes.dvb_s)
                {
                    str = GetSatelliteName(Point.m_Position);

                    // The device name is added only when more than one satellite tuner exists, so
                    // that the same satellite on two tuners gets two names. An unknown device
                    // gives "".
                    if (sat_cnt > 1)
                    {
                        str += " - " + tuner.m_DeviceName;
                    }
                }
                else
                {
                    str = tuner.m_DeviceName;
                }
            }

            return str;
        }

        public CDiseqTreeItem FindObjectForScanPoint(CDynamicListFilterItem scan_point)
        {
            CChannelID id = new CChannelID();

            // Position and LNB are cast to ushort, so values outside 0 to 65535 wrap.
            id.m_SatPosition = (ushort)scan_point.m_Position;
            id.m_LNB = (ushort)scan_point.m_Lnb;
            id.m_DevID = scan_point.m_DeviceID;

            return Manager.FindObjectForChannel(id, EObjectFindMode.Full);
        }

        /// <summary>
        /// True only with exactly one tuner whose type is cable, terrestrial or IPTV.
        /// </summary>
        public bool IsOnlyOneTunerAndDvbTC()
        {
            if (m_Tuners.Count != 1)
            {
                return false;
            }

            return ((((CTuner)m_Tuners[0]).m_DeviceID.m_Type == ETunerTypes.dvb_c) ||
                    (((CTuner)m_Tuners[0]).m_DeviceID.m_Type == ETunerTypes.dvb_t) ||
                    (((CTuner)m_Tuners[0]).m_DeviceID.m_Type == ETunerTypes.IPTV));
        }
    }
}

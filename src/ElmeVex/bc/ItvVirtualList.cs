/*
 * Maps IPTV list IDs to virtual device IDs and captions, and decides which lists are offered and
 * how each is grouped by default. The Internet TV and user lists keep the tuner's device ID,
 * Internet Radio gets DllID 2, and any other list gets an ID packed from the first four characters
 * of its name. UpdateFromCustomList must run before GetVirtualScanPosition can find custom
 * captions. It also extends m_ListIDArray, whose order drives the sorting in GetNewListIDList.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using BaseTypes;
using ChFormat;
using ElmeVex.ChList;
using OnlineTV;

namespace ElmeVex.bc
{
  public class ItvVirtualList
  {
    public static string UserListID = "user";
    private static string InternetTVListID = "InternetTV";
    private static string InternetRadioListID = "InternetRadio";
    /// <summary>
    /// Order matters: ListIDSortProc sorts by position in this array, and custom lists are appended
    /// after these three.
    /// </summary>
    internal string[] m_ListIDArray = new string[] {InternetTVListID, InternetRadioListID, UserListID};
    private Hashtable m_DefaultGroupBy = new Hashtable();
    /// <summary>
    /// Holds a caption for each packed virtual ID and is filled only by UpdateFromCustomList.
    /// </summary>
    private SortedDictionary<UInt64, string> m_DevID2Caption = new SortedDictionary<UInt64, string>();

    public ItvVirtualList()
    {
    }

    public void UpdateFromCustomList(Hashtable IDandNames)
    {
      if (IDandNames == null)
        return;

      var lids = new List<string>();
      lids.AddRange(m_ListIDArray);

      foreach(string id in IDandNames.Keys)
      {
        var vid = MakeVirtualDeviceID(id.ToLower());

        // Add throws if two keys pack to the same ID, or if the same list arrives in a second
        // call.
        m_DevID2Caption.Add(vid, (string)IDandNames[id]);
        lids.Add(id);
      }

      m_ListIDArray = lids.ToArray();
    }

    public void UpdateGroupByTable(Hashtable groupByList)
    {
      if (groupByList == null)
        return;

      // The table is replaced, not merged, so lists missing from groupByList lose their earlier
      // default.
      m_DefaultGroupBy.Clear();
      foreach(string id in groupByList.Keys)
      {
        string s = ((string)groupByList[id]).ToLower();
        // Values are matched case-insensitively; an unrecognised value leaves that list without a
        // default, so GetDefaultGroupForList returns its fallback argument.
        switch(s)
        {
          case "no":       m_DefaultGroupBy.Add(id, EGroupType.eGroupNo); break;
          case "byregion": m_DefaultGroupBy.Add(id, EGroupType.eGroupByRegion); break;
          case "bygenre":  m_DefaultGroupBy.Add(id, EGroupType.eGroupByGenre); break;
          default: continue;
        }
      }
    }

    private UInt64 MakeVirtualDeviceID(string listID)
    {
      System.UInt32 b = listID[0];
      System.UInt32 g = listID[1];
      System.UInt32 r = listID[2];
      System.UInt32 a = listID[3];
    
      // Packs the first four characters as bytes with the fourth highest, so "abcd" gives
      // 0x64636261; listID needs at least four characters.
      System.UInt32 sa = unchecked((System.UInt32)
           (((System.UInt32)r << 16) 
          | ((System.UInt32)g << 8)  
          | ((System.UInt32)b << 0)
          | ((System.UInt32)a << 24)));

      UInt64 id = sa;

      return id;
    }

    public DeviceID GetVirtualDeviceID(string listID, DeviceID devID)
    {
      if (listID == ItvVirtualList.InternetTVListID || listID == ItvVirtualList.UserListID)
        return devID;

      DeviceID vid = devID; //ref to struct copy

      if (listID == InternetRadioListID)
      {
        vid.m_DllID = 2; //internet radio
        return vid;
      }


      // Custom lists get the same packed ID that UpdateFromCustomList stored, which lets
      // GetVirtualScanPosition find their caption.
      vid.m_DllID = MakeVirtualDeviceID(listID);
      return vid;
    }

    public string GetVirtualScanPosition(DeviceID devID)
    {
      string sr;
      if (devID.m_DllID == 2)
      { //Internet Radio
        sr = Loc.GetString("InternetRadio_ListCaption");
      }
      else 
        if (!m_DevID2Caption.TryGetValue(devID.m_DllID, out sr))
      { //InternetTV
        sr = Loc.GetString("InternetTV_ListCaption");
      }

      if (string.IsNullOrEmpty(sr))
        sr = "Internet TV/Radio";

      return sr;
    }

    private Int32 ListIDSortProc(string a, string b)
    {//to keep '[f]user' channels on the end
     //lower indexm - will be at begining

      int ai = Array.IndexOf(m_ListIDArray,a);
      int bi = Array.IndexOf(m_ListIDArray,b);

      // IDs not in the array get index -1 and sort ahead of every known list.
      return ai - bi;
    }
       
       
    public List<string> GetNewListIDList(List<COnlineTvChannel> onlineChannels)
    {
      SortedList listIdLogic = new SortedList();

      List<string> listIdPresent = new List<string>();
      foreach(COnlineTvChannel chan in onlineChannels)
      {
        string s = chan.m_ListID;
        // The SortedList de-duplicates raw IDs; the user list is then folded into Internet TV, so
        // the two yield a single entry.
        if (listIdLogic.IndexOfKey(s) < 0)
        {
          listIdLogic[s] = 1;

          if (s == UserListID)
            s = InternetTVListID;

          if (listIdPresent.IndexOf(s) < 0)
            listIdPresent.Add(s);
        }
      }

      listIdPresent.Sort(ListIDSortProc);

      // Lists whose name matches a channel-list file name are dropped; an entry whose parameters
      // or file name throw is skipped.
      foreach(var epgCh in ChannelList._m.m_TreeList)
      {
        try
        {
          //Remove maned list, if they present in channel list (debug version)
          string managedListName = System.IO.Path.GetFileNameWithoutExtension(epgCh.m_Parameters.m_FileName).ToLower();
          int j = listIdPresent.IndexOf(managedListName);
          if (j >= 0)
            listIdPresent.RemoveAt(j);
        }
        catch {}
      }

      return listIdPresent;
    }

    public EGroupType GetDefaultGroupForList(string listID, EGroupType def)
    {
      if (m_DefaultGroupBy.ContainsKey(listID))
        return (EGroupType)m_DefaultGroupBy[listID];
      else
        return def;
    }
  }
}

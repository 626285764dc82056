/*
 * Declares the data holders the player control works with: tuning and blind-scan parameters,
 * stream lists, sub-channel links, graph descriptions, media properties and channel text.
 * Sub-channel links form a tree through child and owner references, and SubChannelsUrlCollection
 * can fold a flat, level-tagged list into that tree and ask whether it holds more than one item.
 * Several sequential structs declare a single int but an explicit Size. This reserves a block of
 * that many bytes for unmanaged code to fill.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using BaseTypes;
using ProviderParams = BaseEngine.ProviderParams;

namespace MinoBex
{
  public enum ESubChannelUrlLinkType { Unknow = 0, M3uChannelList = 2, OtherList = 3, Stream = 4 };

  public enum ESetChildChannelMode { None = -1, Normal = 0, OnlyTestForChild = 1, Child = 2, BackgroundRecord = 3, AddBlankGraph = 5, Background2 = 6, ApplyDynamicUrlValue = 7 };

  //===============================================================
  public class DeliverySystemInfo
  {
    public UInt16 m_NID = 0;
    public UInt16 m_TID = 0;
    public int[] m_Freq = null;
    public int m_SymbolRate = 0;
    public EModulationValues m_Modulation;
    public bool m_IsVertialPolarization = false;
    public bool m_IsCircual = false;
    public bool m_IsDvbS2 = false;
    public EFecValues m_FEC;
    public ERollOffValues m_RollOff;
    public ETunerTypes m_TunerType;
    public int m_SatPosition = 0;
  }

  //===============================================================
  public class CBlindScannerStepParams
  {
    public ProviderParams m_DiseqTreeItem = null;
    public int m_Frequency = 0;
    public bool m_IsVerticalPolarisation = false;
    public int m_MinSymbolRate = 0;
    public int m_Step = 0;
    public int m_ResultFrequency = 0;
    public int m_ResultNextFrequency = 0;
    public int m_ResultSymbolRate = 0;
    public EModulationValues m_ResultModulation;
    public EFecValues m_ResultFEC;
    public ERollOffValues m_ResultRollOff;
    public EPilotValues m_ResultPilot;
  }

  //===============================================================
  public class CMisInfo
  {
    public bool m_bIsDVB = false;
    public List<byte> m_Streams = null;
  }

  //===============================================================
  public class SubChannelUrl
  {
    public UInt16 m_ID = 0;
    public string m_Caption = null;
    public string m_Url = null;
    public bool m_IsSupportedForPlayback = false;
    public bool m_IsRecordPossible = false;
    public bool m_IsDownloadPossible = false;
    public bool m_Is3D = false;
    public bool m_IsRadio = false;
    public int m_BitrateBPS = 0;
    public int m_VideoWidth = 0;
    public int m_VideoHeight = 0;
    public EBandwidthAlias m_BandwidthAlias;
    public string m_TransportFormat = null;
    public string m_RecordExt = null;
    /// <summary>
    /// Depth read by MakeTree; only comparisons with neighbouring nodes matter, not exact values.
    /// </summary>
    public int m_Level = 0;
    public ESubChannelUrlLinkType m_LinkType = ESubChannelUrlLinkType.Unknow;
    /// <summary>
    /// MakeTree fills m_Childs and m_Owner together; m_Childs stays null on nodes that had no
    /// deeper follower, which IsMoreThanOneItemPresent treats as a leaf.
    /// </summary>
    public List<SubChannelUrl> m_Childs = null;
    public SubChannelUrl m_Owner = null;
    public int m_GuiTag = 0;
    public AdditionLink m_AdditionLink = null;
  }

  //===============================================================
  public class SubChannelsUrlCollection
  {
    /// <summary>
    /// The constructor sets this to an empty list, and IsMoreThanOneItemPresent reads Count on it
    /// with no null check.
    /// </summary>
    public List<SubChannelUrl> m_SubChannels = null;
    //---------------------------
    public SubChannelUrl m_Current = null;
    public string m_M3uUrl = null;
    //---------------------------
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsMoreThanOneItemPresent()
    {
      // Several top-level entries give true at once and none gives false; a single entry is judged
      // by walking its chain of only-children. U1 marshals the result as one byte across interop.
      if (m_SubChannels.Count > 1)
        return true;
      if (m_SubChannels.Count == 0)
        return false; // особый случай, не определено

      return IsMoreThanOneItemPresent(m_SubChannels[0]);
    }
    //---------------------------
    [return: MarshalAs(UnmanagedType.U1)]
    private bool IsMoreThanOneItemPresent(SubChannelUrl c)
    {
      // Descends while each node has exactly one child. A null child list ends with false, an
      // empty one returns false, and the first node with two or more children returns true.
      // Example: root with one child that has three children gives true; root, child, grandchild
      // with no children gives false.
      for (; ; )
      {
        List<SubChannelUrl> childs = c.m_Childs;
        if (childs == null)
          break;
        if (childs.Count == 0)
          return false;
        if (c.m_Childs.Count > 1)
          return true;
        c = c.m_Childs[0];
      }
      return false;
    }
    //---------------------------
    static void MakeTree(List<SubChannelUrl> nodes)
    {
      // Nests a flat list, in listing order with m_Level depths, into a tree in place. Example:
      // levels [0,1,2,1,0] leave two top-level nodes; the first owns [1,1], and the first of those
      // owns [2].
      int i = 0;
      while (i < nodes.Count - 1)
      {
        int i_level = nodes[i].m_Level;

        // Depth is compared relatively, so a jump from level 0 to level 3 still makes the deeper
        // node a child.
        if (i_level < nodes[i + 1].m_Level) // следующий элемент имеет дочерний
        {
          nodes[i].m_Childs = new List<SubChannelUrl>();

          // Each removal slides the next candidate into index j, so j stays at i + 1. Moving stops
          // at the first node at or above node i's level.
          int j = i + 1; // пробуем перенести вхождения в дочерний
          if (i + 1 < nodes.Count)
            while (nodes[j].m_Level > i_level)
            {
              nodes[i].m_Childs.Add(nodes[j]);
              nodes[j].m_Owner = nodes[i];
              nodes.RemoveAt(j);
              // Stops when the moved node was the last, so nodes[j] is never read past the end.
              if (j >= nodes.Count)
                break;
            };
          // The moved children may span several levels, so the same pass nests them; i then
          // advances to the next sibling because the descendants have left nodes.
          MakeTree(nodes[i].m_Childs);
        }
        ++i;
      }
    }
    //---------------------------
    public SubChannelsUrlCollection()
    {
      this.m_Current = null;
      this.m_SubChannels = new List<SubChannelUrl>();
    }
  };//SubChannelsUrlCollection

  //======================================================
  public class CGraphDescription
  {
    public enum EType { Blank = 0, File = 1, FileTs = 2, Hardmode = 3, DsChannel = 4, BackgroundRecord = 5, Background2 = 6 };

    public CGraph m_ID;
    public string m_Caption = null;
    public EType m_Type = EType.Blank;
    public ChannelID m_ChannelID;
  }

  //======================================================
  public class CMediaProperties
  {
    public int m_Width = 0;
    public int m_Height = 0;
    public string m_FrameRate = null;
    public string m_Ratio = null;
    public int m_VideoBitrate = 0;
    public int m_AudioBitrare = 0;
    public string m_AudioFormat = null;
    public string m_VideoFormat = null;
    public string m_RenderMode = null;
    public int m_WidthAfterCut = 0;
    public int m_HeightAfterCut = 0;
    public bool m_bVideoPresent = false;
  }

  //======================================================
  [StructLayout(LayoutKind.Sequential, Size = 32)]
  struct SCIInputRequest
  {
    /// <summary>
    /// Only this first int is named; the other bytes of the 32-byte block are reachable only
    /// through raw memory, and the structs below follow the same pattern with their own sizes.
    /// </summary>
    int m_Data;
  }
  //---------------------------
  [StructLayout(LayoutKind.Sequential, Size = 27160)]
  struct SCIMenu
  {
    int m_Data;
  }
  //---------------------------
  [StructLayout(LayoutKind.Sequential, Size = 540)]
  struct SCISatus
  {
    int m_Data;
  }

  //=========================================================
  [StructLayout(LayoutKind.Sequential, Size = 44)]
  struct SEqualizerParameters
  {
    int m_Data;
  }

  //=========================================================
  [StructLayout(LayoutKind.Sequential, Size = 10020)]
  struct SLcdInfoSomeFields
  {
    int m_Data;
  }

  //=========================================================
  [StructLayout(LayoutKind.Sequential, Size = 1288)]
  struct TMediaProperties2
  {
    int m_Data;
  }
  //---------------------------
  public class ChannelTextInfo
  {
    public string m_Name = null;
    public string m_Genre = null;
    public string m_WebSite = null;
    public string m_Description = null;
    public int m_BitrateBPS = 0;
    public bool m_bAudioPresent = false;
    public bool m_bVideoPresent = false;
    public bool m_bFirstMarkOnChannel = false;
    public bool m_bTimeShiftOverNetModule = false;
    public long m_ContentSize = 0;
    public TimeSpan m_ContentDuration = TimeSpan.Zero;
    public bool m_bIsHtmlLink = false;
    public CGraph m_GraphID;
    public Channel m_Channel = null;
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsClip()
    {
      // Positive size or any nonzero duration marks a clip: size 0 with TimeSpan.Zero gives false,
      // while a negative duration still gives true.
      return ((m_ContentSize > 0) || (m_ContentDuration != TimeSpan.Zero));
    }

  }
}

/*
 * Shows live input-stream statistics in a dialog that a one-second timer refreshes. Each tick,
 * RefreshDialog fetches a fresh CInputTrafficInformation snapshot, feeds the per-PID counters to
 * an array speed calculator, and then redraws only the selected tab: the main totals, the filter
 * tree or the virtual PID list. Speeds come from small ring buffers that keep the last four
 * samples, so each rate is averaged over up to four ticks. A channel change arrives through
 * NotModalForm, which updates the visible tabs, the PID captions and the list item cache.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldaTraEngine;
using ElmeVex.bc;
using ElmeVex.Win;

namespace ElmeVex.CD
{
  public partial class InputTrafficInfoForm : Form
  {
    #region  Traffic speed calculator
    /// <summary>
    /// Turns a growing byte counter into bytes per second, using four timestamped samples in a ring
    /// indexed by m_Cursor modulo 4.
    /// </summary>
    class CTrafficSpeedCalculator
    {
      private int m_Cursor;
      private long[] m_Values = new long[4];
      private DateTime[] m_Times = new DateTime[4];

      public CTrafficSpeedCalculator()
      {
        Reset();
      }
      public void Reset()
      {
        m_Cursor = 0;
      }

      public long CalcSpeed(long traffic)
      {
        long SpeedValue = 0;

        DateTime now = DateTime.Now;

        // If the counter went down since the last sample, history is dropped and 0 is returned;
        // the new value then starts a fresh ring at slot 0.
        if (m_Cursor > 0)
        {
          if (m_Values[((m_Cursor - 1) % m_Values.Length)] > traffic)
          {
            m_Cursor = 0;
          }
          else
          {
            // Picks the oldest sample still held. Cursors 1 to 4 all give slot 0; cursor 6 gives
            // slot 2, the sample written four calls earlier, so once the ring is full the rate
            // spans four intervals.
            int dist_cursor = Math.Max(0, m_Cursor - m_Values.Length) % m_Values.Length;

            // A clock that has not moved forward leaves the speed at 0 and avoids dividing by zero
            // seconds.
            if (now > m_Times[dist_cursor])
              SpeedValue = (long)((traffic - m_Values[dist_cursor]) / (now - m_Times[dist_cursor]).TotalSeconds);
          }
        }

        m_Times[m_Cursor % m_Values.Length] = now;
        m_Values[m_Cursor % m_Values.Length] = traffic;

        m_Cursor++;

        return SpeedValue;
      }
    }
    #endregion

    #region NotModalForm
    /// <summary>
    /// Lets the dialog be driven from outside; channel changes are passed on to the form that
    /// CreateForm built.
    /// </summary>
    public class NotModalForm : NotModalFormBase
    {

      protected override Form CreateForm()
      {
        return new InputTrafficInfoForm();
      }
      public override void OnChangeChannel(CChannel ch)
      {
        ((InputTrafficInfoForm)m_Form).AfterChangeChannel(ch);
      }
    }
    #endregion

    private CInputTrafficInformation m_CurrentState;

    private CTrafficSpeedCalculator m_ChannelSpeed = new CTrafficSpeedCalculator();
    private CTrafficSpeedCalculator m_AudioSpeed = new CTrafficSpeedCalculator();
    private CTrafficSpeedCalculator m_VideoSpeed = new CTrafficSpeedCalculator();
    private CTrafficSpeedCalculator m_TransponderSpeed = new CTrafficSpeedCalculator();

    /// <summary>
    /// Starts at -1 so the first filter refresh rebuilds the tree for any non-negative filter
    /// count.
    /// </summary>
    private int m_LastMaxFilterCount = -1;

    /// <summary>
    /// Same four-sample ring as CTrafficSpeedCalculator, but for all 8192 PID counters at once,
    /// with the rates kept in m_ResultValues for the list view to read.
    /// </summary>
    class CTrafficArraySpeedCalculator
    {
      private int m_Cursor;
      private long[,] m_Values = new long[4, 8192];
      private DateTime[] m_Times = new DateTime[4];

      internal long[] m_ResultValues = new long[8192];

      public CTrafficArraySpeedCalculator()
      {
        Reset();
      }
      public void Reset()
      {
        m_Cursor = 0;
        for (int i = 0; i < 8192; i++)
          m_ResultValues[i] = 0;
      }

      public void CalcSpeed(long[] traffic)
      {
        DateTime now = DateTime.Now;

        if (m_Cursor > 0)
        {
          // Only PID 0's counter is checked for a reset, and the whole ring restarts when it
          // drops.
          if (m_Values[((m_Cursor - 1) % 4), 0] > traffic[0])
          {
            m_Cursor = 0;
          }
          else
          {
            int dist_cursor = Math.Max(0, m_Cursor - 4) % 4;

            double seconds = (now - m_Times[dist_cursor]).TotalSeconds;
            // Intervals of 0.1 s or less leave the previous rates in m_ResultValues untouched.
            if (seconds > 0.1)
              for (int i = 0; i < 8192; i++)
                m_ResultValues[i] = (long)((traffic[i] - m_Values[dist_cursor, i]) / seconds);
          }
        }

        int line = m_Cursor % 4;
        m_Times[line] = now;

        for (int i = 0; i < 8192; i++)
        {
          m_Values[line, i] = traffic[i];
        }

        m_Cursor++;
      }
    }
    private CTrafficArraySpeedCalculator m_PidsTrafficSpeedCalculator = new CTrafficArraySpeedCalculator();

    private Dictionary<int, string> m_PidsInfoHash = new Dictionary<int, string>();

    private int m_UsedPidsMapCount;
    /// <summary>
    /// Maps a row of the virtual list to the PID it shows; only the first m_UsedPidsMapCount
    /// entries are valid.
    /// </summary>
    private int[] m_UsedPidsMap = new int[8192];
    /// <summary>
    /// Indexed by PID, not by row. It is filled with 8192 nulls on first use and cleared on a
    /// channel change, so items are built again.
    /// </summary>
    private List<ListViewItem> m_PidslistView1Cache = new List<ListViewItem>(8192);

    public InputTrafficInfoForm()
    {
      InitializeComponent();

      DialogPositionStore.Registration(this);
    }

    private void InputTrafficInfoForm_Shown(object sender, EventArgs e)
    {
      CChannel current_ch = Engine.GetCurrentChannel();

      UpdatePidInfoTable(current_ch);
      SetFormStyle(current_ch);

      // Fills the dialog at once instead of waiting a full timer interval for the first tick.
      RefreshDialog();

      timer1.Enabled = true;
    }

    private void SetFormStyle(CChannel ch)
    {
      bool is_display_only_PIDs =
        ch == null || ch.m_ID.m_DevID.m_Type == ETunerTypes.eSWUPDATE ||
        ch.m_ID.m_DevID.m_Type == ETunerTypes.eDRM || ch.m_ID.m_DevID.m_Type == ETunerTypes.eARROWHEAD;

      // Only the traffic tab remains when the other two have been removed, so a count of 1 means
      // the reduced layout.
      bool is_only_PIDs_form = tabControl1.TabPages.Count == 1;

      // Returning when the layout already matches keeps the tabs from being added twice.
      if (is_display_only_PIDs == is_only_PIDs_form)
        return;

      TotalgroupBox1.Visible = !is_display_only_PIDs;

      if (is_display_only_PIDs)
      {
        tabControl1.TabPages.Remove(FilterManagerTabPage2);
        tabControl1.TabPages.Remove(PidsTabPage1);
      }
      else
      {
        // The traffic tab stays at index 0, so appending restores the order 0, 1, 2 that
        // RefreshDialog switches on.
        tabControl1.TabPages.Add(FilterManagerTabPage2);
        tabControl1.TabPages.Add(PidsTabPage1);
      }
    }

    private void RefreshMainPage()
    {
      // These calculators only sample while the main tab is selected, so after switching back the
      // first rate is averaged over the time spent away.
      ChannelSpeedTextBox1.Text = TrafficToStr(m_ChannelSpeed.CalcSpeed(m_CurrentState.m_ChannelTraffic));
      VideoSpeedtextBox2.Text = TrafficToStr(m_VideoSpeed.CalcSpeed(m_CurrentState.m_VideoTraffic));
      AudioSpeedTextBox3.Text = TrafficToStr(m_AudioSpeed.CalcSpeed(m_CurrentState.m_AudioTraffic));
      ChannelTrafficTextBox5.Text = TrafficToStr(m_CurrentState.m_ChannelTraffic);

      if (m_CurrentState.m_DroppedChannelTraffic > 0)
      {
        string dropped_str = TrafficToStr(m_CurrentState.m_DroppedChannelTraffic);
        // The ratio is in hundredths of a percent: 25 dropped out of 1000 gives 250, shown as
        // "2.50%".
        long permille = m_CurrentState.m_DroppedChannelTraffic * 10000 / m_CurrentState.m_ChannelTraffic;
        ChannelLostTextBox4.Text = string.Format("{0} ({1}.{2}%)", dropped_str, (int)(permille / 100), (int)(permille % 100));
      }
      else
      {
        ChannelLostTextBox4.Text = TrafficToStr(m_CurrentState.m_DroppedChannelTraffic);
      }
      TransponderTrafficTextBox1.Text = TrafficToStr(m_CurrentState.m_TotalTraffic);
      TranspondereSpeedTextBox2.Text = TrafficToStr(m_TransponderSpeed.CalcSpeed(m_CurrentState.m_TotalTraffic));
    }

    private string TrafficToStr(long sz)
    {
      return GlobalResources.MyInt64SizeToString(sz);
    }

    private string FilterTypeAsString(CInputTrafficInformation.Socket.EType ft)
    {
      switch (ft)
      {
        case CInputTrafficInformation.Socket.EType.eByPass184:
          return "184";
        case CInputTrafficInformation.Socket.EType.eByPass920:
          return "920";
        case CInputTrafficInformation.Socket.EType.ePes:
          return "PES";
        case CInputTrafficInformation.Socket.EType.ePsi:
          return "PSI";
        case CInputTrafficInformation.Socket.EType.eRawTs:
          return "TS";
        case CInputTrafficInformation.Socket.EType.eSection:
          return "TS";
        default:
          return "";
      }
    }

    /// <summary>
    /// Updates one tree node from a socket; a number of -1 means the raw TS node, which is always
    /// the last node. The tree must already hold a node for each socket index.
    /// </summary>
    private void UpdateSocket(CInputTrafficInformation.Socket newSocket, int number)
    {
      TreeNode socketNode = FilterManagerTreeView1.Nodes[number >= 0 ? number : FilterManagerTreeView1.Nodes.Count - 1];

      if (number >= 0)
      {
        if (newSocket.m_Pid < 0)
          socketNode.Text = string.Format("#{0}", number);
        else
          socketNode.Text = string.Format("#{0} pid {1}: {2}", number, (newSocket.m_Pid & 0x1FFF), TrafficToStr(newSocket.m_TraficCount));
      }
      else
        socketNode.Text = string.Format("Raw TS: {0}", TrafficToStr(newSocket.m_TraficCount));

      int img = 0;

      if (newSocket.m_Type != CInputTrafficInformation.Socket.EType.eOff)
      {
        // Masking to 13 bits keeps the index within the 8192 entries of m_Pids_Crypted. The images
        // used are 0 for off, 1 for clear and 2 for encrypted.
        int PID = newSocket.m_Pid & 0x1FFF;
        if (PID < 0)
          PID = 0;
        img = CInputTrafficInformation.m_Pids_Crypted[PID] ? 2 : 1;
      }
      socketNode.ImageIndex = socketNode.SelectedImageIndex = img;

      // Reconciles child nodes by stream m_UniqID kept in Tag: matching nodes stay, unknown
      // streams get a new node with image 3, and nodes with no matching stream are removed.
      var NodesToRemove = new List<TreeNode>();
      foreach (TreeNode n in socketNode.Nodes)
        NodesToRemove.Add(n);

      int InSee = -1;
      for (int i = 0; i < newSocket.m_Streams.Count; i++)
      {
        InSee = -1;
        for (int j = 0; j < NodesToRemove.Count; j++)
          if ((int)NodesToRemove[j].Tag == newSocket.m_Streams[i].m_UniqID)
          {
            InSee = j;
            break;
          }

        if (InSee >= 0)
          NodesToRemove.RemoveAt(InSee);
        else
        {
          TreeNode tn = new TreeNode();
          CInputTrafficInformation.Socket.Stream s = newSocket.m_Streams[i];
          tn.Text = string.Format("[{0}] {1}", FilterTypeAsString(s.m_Type), newSocket.m_Streams[i].m_Caption);
          tn.SelectedImageIndex = tn.ImageIndex = 3;
          tn.Tag = newSocket.m_Streams[i].m_UniqID;

          socketNode.Nodes.Add(tn);
        }

      }

      for (int i = 0; i < NodesToRemove.Count; i++)
        socketNode.Nodes.Remove(NodesToRemove[i]);
    }

    private void RefreshFilterManagerPage()
    {
      FilterManagerTreeView1.SuspendLayout();

      // The tree is rebuilt only when the filter count changes: one empty node per filter plus a
      // final node for raw TS, whose text UpdateSocket replaces at once.
      if (m_LastMaxFilterCount != m_CurrentState.m_MaxFilterCount)
      {
        m_LastMaxFilterCount = m_CurrentState.m_MaxFilterCount;
        FilterManagerTreeView1.Nodes.Clear();

        for (int i = 0; i < m_LastMaxFilterCount; i++)
        {
          TreeNode n = new TreeNode("");
          n.SelectedImageIndex = n.ImageIndex = 0;
          FilterManagerTreeView1.Nodes.Add(n);
        }

        TreeNode n1 = new TreeNode("Row TS");
        n1.SelectedImageIndex = n1.ImageIndex = 0;
        FilterManagerTreeView1.Nodes.Add(n1);
      }

      for (int i = 0; i < m_CurrentState.m_Sockets.Count; i++)
      {
        UpdateSocket(m_CurrentState.m_Sockets[i], i);
      }

      UpdateSocket(m_CurrentState.m_RawTs, -1);

      FilterManagerTreeView1.ExpandAll();
      FilterManagerTreeView1.ResumeLayout();
    }

    private void AddPid2PidInfo(int pid, string text)
    {
      // PIDs 0x10 and below, including zero and negatives, are never added here; the fixed table
      // entries cover them.
      if (pid <= 0x10) // System pid
        return;

      // The first caption for a PID wins, so the call order sets priority. A PCR PID equal to the
      // video PID stays "Video".
      if (m_PidsInfoHash.ContainsKey(pid))
        return;

      m_PidsInfoHash.Add(pid, text);
    }

    private void UpdatePidInfoTable(CChannel ch)
    {
      m_PidsInfoHash.Clear();

      // Fixed PID captions are added first, so channel PIDs 0x11 to 0x14 cannot replace them.
      m_PidsInfoHash.Add(0x0000, "PAT");
      m_PidsInfoHash.Add(0x0001, "CAT");
      m_PidsInfoHash.Add(0x0002, "TSDT");
      m_PidsInfoHash.Add(0x0010, "SDT");
      m_PidsInfoHash.Add(0x0011, "BAT/ST");
      m_PidsInfoHash.Add(0x0012, "EIT");
      m_PidsInfoHash.Add(0x0013, "RST");
      m_PidsInfoHash.Add(0x0014, "TDT/TOD");

      if (ch != null)
      {
        AddPid2PidInfo(ch.m_VideoPID, "Video");
        AddPid2PidInfo(ch.m_TeletextPID, "Teletext");
        AddPid2PidInfo(ch.m_PMT_PID, "PMT");

        if (ch.m_LngStreams != null)
          foreach (CChannelLngStream ls in ch.m_LngStreams)
          {
            switch (ls.m_StreamType)
            {
              case EStreamTypes.eAudioStream:
                AddPid2PidInfo(ls.m_Pid, "Audio. " + ls.m_LanguageID.GetLanguageID());
                break;

              case EStreamTypes.eSubtitleStream:
                AddPid2PidInfo(ls.m_Pid, "Subtitles. " + ls.m_LanguageID.GetLanguageID());
                break;

              case EStreamTypes.eECM:
                AddPid2PidInfo(ls.m_Pid, "ecm");
                break;
            }

          }
        AddPid2PidInfo(ch.m_PCR_PID, "PCR");
      }
    }

    private void RefreshUsedPidsMap()
    {
      m_UsedPidsMapCount = 0;

      // Builds the row map in ascending PID order, listing only PIDs whose counter is above zero.
      for (int i = 0; i < 8192; i++)
      {
        if (CInputTrafficInformation.m_Pids_TrafficCounter[i] > 0)
          m_UsedPidsMap[m_UsedPidsMapCount++] = i;
      }
    }

    private void PidslistView1_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
    {
      if (m_PidslistView1Cache.Count == 0)
      {
        for (int i = 0; i < 8192; i++)
          m_PidslistView1Cache.Add(null);
      }

      int index = e.ItemIndex;
      // The row index is turned into a PID, which then serves as the cache index and the caption
      // key.
      index = m_UsedPidsMap[index];

      ListViewItem item = m_PidslistView1Cache[index];

      if (item == null)
      {
        item = new ListViewItem(string.Format("#{0}", index));
        m_PidslistView1Cache[index] = item;

        item.SubItems.Add("");
        item.SubItems.Add("");
        item.SubItems.Add("");
        item.SubItems.Add("");
      }

      //  now refresh value
      if (m_CurrentState != null && CInputTrafficInformation.m_Pids_TrafficCounter[index] > 0)
      {
        item.ImageIndex = CInputTrafficInformation.m_Pids_Crypted[index] ? 2 : 1;

        item.SubItems[1].Text = TrafficToStr(CInputTrafficInformation.m_Pids_TrafficCounter[index]);
        item.SubItems[2].Text = TrafficToStr(m_PidsTrafficSpeedCalculator.m_ResultValues[index]);
      }
      else
      {
        item.ImageIndex = -1;
        item.SubItems[1].Text = "";
        item.SubItems[2].Text = "";
      }
      // The info column is set on every retrieval, so captions follow UpdatePidInfoTable without
      // rebuilding cached items.
      item.SubItems[3].Text = m_PidsInfoHash.ContainsKey(index) ? m_PidsInfoHash[index] : "";

      e.Item = item;
    }

    private void RefreshPidsPage()
    {
      RefreshUsedPidsMap();

      PidslistView1.VirtualListSize = m_UsedPidsMapCount;

      if (m_UsedPidsMapCount > 0)
      {
        // Redraws up to 201 rows from the top visible one, so values refresh without invalidating
        // the whole list.
        int last_index = Math.Min(PidslistView1.TopItem.Index + 200, m_UsedPidsMapCount - 1);

        if (last_index > 0)
          PidslistView1.RedrawItems(PidslistView1.TopItem.Index, last_index, false);
      }
    }

    private void RefreshDialog()
    {
      m_CurrentState = CInputTrafficInformation.Get();
      // With no snapshot nothing is updated, not even the PID speeds.
      if (m_CurrentState == null)
        return;

      // PID speeds are sampled on every tick, whatever tab is shown, unlike the main page
      // calculators.
      m_PidsTrafficSpeedCalculator.CalcSpeed(CInputTrafficInformation.m_Pids_TrafficCounter);

      switch (tabControl1.SelectedIndex)
      {
        case 0:
          RefreshMainPage();
          break;
        case 1:
          RefreshFilterManagerPage();
          break;
        case 2:
          RefreshPidsPage();
          break;
      }
    }

    private void AfterChangeChannel(CChannel ch)
    {
      SetFormStyle(ch);

      // Dropping the cache means the next retrieval refills it with nulls and builds the items
      // anew.
      m_PidslistView1Cache.Clear();
      UpdatePidInfoTable(ch);
    }

    private void timer1_Tick(object sender, EventArgs e)
    {
      RefreshDialog();
    }


    private void OKbutton1_Click(object sender, EventArgs e)
    {
      Close();
    }
  }
}

/*
 * Forwards initialisation, shutdown, channel changes and incoming EPG events to the shared
 * EpgStorage instance through a static singleton. A dialog can register a callback and channel;
 * the EPG stream is started for it when the cache option is off, and any locally held events for
 * that channel are returned.
 */
namespace ElmeVex
{
using System.Windows.Forms;
using System.Collections;

public class CEpgCacheClass
{
  System.Windows.Forms.Form m_MainForm;
  MeldaTraEngine.EPGStreamManager.COnEpgRecordUpdate m_EpgDialogEvent;
  MeldaTraEngine.CChannelID m_EpgDialogChannelID;

  class EpgCacheChannel
  {
    public MeldaTraEngine.CChannelID m_ChannelID;
    public ArrayList m_Events = new ArrayList();

    /// <summary>
    /// Events are matched by time alone: a match is overwritten in place and false is returned,
    /// otherwise the event is appended and true is returned.
    /// </summary>
    public bool AddNewEvent(MeldaTraEngine.CEPGEvent2 new_ev)
    {
      foreach (MeldaTraEngine.CEPGEvent2 ev in m_Events)
        if(ev.m_Time == new_ev.m_Time)
        {
          ev.AssignEvent(new_ev);
          
          return false;
        }

      m_Events.Add(new_ev);
      return true;
    }
  }
  private EpgCacheChannel FindChannel(MeldaTraEngine.CChannelID channel_id)
  {
    foreach (EpgCacheChannel ch in m_Channels)
      if(ch.m_ChannelID.CompareID(channel_id) == 0)
        return ch;

    return null;
  }

  void AddNewEvent(MeldaTraEngine.CChannelID channel_id, MeldaTraEngine.CEPGEvent2 ev)
  {
    EpgStorage._m.AddNewEvent(channel_id, ev);
  }

  public bool Init(Form main_wnd)
  {
    m_MainForm = main_wnd;
    EpgStorage._m.Init(main_wnd);
    
    return true;
  }

  public void Done()
  {
    EpgStorage._m.Done();
  }

  ArrayList m_Channels = new ArrayList();
  public static CEpgCacheClass _m = new CEpgCacheClass();
  
  public ArrayList EnableEpgDialog(MeldaTraEngine.EPGStreamManager.COnEpgRecordUpdate ev, MeldaTraEngine.CChannelID channel_id)
  {
    m_EpgDialogChannelID = channel_id;
    m_EpgDialogEvent = ev;

    // The stream starts here only when the cache option is off, routing records through
    // AddNewEvent into EpgStorage.
    if(!CMyOptions._m.m_bEnableEpgCache)
      MeldaTraEngine.EPGStreamManager.Enable((Control)m_MainForm, new MeldaTraEngine.EPGStreamManager.COnEpgRecordUpdate(this.AddNewEvent));
    
    EpgCacheChannel ch_ev = FindChannel(channel_id);
    if (ch_ev != null)
      return ch_ev.m_Events;
    
    return null;
  }

  /// <summary>
  /// Mirrors the enable path: the stream stops only when the cache option is off, then the dialog
  /// callback is cleared.
  /// </summary>
  public void EnableEpgDialog()
  {
    if(!CMyOptions._m.m_bEnableEpgCache)
      MeldaTraEngine.EPGStreamManager.Disable();

    m_EpgDialogEvent = null;
  }

    public void OnChangeChannel(MeldaTraEngine.CChannel channel)
    {
        EpgStorage._m.OnChangeChannel(channel);
    }
}
}

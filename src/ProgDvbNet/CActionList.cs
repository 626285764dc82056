/*
 * Holds the single shared list of user actions and routes keyboard, mouse, remote-control,
 * command-line and scheduler input to the first action whose binding matches. As a Windows Forms
 * message filter, it intercepts key-down and wheel messages and passes them through the sleep
 * timer and a preview hook, then to SendKey or SendMouseEvent. Remote commands and named actions
 * go through SendRemoteControlKey, and command lines go through ExecCmdLine. While an OSD dialog
 * is open, a matching action's OSD key is offered to the dialog first. Input is dispatched only
 * after Enable is called, and the remaining methods apply video settings to a graph and store them
 * on the channel.
 */
using System;
using System.Collections.Generic;
using ElmeVex.bc;
using System.Windows.Forms;
using DaldeRix.Common;
using ChList;
using BaseTypes;
using BaseEngine;
using BaseEngineCP;
using EngineWrapper;
using UI = ElmeVex;
using System.Collections;
using PritaRio;
using CommonWin32;
using CPC.Loc;

namespace ProgDvbNet .Actions
  {
  /// <summary>
  /// Коллекция действий по горячим клавишам. Список и др...
  /// </summary>
  public class CActionList: IMessageFilter
    {
    /// <summary>
    /// Created when the type is first used. The constructor is private, so this is the only
    /// instance, and the action list is built at that point.
    /// </summary>
    static public CActionList _m = new CActionList();
    public SleepTimerManager m_SleepTimer = new SleepTimerManager();
    /// <summary>
    /// Order matters because every lookup scans from the start and uses the first match. When two
    /// actions share a key, remote name or alias, the earlier one wins.
    /// </summary>
    public System.Collections.ArrayList m_Actions = new System.Collections.ArrayList();
    /// <summary>
    /// Stays false until Enable is called. While it is false, keys, remote commands, command lines
    /// and mouse input are not dispatched to actions.
    /// </summary>
    private bool m_bEnabled = false;


    //------------------------------
    private event AsyncExecuteMethodHandler OnAsyncExecuteMethod = null;
    //------------------------------
    public Form m_DialogFormForCloseFromRC = null; //При зарегистрированном диалоге команда пульта закрывает этот диалог
                                                   //------------------------------
    private CActionList()
      {
      CreateList();
      // Wires the asynchronous path used by ExecActionByName to SendRemoteControlKey, so named
      // actions are matched on their save names.
      OnAsyncExecuteMethod += new AsyncExecuteMethodHandler( this.SendRemoteControlKey);
      }
    private string GetShortFileName()
      {
      return "Controls.ini";
      }
    public void Enable()
      {
      m_bEnabled = true;
      }
    public void Save()
      {
      // The ini object is shared by all actions through a static field. It is created on the first
      // Load or Save and reused afterwards.
      if( CAction.m_IniFile == null)
        CAction.m_IniFile = new DaldeRix.Tools.NetIniFile( PEMain.st.InitParameters.ApplicationDataPath.OpenFileInfo( GetShortFileName()));

      foreach ( CAction a in m_Actions)
        {
        a.Save();
        }
      //---------------
      m_SleepTimer.Save();
      //---------------
      CAction.m_IniFile.Save();
      }
    public void Load()
      {
      if( CAction.m_IniFile == null)
        CAction.m_IniFile = new DaldeRix.Tools.NetIniFile( PEMain.st.InitParameters.ApplicationDataPath.OpenFileInfo( GetShortFileName()));

      foreach ( CAction a in m_Actions)
        {
        a.Load();
        }
      //---------------
      m_SleepTimer.Load();
      }
    public void CreateList()
      {
      // Clearing first lets the list be rebuilt without duplicates. Afterwards it holds 73
      // actions, and the last ten are the digit keys 0 to 9.
      m_Actions.Clear();

      m_Actions.Add( new CChAction());
      m_Actions.Add( new CChNewAction());
      m_Actions.Add( new CChBackgroundAction2());
      m_Actions.Add( new CChBackgroundRecordAction());
      m_Actions.Add( new CSetChannelListAction());
      m_Actions.Add( new CMuteAction());
      m_Actions.Add( new CRecordAction());
      m_Actions.Add( new CStartRecordAction());
      m_Actions.Add( new CStopRecordAction());
      m_Actions.Add( new CCancelRecordAction());
      m_Actions.Add( new СSubtitleAction());
      m_Actions.Add( new СSubtitleOnOffAction());
      m_Actions.Add( new СChangeAudioStreamAction());
      m_Actions.Add( new СPIPAction());
      m_Actions.Add( new СTogglePIPAction());
      m_Actions.Add( new CStandByAction());
      m_Actions.Add( new CHibernateAction());
      m_Actions.Add( new CPowerOffAction());
      m_Actions.Add( new CExitAction());
      m_Actions.Add( new CSnapshotAction());
      m_Actions.Add( new CVolumeUpAction());
      m_Actions.Add( new CVolumeDownAction());
      m_Actions.Add( new CZoomAction());
      m_Actions.Add( new CZoomInAction());
      m_Actions.Add( new CZoomOutAction());
      m_Actions.Add( new CRatioAction());
      m_Actions.Add( new CLetterBoxAction());
      m_Actions.Add( new C3DAction());
      m_Actions.Add( new C3DSwapLRAction());
      m_Actions.Add( new CParallaxPlusAction());
      m_Actions.Add( new CParallaxMinusAction());
      m_Actions.Add( new CHistoryBackAction());
      m_Actions.Add( new CHistoryForwardAction());
      m_Actions.Add( new CHistoryLastChannelAction());
      m_Actions.Add( new CToggleFavoriteAttrAction());
      m_Actions.Add( new CmfFullScreenAction());
      m_Actions.Add( new CmfTvWindowAction());
      m_Actions.Add( new CmfNormalAction());
      m_Actions.Add( new CmfTvWindowFullScreenNormalAction());
      m_Actions.Add( new CnavPlayAction());
      m_Actions.Add( new CnavPauseAction());
      m_Actions.Add( new CnavStopAction());
      m_Actions.Add( new CnavFirstAction());
      m_Actions.Add( new CnavPrevAction());
      m_Actions.Add( new CnavNextAction());
      m_Actions.Add( new CnavLastAction());
      m_Actions.Add( new CChannelInfoOsdMenu());
      m_Actions.Add( new CTeletextOsdMenu());
      m_Actions.Add( new CEPGOsdMenu());
      m_Actions.Add( new CEPGGuiMenu());
      m_Actions.Add( new CChannelListOsdMenu());
      m_Actions.Add( new CChannelListGuiMenu());
      m_Actions.Add( new CMainOsdMenu());
      m_Actions.Add( new CkeyUp());
      m_Actions.Add( new CkeyDown());
      m_Actions.Add( new CkeyLeft());
      m_Actions.Add( new CkeyRight());
      m_Actions.Add( new CkeyOK());
      m_Actions.Add( new CkeyOsdCancel());
      m_Actions.Add( new CChMinus());
      m_Actions.Add( new CChPlus());
      m_Actions.Add( new CUp10x());
      m_Actions.Add( new CDown10x());
      for( int j = 0; j < 10; j++)
        {
        m_Actions.Add( new CkeyNum( j));
        }
      }

    public string Sch_GetActionByCommand( BaseEngineCP.ESchedulerCommand cmd,BaseEngine.ESetChildChannelMode mode)
      {
      // Maps a scheduler command to an action save name. For cur_channel, the child-channel mode
      // picks the variant, so copy gives "ChBg". Unmapped commands give an empty string.
      switch( cmd)
        {
        case BaseEngineCP.ESchedulerCommand.cur_channel:
          switch( mode)
            {
            case ESetChildChannelMode.terminated: return "ChBgRecord";
            case ESetChildChannelMode.copy: return "ChBg";
            case ESetChildChannelMode.added: return "ChNew";
            default: return "CH";
            }

        case BaseEngineCP.ESchedulerCommand.exit_from_prog: return "Exit";
        case BaseEngineCP.ESchedulerCommand.hibernate: return "Hibernate";
        case BaseEngineCP.ESchedulerCommand.standby: return "StandBy";
        case BaseEngineCP.ESchedulerCommand.system_off: return "PowerOff";
        }

      return "";
      }

    public string Sch_GetCaptionOfCommand( BaseEngineCP.ESchedulerCommand cmd,BaseEngine.ESetChildChannelMode mode)
      {
      // An empty name matches only an action whose save name is empty; otherwise the caption is
      // empty too.
      CAction a = FindByAlias( Sch_GetActionByCommand( cmd, mode));
      if( a != null)
        return a.GetCaption();

      return "";
      }

    //----------------
    public bool SendKey( Keys key, out bool handled)
      {
      UILog.Log( "SendKey:" + key.ToString());
      handled = false;
      if( m_bEnabled && key != Keys.None)
        {
        // Modifiers are split from the key code so each can be compared with the action's separate
        // key and modifier fields.
        Keys mod = ( key & Keys.Modifiers);
        key = ( key & ~Keys.Modifiers);
        //Переходим от NumPad клавиш:
        if( key >= Keys.NumPad0 && key <= Keys.NumPad9)
          {
          // NumPad digits are folded onto the top-row digits, so NumPad3 becomes D0 + 3 = D3, and
          // bindings on D0..D9 also serve the numpad.
          key = Keys.D0 + ( key - Keys.NumPad0);
          }
        //-------------------------------------------------------

        if( UIApi.m_pOsdManager.Actions_IsDialogPressent( COSDManager.EDialogType.Any))
          {
          //Сначала смотрим действия для OSD 
          foreach ( CAction a in m_Actions)
            {
            // Only the first action bound to this key and modifier is tried on the OSD. If the
            // dialog does not want that OSD key, the loop stops and the key falls through to
            // normal execution below.
            if( a.m_OSDKey != COSDManager.EKeys.None)
              if( a.m_Key == key && a.m_KbModifer == mod)
                {
                if( a.m_OSDKey != COSDManager.EKeys.None && UIApi.m_pOsdManager.Actions_IsNeedThisKey( a.m_OSDKey))
                  {
                  handled = true;
                  return UIApi.m_pOsdManager.Actions_SendRcKey( a.m_OSDKey);
                  }

                break;
                }
            }
          }

        // Returns true only when the matched action's Execute gives a non-null result. The handled
        // flag is set for any match, even when that result is null.
        foreach ( CAction a in m_Actions)
          {
          if( a.m_Key == key && a.m_KbModifer == mod)
            {
            handled = true;
            UILog.Log( "Execute action (key):" + a.GetSaveName());
            return ( a.Execute() != null);
            }
          }
        }
      return false;
      }
    public bool ExecActionByName( string name, string param = "")
      {
      // Posts a call to SendRemoteControlKey with byActionName true and returns true at once. This
      // happens before the action runs and whether or not the name exists.
      UIApi._m.ActionList_GetSyncController().SyncController_BeginInvoke( OnAsyncExecuteMethod, new object[] { name, true });
      return true;
      }
    public List< string> GetActionsList()
      {
      List< string> ret = new List< string>();
      foreach ( CAction a in m_Actions)
        {
        ret.Add( a.GetSaveName());
        }
      return ret;
      }
    public void ExecuteCommandLine( string s, bool is_external)
      {
      List< KeyValuePair< string, string>> lst = CommandLineSender.ParseCommandLine( s);
      // bEmpty starts as is_external, so an external call with no parsed items passes null to
      // ExecCmdLine, which restores the window, while an internal empty call does nothing. Each
      // item becomes "key@value", or just "key" when the value is empty.
      bool bEmpty = is_external;
      foreach ( var v in lst)
        {
        string ss = v.Key;
        if( !string.IsNullOrEmpty( v.Value))
          ss += "@" + v.Value;

        bEmpty = false;
        ExecCmdLine( ss);
        }

      if( bEmpty)
        {
        ExecCmdLine( null);
        }
      }
    public void RemoteControlKey( string key)
      {
      SendRemoteControlKey( key, false);
      }
    public void SendRemoteControlKey( string cmd, bool byActionName)
      {
      bool ok;
      // When the sleep timer reports ok, the command is consumed here and nothing else runs.
      m_SleepTimer.AnyEvent( out ok);
      if( ok)
        return;

      if( m_bEnabled)
        {
        // A registered handler takes raw remote keys entirely, bypassing dialog closing and action
        // matching. Calls by action name never go to it.
        if( !byActionName && OnSendRemoteControlKey != null)
          {
          OnSendRemoteControlKey( cmd);
          }
        else
          {
          //--------------------------
          if( m_DialogFormForCloseFromRC != null)
            {
            // Closing the registered dialog uses up the command, whatever it was.
            m_DialogFormForCloseFromRC.Close();
            return;
            }
          //--------------------------
          if( UIApi.m_pOsdManager.Actions_IsDialogPressent( COSDManager.EDialogType.Any))
            {
            //Сначала смотрим действия для OSD 
            foreach ( CAction a in m_Actions)
              {
              if( a.m_OSDKey != COSDManager.EKeys.None)
                if( ( byActionName ? a.GetSaveName() : a.m_RcKey).ToLower() == cmd.ToLower())
                  {
                  if( a.m_OSDKey != COSDManager.EKeys.None && UIApi.m_pOsdManager.Actions_IsNeedThisKey( a.m_OSDKey))
                    {
                    UIApi.m_pOsdManager.Actions_SendRcKey( a.m_OSDKey);
                    return;
                    }

                  break;
                  }
              }
            }

          foreach ( CAction a in m_Actions)
            {
            if( ( byActionName ? a.GetSaveName() : a.m_RcKey).ToLower() == cmd.ToLower())
              {
              UILog.Log( "Execute action (RC):" + a.GetSaveName());
              a.Execute();
              return;
              }
            }

          //Цифровые клавиши пока тоже через управляющие клавиши:
          if( cmd.Length == 1 && cmd[0] >= '0' && cmd[0] <= '9')
            {
            // A single digit with no matching action is replayed through SendKey as D0 to D9
            // without modifiers, so "7" becomes D7. The handled result is ignored.
            SendKey( Keys.D0 + ( cmd[0] - '0'), out bool x);
            }
          else
            {
            }
          }
        }
      else
        {
        }
      }
    public CAction FindByAlias( string alias)
      {
      foreach ( CAction a in m_Actions)
        {
        // Ignores case and returns the first match. The alias must not be null, since ToLower is
        // called on it.
        if( a.GetSaveName().ToLower() == alias.ToLower())
          return a;
        }

      return null;
      }
    public CAction FindByCaption( string caption)
      {
      foreach ( CAction a in m_Actions)
        {
        // Ignores case and returns the first match. The caption must not be null.
        if( a.GetCaption().ToLower() == caption.ToLower())
          return a;
        }

      return null;
      }
    public delegate void COnRemoteControlKey( string s);
    public COnRemoteControlKey OnSendRemoteControlKey;

    public virtual int ExecCmdLine( string line) //line==null - поднять окно
      {
      UILog.Log( "ExecCmdLine:" + line);
      //--------------------------------------
      bool ok;
      m_SleepTimer.AnyEvent( out ok);
      if( ok)
        return 0;

      if( m_bEnabled)
        {
        if( string.IsNullOrEmpty( line))
          {
          UIApi._m.ActionList_RestoreFromMinizidIfNeed();
          return 0;
          }
        else
          {
          // The line is split at the first '@': "Mute@1" gives action "Mute" and parameter "1",
          // and "X@a@b" gives parameter "a@b". Only the whole line is trimmed, so spaces around
          // '@' stay in the parts.
          line = line.Trim();
          string actionName = line;
          string param = "";
          int n = line.IndexOf( '@');
          if( n >= 0)
            {
            actionName = line.Substring( 0, n);
            param = line.Substring( n + 1);
            }
          //--------------------------------------
          CAction action = FindByAlias( actionName);
          // Returns -1 for an unknown action and 1 when Execute returns non-null. It returns 0
          // otherwise, including when disabled, when the sleep timer swallows the line, or when
          // the line is empty.
          if( action == null)
            return -1;
          UILog.Log( "Execute action (cmd):" + action.GetSaveName() + " " + param);
          return ( ( action.Execute( param) == null) ? 0 : 1);
          //--------------------------------------
          }
        }

      return 0;
      }
    public int GetCount()
      {
      return m_Actions.Count;
      }
    public CAction GetActionItem( int index)
      {
      // Out-of-range indexes give null instead of throwing.
      if( index < 0 || index >= m_Actions.Count)
        return null;

      return ( CAction)m_Actions[ index];
      }

    public bool SendMouseEvent( bool doubleClick, MouseButtons btn, int delta)
      {
      bool ok;
      m_SleepTimer.AnyEvent( out ok);
      // Returns true when the sleep timer consumes the event, so the caller treats it as handled.
      if( ok)
        return true;

      bool handled = false;
      if( m_bEnabled)
        {
        CMouseKey key = new CMouseKey();
        // Wheel calls from PreFilterMessage pass MouseButtons.None, so the switch below leaves the
        // wheel key unchanged. A single left click sets no key here.
        if( delta < 0)
          key.m_Key = CMouseKey.EKeys.WheelDown;

        if( delta > 0)
          key.m_Key = CMouseKey.EKeys.WheelUp;
        else
          {
          switch( btn)
            {
            case MouseButtons.Left:
              if( doubleClick)
                key.m_Key = CMouseKey.EKeys.LeftDbl;
              break;

            case MouseButtons.Middle:
              key.m_Key = doubleClick ? CMouseKey.EKeys.MiddleDbl : CMouseKey.EKeys.Middle;
              break;

            case MouseButtons.XButton1:
              key.m_Key = doubleClick ? CMouseKey.EKeys.LBackDbl : CMouseKey.EKeys.LBack;
              break;

            case MouseButtons.XButton2:
              key.m_Key = doubleClick ? CMouseKey.EKeys.RBackDbl : CMouseKey.EKeys.RBack;
              break;
            }
          }
        if( key.m_Key != CMouseKey.EKeys.None)
          {
          // Modifiers are read from the current keyboard state. Only the first matching action
          // runs.
          Keys mod = ( Control.ModifierKeys & Keys.Modifiers);
          //-------------------
          foreach ( CAction a in m_Actions)
            {
            if( a.m_MouseKey.m_Key == key.m_Key && a.m_MouseKey.m_Modifiers == mod)
              {
              UILog.Log( "Execute action (mouse):" + a.GetSaveName());
              a.Execute();
              handled = true;
              break;
              }
            }
          }
        }

      return handled;
      }

    public void SetDirectKeyReceiver( IMyKeyDirectReceiver r)
      {
      m_pDirectReceiver = r;
      }

    bool IMessageFilter.PreFilterMessage( ref Message m)
      {
      switch( m.Msg)
        {
        case 514: //WM_LBUTTONUP
          {
          UIApi._m.ActionList_ResetFocus( m.HWnd, Win32Gui.GetScreenPointFromMouseEvent( m.HWnd, m.LParam));
          }
          // Left-button releases always continue to the control after the focus reset.
          return false;

        case 0x0319: //WM_APPCOMMAND
            // Returning true from a message filter stops the message, so WM_APPCOMMAND never
            // reaches a window, even while disabled.
            return true;
        case 522: //WM_MOUSEWHEEL
          {
          if( m_bEnabled)
            {
            // Пропускаем события от мыши, если экран выключен
            bool ok;
            m_SleepTimer.AnyEvent( out ok);
            if( ok)
              return true;

            // The wheel delta is the signed high word of WParam. For example, 0xFF880000 gives v =
            // 0xFF88, and the cast to short gives -120, a turn toward the user.
            uint v = (uint)(m.WParam.ToInt64() & 0x00000000ffff0000L) >> 16;
            int delta = (short)v;

            if(delta == 0)
              return false;

            // NotRequired dispatches to mouse actions and swallows the message even if none
            // matches. Processed swallows it, and RequiredByGui leaves it to the control.
            switch( UIApi._m.KMPreview_MouseEvent( m.HWnd, Control.MousePosition, Control.MouseButtons, delta))
              {
              case EKMPreviewResult.NotRequired:
                SendMouseEvent( false, MouseButtons.None, (short)v);
                return true;
              case EKMPreviewResult.Processed:
                return true;
              case EKMPreviewResult.RequiredByGui:
                return false;
              }
            }
          }
        return false;

        case 0x0100: //WM_KEYDOWN
          {
          if( m_bEnabled)
            {
            // Пропускаем события от клавиатуры, если экран выключен
            bool ok;
            m_SleepTimer.AnyEvent( out ok);
            if( ok)
              return true;

            // Only the low 16 bits of WParam hold the virtual key code.
            Keys eKey = (Keys)(m.WParam.ToInt64() & 0x00000000ffff);
            bool shl = false;
            switch( eKey)
              {
              case Keys.ShiftKey  :
              case Keys.ControlKey:
              case Keys.Menu      :
                shl  = true;
                break;
              }
            
            // Shift, Control or Alt pressed alone are ignored, as are codes below Keys.Back such
            // as the mouse buttons. Other keys get the current modifiers added, so E with Control
            // held gives Keys.E | Keys.Control.
            if( shl == false && eKey >= Keys.Back)
              {
              Keys key0 = eKey | Control.ModifierKeys;
              // When a direct receiver is set, it takes every such key and the message is
              // swallowed, bypassing the preview and all actions.
              if( m_pDirectReceiver != null)
                {
                m_pDirectReceiver.DirectReceiveKey( key0);
                return true;
                }

              switch( UIApi._m.KMPreview_KeyboardKey( m.HWnd, key0))
                {
                case EKMPreviewResult.Processed:
                  return true;
                case EKMPreviewResult.RequiredByGui:
                  return false;
                case EKMPreviewResult.NotRequired:
                  // With no OSD dialog open, Enter first clicks the focused channel-list item. It
                  // reaches the actions only if that click does nothing.
                  if( key0 == Keys.Enter && !UIApi.m_pOsdManager.Actions_IsDialogPressent( COSDManager.EDialogType.Any))
                    if( ChannelList._m.DoClickIfFocused())
                      return true;

                  bool x = false;
                  SendKey( key0, out x);
                  // The message is swallowed only when an action matched the key.
                  return x;
                }
              }
            }
          }
        return false;
        }
      return false;
      }

    private IMyKeyDirectReceiver m_pDirectReceiver = null;
    private delegate void AsyncExecuteMethodHandler( string name, bool byName);
    public void SetVideoWindowRatio( Graph gr, Ratio vr)
      {
      // Applies the ratio to the graph, then stores it on the channel-list copy of the graph's
      // current channel, found by ID, and saves that channel. If there is no current channel or
      // stored copy, only the window changes.
      gr.VideoWindow_SetRatio( vr);
      Channel ch = gr.GetCurrentChannel();
      if( ch != null)
        {
        Channel ch2 = ( ( ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel( ch.m_ID);
        if( ch2 != null)
          {
          ch2.m_Ratio = vr;
          ChannelList._m.TryQuickChannelSave( ch2, ch2.m_ID, false);
          }
        }
      }
    public void SetVideoWindowZoom( Graph gr, int zoom)
      {
      gr.VideoWindow_SetZoom2( zoom);
      Channel ch = gr.GetCurrentChannel();
      if( ch != null)
        {
        Channel ch2 = ( ( ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel( ch.m_ID);
        if( ch2 != null)
          {
          // The zoom is read back from the window, so the channel keeps the value the window
          // reports rather than the requested one.
          zoom = gr.VideoWindow_GetZoom();
          ch2.m_Zoom = zoom;
          ChannelList._m.TryQuickChannelSave( ch2, ch2.m_ID, false);
          }
        }
      }
    public void SetLetterBox( Graph gr, ELetterBox lb)
      {
      gr.VideoWindow_SetLetterBox( lb);
      Channel ch = CurrentGraph.GetCurrentChannel();
      if( ch != null)
        {
        Channel ch2 = ( ( ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel( ch.m_ID);
        if( ch2 != null)
          {
          ch2.m_LetterBox = lb;
          ChannelList._m.TryQuickChannelSave( ch2, ch2.m_ID, false);
          }
        }
      }
    public void Set3DFormat(Graph gr, BaseTypes.E3DFormat v)
      {
      gr.VideoWindow_Set3DFormat( v);
      Channel ch = CurrentGraph.GetCurrentChannel();
      if( ch != null)
        {
        Channel ch2 = ( ( ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel( ch.m_ID);
        if( ch2 != null)
          {
          // The window receives Row_ITU_Auto as given, but the channel stores Row_ITU in its
          // place. The flag marks the 3D format as changed by the user.
          if( v == BaseTypes.E3DFormat.Row_ITU_Auto)
            v = BaseTypes.E3DFormat.Row_ITU;
          //-------------
          ch2.m_3DFormat = v;
          ch2.SetUserChangedFlag( EUserChangedFlags.c_3DFormat, true);
          //-------------
          ChannelList._m.TryQuickChannelSave( ch2, ch2.m_ID, false);
          }
        }
      }
    public void IncreaseChannelCounter( Channel ch)
      {
      if( ch != null)
        {
        // The counter is raised on the stored copy found by ID, so a channel missing from the list
        // changes nothing.
        ch = ( ( ChList.Storage.ChannelsStorage)ChannelList._m).FindChannel( ch.m_ID);
        if( ch != null)
          {
          // The counter is capped below ushort.MaxValue. At 65533 it rises to 65534, and from
          // 65534 it stays there, with no save and no call to MostPoularTreeView.
          if( ch.m_ChCounter + 1 < ushort.MaxValue)
            {
            ch.m_ChCounter++;
            ChannelList._m.TryQuickChannelSave( ch, ch.m_ID, false);

            MostPoularTreeView.stAfterChannelClick( ch);
            }
          }
        }
      }
    }
  }

/*
 * Turns keyboard keys, mouse events, remote-control key names and command lines into named
 * actions, and saves and loads their bindings. The singleton `CActionList._m` builds the ordered
 * action list once. It also records the default key bindings before any `Load` replaces them from
 * `Controls.ini`. Every input path does three things in turn. It first lets the sleep timer see
 * the event and drops the event when the timer reports `close_flag`. It then does nothing until
 * `Enable` has been called. Otherwise it checks an open OSD dialog, then the action list in order,
 * and in some paths a further fallback. The message filter sits in front of the window's keyboard
 * and wheel messages, and it uses the UI preview to decide whether the GUI or the action list gets
 * each one. The remaining helpers apply video settings to a graph and copy them onto the
 * channel-list entry, which is then quick-saved.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using BaseEngine;
using ChList;
using Tools;
using PritaRio;
using PritaRio.Actions;
using CommonWin32;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Acts as a message filter, so once registered it sees window messages before they are
    /// dispatched, and a `true` result from `PreFilterMessage` stops dispatch.
    /// </summary>
    public class CActionList : IMessageFilter
    {
        /// <summary>
        /// Created during static initialisation through the private constructor, so the action list
        /// and the default-key set exist before any caller uses `_m`.
        /// </summary>
        public static CActionList _m = new CActionList();

	// variables

        public ArrayList m_Actions = new ArrayList();
        // the keys of the default bindings (CreateList's, before Load)
        readonly HashSet<Keys> m_DefaultKeys = new HashSet<Keys>();

        /// <summary>
        /// Every entry point calls `AnyEvent` on this timer first, and it returns at once when
        /// `close_flag` comes back set.
        /// </summary>
        public SleepTimerClass m_SleepTimer = new SleepTimerClass();

        public delegate void COnRemoteControlKey(string s);

        /// <summary>
        /// While set, remote-control keys sent by key name go only to this delegate and no action
        /// runs.
        /// </summary>
        public COnRemoteControlKey OnSendRemoteControlKey;
        /// <summary>
        /// While non-null, the next remote-control key closes this form and does nothing else.
        /// </summary>
        public Form m_DialogFormForCloseFromRC;
        /// <summary>
        /// Starts false, so key, mouse, remote and command-line input is ignored until `Enable`
        /// runs.
        /// </summary>
        bool m_bEnabled;

        /// <summary>
        /// `CreateList` must run before the key set is filled, so that `m_DefaultKeys` holds the
        /// bindings each action's constructor sets, before `Load` changes them.
        /// </summary>
        CActionList()
	{

                CreateList();
                // Stores key and modifiers as one value, for example `Keys.F | Keys.Control`,
                // which is the same form `SendKey` later tests with `key | modifiers`.
                foreach (CAction w in m_Actions) m_DefaultKeys.Add(w.m_Key | w.m_KbModifier);

                // Routes `ExecActionByName` through `SendRemoteControlKey`, matching by save name
                // because `byActionName` is passed as true.
                OnAsyncExecuteMethod += new AsyncExecuteMethodHandler(SendRemoteControlKey);
	}

        private string GetShortFileName()
        {
                return "Controls.ini";
        }

        public void Enable()
        {
                m_bEnabled = true;
        }


        /// <summary>
        /// Creates the shared ini file on `CAction.m_IniFile` if it is missing. Each action then
        /// writes its own entries, followed by the sleep timer. The file is written to disk once,
        /// at the end.
        /// </summary>
        public void Save()
	{
                if (CAction.m_IniFile == null)
                {
                        CAction.m_IniFile = new NetIniFile(PEMain.st.InitParameters.ApplicationDataPath.OpenFileInfo(GetShortFileName()), false, null);
                }

                foreach (CAction w in m_Actions)
		{
                        w.Save();
		}
                m_SleepTimer.Save();
                // Runs after all actions and the timer have written, so one call stores every
                // entry.
                CAction.m_IniFile.Save();
	}
	
        /// <summary>
        /// Uses the same shared ini object as `Save`. Values read here replace the constructor
        /// defaults on each action, but `m_DefaultKeys` keeps the defaults.
        /// </summary>
        public void Load()
        {
                if (CAction.m_IniFile == null)
                {
                        CAction.m_IniFile = new NetIniFile(PEMain.st.InitParameters.ApplicationDataPath.OpenFileInfo(GetShortFileName()), false, null);
                }

                foreach (CAction w in m_Actions)
		{
                        w.Load();
		}
                m_SleepTimer.Load();
	}

	public void CreateList()
	{
		// Clearing first means a second call rebuilds the list instead of appending duplicates.
		m_Actions.Clear();
	
		// switching action

		m_Actions.Add(new CChAction());
		// List order matters: every lookup in this class takes the first action whose key, remote
		// name, mouse binding or save name matches.
		m_Actions.Add(new CChNewAction());
                m_Actions.Add(new CChBackgroundAction2());
                m_Actions.Add(new CChBackgroundRecordAction());
                m_Actions.Add(new CSetChannelListAction());

		m_Actions.Add(new CMuteAction());
                m_Actions.Add(new CEqualizerPanelAction());

                

                m_Actions.Add(new CRecordAction());
                m_Actions.Add(new CStartRecordAction());
                m_Actions.Add(new CStopRecordAction());
                m_Actions.Add(new CCancelRecordAction());
                
                m_Actions.Add(new CSubtitleAction());
                m_Actions.Add(new CSubtitleOnOffAction());
                m_Actions.Add(new СChangeAudioStreamAction());

                m_Actions.Add(new CPIPAction());
                m_Actions.Add(new CTogglePIPAction());

                m_Actions.Add(new CStandByAction());
                m_Actions.Add(new CHibernateAction());
                m_Actions.Add(new CPowerOffAction());
                m_Actions.Add(new CExitAction());

                m_Actions.Add(new CSnapshotAction());


                m_Actions.Add(new CVolumeUpAction());
                m_Actions.Add(new CVolumeDownAction());

                m_Actions.Add(new CZoomAction());
                m_Actions.Add(new CZoomInAction());
                m_Actions.Add(new CZoomOutAction());
                m_Actions.Add(new CRatioAction());
                m_Actions.Add(new CLetterBoxAction());

                m_Actions.Add(new C3DAction());
                m_Actions.Add(new C3DSwapLRAction());
                m_Actions.Add(new CParallaxPlusAction());
                m_Actions.Add(new CParallaxMinusAction());

                m_Actions.Add(new CHistoryBackAction());
                m_Actions.Add(new CHistoryForwardAction());
                m_Actions.Add(new CHistoryLastChannelAction());

                m_Actions.Add(new CToggleFavoriteAttrAction());
                
                m_Actions.Add(new CmfFullScreenAction());
                m_Actions.Add(new CmfTvWindowAction());
                m_Actions.Add(new CmfNormalAction());
                m_Actions.Add(new CmfTvWindowFullScreenNormalAction());

                m_Actions.Add(new CnavPlayAction());
                m_Actions.Add(new CnavPauseAction());
                m_Actions.Add(new CnavStopAction());
                m_Actions.Add(new CnavFirstAction());
                m_Actions.Add(new CnavPrevAction());
                m_Actions.Add(new CnavNextAction());
                m_Actions.Add(new CnavLastAction());


                m_Actions.Add(new CChannelInfoOsdMenu());
                m_Actions.Add(new CTeletextOsdMenu());
                m_Actions.Add(new CEPGOsdMenu());

                m_Actions.Add(new CEPGGuiMenu());
                m_Actions.Add(new CShowSchedulerDialog());

                m_Actions.Add(new CChannelListOsdMenu());
                m_Actions.Add(new CChannelListGuiMenu());


                m_Actions.Add(new CMainOsdMenu());


                m_Actions.Add(new CkeyUp());
                m_Actions.Add(new CkeyDown());
                m_Actions.Add(new CkeyLeft());
                m_Actions.Add(new CkeyRight());
                m_Actions.Add(new CkeyOK());
                m_Actions.Add(new CkeyOsdCancel());

                m_Actions.Add(new CChMinus());
                m_Actions.Add(new CChPlus());
                m_Actions.Add(new CUp10x());
                m_Actions.Add(new CDown10x());
                
                // Adds ten digit actions, built with the values 0 to 9.
                for (int i = 0; i < 10; i++)
		{
                        m_Actions.Add(new CkeyNum(i));
		}


        }

        // scheduler

	public string Sch_GetActionByCommand(BaseEngineCP.ESchedulerCommand cmd, BaseEngine.ESetChildChannelMode mode)
	{
		// Maps a scheduler command to the save name of the action that runs it. For example,
		// `ChangeChannel` with mode `Child` gives `"ChNew"`. Commands not listed here give an
		// empty string.
		switch (cmd)
		{
                        case BaseEngineCP.ESchedulerCommand.ChangeChannel:
				// Any channel mode other than the three listed falls back to the plain `"CH"`
				// action.
				switch(mode)
				{
                                        case BaseEngine.ESetChildChannelMode.BackgroundRecord:
						return "ChBgRecord";

                                        case BaseEngine.ESetChildChannelMode.Background2:
                                                return "ChBg";

                                        case BaseEngine.ESetChildChannelMode.Child:
						return "ChNew";

					default:
						return "CH";
				}

                        case BaseEngineCP.ESchedulerCommand.Exit:
                                return "Exit";
                

                        case BaseEngineCP.ESchedulerCommand.Hibernate:
                                return "Hibernate";
                        

                        case BaseEngineCP.ESchedulerCommand.StandBy:
                                return "StandBy";
                        

                        case BaseEngineCP.ESchedulerCommand.PowerOff:
                                return "PowerOff";
                        
		}
                return "";
	}

	public string Sch_GetCaptionOfCommand(BaseEngineCP.ESchedulerCommand cmd, BaseEngine.ESetChildChannelMode mode)
	{
		// Looks up the action by the name `Sch_GetActionByCommand` returns. The result is an empty
		// string when no action has that save name.
		CAction act = FindByAlias(Sch_GetActionByCommand(cmd, mode));
		if (act != null)
		{
			return act.GetCaption();
		}
		return "";
	}

    // Get action by key and execute it

        public bool SendKey(Keys key, out bool handled)
        {
                // Logged before the enable check, so keys are logged even while the list is
                // disabled.
                UILog.Log("SendKey:" + key.ToString());

                handled = false;
                // `Keys.None` and a disabled list both return false, with `handled` left false.
                if (m_bEnabled && key != Keys.None)
		{
                        // Splits the combined value, for example `Keys.Control | Keys.D5`, into
                        // its modifiers and its bare key code.
                        Keys modifiers = key & Keys.Modifiers;
		        key = key & Keys.KeyCode;
		        // Folds numeric-keypad digits onto the main-row digits, so `NumPad5` becomes `D5`
		        // and matches the same bindings.
		        if (key >= Keys.NumPad0 && key <= Keys.NumPad9) key = (Keys)((int)(Keys.D0) + (((int)key) - (int)(Keys.NumPad0)));

                        // first - system osd dialogs

                        if (UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.Any))
		        {
                                // Only the first action bound to this key and modifier pair is
                                // considered. If the dialog does not need that action's OSD key,
                                // the `break` falls through to the generic action search.
                                foreach (CAction w in m_Actions)
			        {
                                        if (w.m_OSDKey != COSDManager.EKeys.None)
				        if (w.m_Key == key && w.m_KbModifier == modifiers)
				        {
                                                if (w.m_OSDKey != COSDManager.EKeys.None && UIApi.m_pOsdManager.Actions_IsNeedThisKey(w.m_OSDKey))
					        {
                                                        handled = true;
                                                        // When an OSD dialog takes the key, the result comes
                                                        // from the OSD manager, not from any action.
                                                        return UIApi.m_pOsdManager.Actions_SendRcKey(w.m_OSDKey);
					        }
					        break;
				        }
			        }
                        }

                        // second - generic action

                        foreach (CAction w in m_Actions)
		        {
                                // Modifiers must match exactly, so a key bound without modifiers
                                // does not fire while Shift is held.
                                if (w.m_Key == key && w.m_KbModifier == modifiers)
                                {
                                        handled = true;
                                        UILog.Log("Execute action (key):" + w.GetSaveName());
                                        // Reports true only when `Execute` returns a non-null
                                        // object; `handled` is true either way.
                                        return w.Execute() != null;
                                }
		        }

                        // third - the keys of the UIC action list (Space: Pause, media keys), as the UIC window hands them on;
                        // not a default key no binding takes now: the user took it off in Bind keys
                        if (m_DefaultKeys.Contains(key | modifiers)) return false;
                        // Reached only when no action claims the key. The combination is handed to
                        // the UIC actions manager, along with whether any playback is running, and
                        // its result becomes both `handled` and the return value.
                        handled = UIC.Actions.ActionsManager._m.TryExecuteByKeycode(bc.KeyConvertor.ToCPC(key | modifiers), true, CPC.Engines.Main.IsAnyPlayback());
                        return handled;
		}
                return false;
        }


        delegate void AsyncExecuteMethodHandler(string name, bool byName);
        event AsyncExecuteMethodHandler OnAsyncExecuteMethod;
        /// <summary>
        /// Queues the call on the sync controller and returns true at once, so the return value
        /// never reflects whether an action was found or ran.
        /// </summary>
        public bool ExecActionByName(string name, string param = "")
        {
                UIApi._m.ActionList_GetSyncController().SyncController_BeginInvoke(OnAsyncExecuteMethod, new object[] { name, true });
                return true;
        }

        public List<string> GetActionsList()
        {
                List<string> lst = new List<string>();
                foreach (CAction w in m_Actions)
                {
                        lst.Add(w.GetSaveName());
                }
                return lst;
        }

        // Get action by alias (string param) and execute it
        //   cmd example this first:
        //   CH
        //   CH@2:0234

        public void ExecuteCommandLine(string s, bool is_external)
        {
                // Each parsed pair is rebuilt as `name@value`, or just `name` when the value is
                // empty, and run through `ExecCmdLine`.
                List<KeyValuePair<string, string>> clist = CommandLineSender.ParseCommandLine(s);
                // Stays true only for an external call with no parsed pairs. That case then runs
                // `ExecCmdLine("")`, which restores the window from minimised if needed.
                bool nodata = is_external;
                foreach (KeyValuePair<string, string> pair in clist)
                {
                        string cmd = pair.Key;
                        if (!String.IsNullOrEmpty(pair.Value))
                        {
                                cmd = cmd + "@" + pair.Value;
                        }

                        nodata = false;
                        ExecCmdLine(cmd);
                }

                if (nodata)
                {
                        ExecCmdLine("");
                }
        }

        /// <summary>
        /// Treats `key` as a remote-control key name, not an action save name.
        /// </summary>
        public void RemoteControlKey(string key)
        {
                SendRemoteControlKey(key, false);
        }

        /// <summary>
        /// Tries a sequence of handlers and stops at the first that takes the key: the sleep timer,
        /// the delegate for the action-list dialog, a form waiting to be closed, an open OSD
        /// dialog, an action match, and finally single-digit keys.
        /// </summary>
        public void SendRemoteControlKey(string cmd, bool byActionName)
        {
                bool close_flag;
                m_SleepTimer.AnyEvent(out close_flag);
                if (close_flag)
                {
                        return;
                }

                if (m_bEnabled)
		{
                        // event for action list dialog

                        if (!byActionName && OnSendRemoteControlKey != null)
                        {
                                OnSendRemoteControlKey(cmd);
                                return;
                        }


                        // test for dialog

                        if (m_DialogFormForCloseFromRC != null)
                        {
                                m_DialogFormForCloseFromRC.Close();
                                return;
                        }



                        // first - system OSD dialogs rcKeys

                        if (UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.Any))
                        {
                                foreach (CAction w in m_Actions)
                                {
                                        if (w.m_OSDKey != COSDManager.EKeys.None)
                                        if ((byActionName ? w.GetSaveName() : w.m_RcKey).ToLower() == cmd.ToLower())
                                        {
                                                if (w.m_OSDKey != COSDManager.EKeys.None && UIApi.m_pOsdManager.Actions_IsNeedThisKey(w.m_OSDKey))
                                                {
                                                        UIApi.m_pOsdManager.Actions_SendRcKey(w.m_OSDKey);
                                                        return;
                                                }
                                                break;
                                        }
                                }
                        }


                        // second - generic rcKeys

                        foreach (CAction w in m_Actions)
		        {
                                // The first action whose name matches runs; its return value is
                                // ignored.
                                if ((byActionName ? w.GetSaveName():w.m_RcKey).ToLower() == cmd.ToLower())
                                {
                                        UILog.Log("Execute action (RC):" + w.GetSaveName());
                                        w.Execute();
                                        return; 
		                }
		        }



                        // all numeric
                        if ((cmd.Length == 1 && cmd[0] >= '0' && cmd[0] <= '9'))
                        {
                                bool handled;
				SendKey((Keys)((int)Keys.D0 + cmd[0] - '0'), out handled);
                                return;
                        }
                }
	}


        // Find action by alias

	public CAction FindByAlias(string alias)
	{
		// Matches save names ignoring case and returns the first match, or null when none match.
		foreach (CAction w in m_Actions)
		{
			if (w.GetSaveName().ToLower() == alias.ToLower()) return w;
		}
		return null;
	}

        public CAction FindByCaption(string caption)
        {
                foreach (CAction w in m_Actions)
                {
                        if (w.GetCaption().ToLower() == caption.ToLower()) return w;
                }
                return null;
        }


        /// <summary>
        /// Returns 0 when the sleep timer drops the call, the list is disabled, the line is empty,
        /// or `Execute` returns null. It returns -1 for an unknown action name, and 1 when the
        /// action returns a non-null object.
        /// </summary>
        public virtual int ExecCmdLine(string line)
        {
                UILog.Log("ExecCmdLine:" + line);

                bool close_flag;
                m_SleepTimer.AnyEvent(out close_flag);
                if (close_flag)
		{
			return 0;
		}

                if (m_bEnabled)
		{

			// An empty line does not run an action; it only restores the window from minimised if
			// needed.
			if (String.IsNullOrEmpty(line))
			{
                                UIApi._m.ActionList_RestoreFromMinizidIfNeed();
				return 0;
			}

                        line = line.Trim();
                        string name = line;
                        string param = "";

                        // Splits at the first `@`, so `"CH@2:0234"` gives name `"CH"` and
                        // parameter `"2:0234"`, and any later `@` stays in the parameter.
                        int i = line.IndexOf('@');
			if (i >= 0)
			{
			 	name = line.Substring(0, i);
				param = line.Substring(i + 1);
			}
	
        		CAction act = FindByAlias(name);
			if (act == null)
			{
				return -1;
			}

                        UILog.Log("Execute action (cmd):" + act.GetSaveName() + " " + param);
                        return (act.Execute(param) == null)? 0:1;
                }
                return 0;
        }

        public int GetCount()
        {
                return m_Actions.Count;
        }

        public CAction GetActionItem(int index)
        {
                // An out-of-range index returns null instead of throwing.
                if (index < 0 || index >= m_Actions.Count) return null;
                return (CAction)m_Actions[index];
        }
        
        //------------------------------------------------------------------------------



        public bool SendMouseEvent(bool doubleClick, MouseButtons btn, int delta)
        {

                // Returns true when the sleep timer drops the event, so the caller treats the
                // event as consumed.
                bool close_flag;
                m_SleepTimer.AnyEvent(out close_flag);
                if (close_flag)
                {
                        return true;
                }

                if (m_bEnabled)
                {

                        CMouseKey m = new CMouseKey();
                        // A negative delta sets `WheelDown`. Control then goes to the `else`
                        // switch, where `MouseButtons.None` matches no case, so `WheelDown` is
                        // kept.
                        if (delta < 0) m.m_Key = CMouseKey.EKeys.WheelDown;
                        if (delta > 0)
                        {
                                m.m_Key = CMouseKey.EKeys.WheelUp;
                        }
                        else switch (btn)
                                {
                                        case MouseButtons.Left:
                                                // A single left click maps to no key, so it can
                                                // never trigger an action; only a left double-click
                                                // can.
                                                if (doubleClick)
                                                {
                                                        m.m_Key = CMouseKey.EKeys.LeftDbl;
                                                }
                                                break;

                                        case MouseButtons.Middle:
                                                m.m_Key = doubleClick ? CMouseKey.EKeys.MiddleDbl : CMouseKey.EKeys.Middle;
                                                break;

                                        case MouseButtons.XButton1:
                                                m.m_Key = doubleClick ? CMouseKey.EKeys.XButton1Dbl : CMouseKey.EKeys.XButton1;
                                                break;

                                        case MouseButtons.XButton2:
                                                m.m_Key = doubleClick ? CMouseKey.EKeys.XButton2Dbl : CMouseKey.EKeys.XButton2;
                                                break;
                                }

                        // Events that map to no mouse key skip the search and return false.
                        if (m.m_Key != CMouseKey.EKeys.None)
                        {
                                // Reads the modifiers held right now, because mouse events carry
                                // no key modifiers.
                                Keys modifiers = Control.ModifierKeys & Keys.Modifiers;

                                foreach (CAction w in m_Actions)
                                {
                                        if (w.m_MouseKey.m_Key == m.m_Key && w.m_MouseKey.m_Modifiers == modifiers)
                                        {
                                                UILog.Log("Execute action (mouse):" + w.GetSaveName());
                                                w.Execute();
                                                return true;
                                        }
                                }
                        }
                }
                // False means no action matched, or the list is disabled.
                return false;
        }



        //---------------------------------

        IMyKeyDirectReceiver m_pDirectReceiver;
        /// <summary>
        /// While a receiver is set, every non-modifier key down goes straight to it and is filtered
        /// out, bypassing the preview and all actions.
        /// </summary>
        public void SetDirectKeyReceiver(IMyKeyDirectReceiver r)
        {
                m_pDirectReceiver = r;
        }

       

        // MyFilter to trap click events
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {

                // Returning false lets the message be dispatched as usual; returning true removes
                // it.
                switch (m.Msg)
                {
                        case 0x0202: // left mouse up
                                // The focus reset gets a screen point converted from the message
                                // coordinates. The message itself still goes on to the window.
                                UIApi._m.ActionList_ResetFocus(m.HWnd, Win32Gui.GetScreenPointFromMouseEvent(m.HWnd, m.LParam));

                                return false;


                        case 0x0319:
                                // This message is always filtered out, whether or not the list is
                                // enabled.
                                return true;



                        case 0x020A: // mouse wheel event

                                if (m_bEnabled) // trap only if we are enabled
                                {
                                        bool close_flag;
                                        m_SleepTimer.AnyEvent(out close_flag);
                                        if (close_flag)
                                        {
                                                return true;
                                        }

                                        // The wheel delta is in the high word of `WParam`. For
                                        // example, `0xFF880000` gives `wp` `0xFF88`, which the
                                        // `short` cast turns into -120.
                                        uint wp = ((uint)(m.WParam.ToInt64() & 0xFFFF0000) >> 16);
                                        int delta = (short)wp;
                                        // A zero delta cannot choose up or down, so the message is
                                        // left to the window.
                                        if (delta == 0) return false;

                                        EKMPreviewResult res;
                                        // The preview decides who owns the wheel. Only
                                        // `NotRequired` turns it into an action, and the message
                                        // is then filtered out even if no action matched.
                                        res = UIApi._m.KMPreview_MouseEvent(m.HWnd, Control.MousePosition, Control.MouseButtons, delta);
                                                switch (res)
                                                {
                                                        case EKMPreviewResult.NotRequired:
                                                                 SendMouseEvent(false, MouseButtons.None, (short)wp);
                                                                return true;

                                                        case EKMPreviewResult.Processed:
                                                                return true;

                                                        case EKMPreviewResult.RequiredByGui:
                                                                return false;
                                                }
                                }

                                return false;


                        case 0x0100: // key down
                                if (m_bEnabled)
                                {
                                        bool close_flag;
                                        m_SleepTimer.AnyEvent(out close_flag);
                                        if (close_flag)
                                        {
                                                return true;
                                        }

                                        // The virtual key code is the low word of `WParam`; the
                                        // modifiers are added later from `Control.ModifierKeys`.
                                        Keys key = (Keys)((uint)(m.WParam.ToInt64() & 0x0000FFFF));

                                        // modifier keys only

                                        if (key == Keys.ShiftKey || key == Keys.ControlKey || key == Keys.Menu)
                                        {
                                                return false;
                                        }


                                        // control keys

					if (key >= Keys.Back)
                                        {
                                                // Combines the key with the modifiers held now,
                                                // giving the form `SendKey` and the bindings expect.
                                                key |= Control.ModifierKeys;

                                                if (m_pDirectReceiver != null)
                                                {
                                                        m_pDirectReceiver.DirectReceiveKey(key);
                                                        return true;
                                                }


                                                EKMPreviewResult res2;
                                                res2 = UIApi._m.KMPreview_KeyboardKey(m.HWnd, key);

                                                switch (res2)
                                                {
                                                        case EKMPreviewResult.Processed:
                                                                return true;

                                                        case EKMPreviewResult.RequiredByGui:
                                                                return false;

                                                        case EKMPreviewResult.NotRequired:

                                                                // With no OSD dialog open, Return first tries to
                                                                // click the focused channel-list item, and it
                                                                // reaches the bindings only if that click does not
                                                                // happen.
                                                                if (key == Keys.Return)
                                                                {
                                                                        if (UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.Any) == false && ChannelList._m.DoClickIfFocused())
                                                                        {
                                                                                return true;
                                                                        }
                                                                }

                                                                bool handled;
                                                                SendKey(key, out handled);
                                                                // Filters the message out only when `SendKey`
                                                                // reports it handled the key, so unbound keys still
                                                                // reach the window.
                                                                return handled;
                                                }
                                        }

                                }
                                return false;


                        default:
                                return false;
                }
        }


        //----------------------------------------



        public void SetVideoWindowRatio(BaseEngine.Graph gr, BaseTypes.Ratio vr)
        {
                // Applies the ratio to the graph first. The value is then stored on the
                // channel-list entry with the same ID, not on the graph's own channel object, and
                // that entry is quick-saved.
                gr.VideoWindow_SetRatio(vr);

                // store for quick save

                BaseTypes.Channel ch = gr.GetCurrentChannel();
                // Nothing is stored when the graph has no current channel, or when the channel
                // list has no entry with that ID.
                if (ch != null)
                {
                        BaseTypes.Channel ch2 = ChannelList._m.FindChannel(ch.m_ID);
                        if (ch2 != null)
                        {
				ch2.m_Ratio = vr;
				ChannelList._m.TryQuickChannelSave(ch2, ch2.m_ID, false);
                        }
                }
        }

        public void SetVideoWindowZoom(BaseEngine.Graph gr, int zoom)
        {
                gr.VideoWindow_SetZoom2(zoom);

                // store for quick save

                BaseTypes.Channel ch = gr.GetCurrentChannel();
                if (ch != null)
                {
                        BaseTypes.Channel ch2 = ChannelList._m.FindChannel(ch.m_ID);
                        if (ch2 != null)
                        {
				// Stores the zoom the graph reports after the set, not the value that was passed
				// in.
				zoom = gr.VideoWindow_GetZoom();
                                ch2.m_Zoom = zoom;
                                ChannelList._m.TryQuickChannelSave(ch2, ch2.m_ID, false);
                        }
                }
        }

        public void SetLetterBox(BaseEngine.Graph gr, BaseTypes.ELetterBox lb)
        {
                gr.VideoWindow_SetLetterBox(lb);

                // store for quick save

                BaseTypes.Channel ch = BaseEngine.CurrentGraph.GetCurrentChannel();
		if (ch != null)
		{
                        BaseTypes.Channel ch2 = ChannelList._m.FindChannel(ch.m_ID);
                        if (ch2 != null)
                        {
                                ch2.m_LetterBox = lb;
                                ChannelList._m.TryQuickChannelSave(ch2, ch2.m_ID, false);
                        }
                }
        }

        public void Set3DFormat(BaseEngine.Graph gr, BaseTypes.E3DFormat v)
        {
                gr.VideoWindow_Set3DFormat(v);

                // store for quick save

                BaseTypes.Channel ch = BaseEngine.CurrentGraph.GetCurrentChannel();
                if (ch != null)
                {
                        BaseTypes.Channel ch2 = ChannelList._m.FindChannel(ch.m_ID);
                        if (ch2 != null)
                        {
                                // `m3D_RL` is stored on the channel as `m3D_LR`, after the graph
                                // has already been given the value passed in.
                                if (v == BaseTypes.E3DFormat.m3D_RL) v = BaseTypes.E3DFormat.m3D_LR;
                                ch2.m_3DFormat = v;
                                // Marks the 3D format as changed by the user, in addition to
                                // storing the value.
                                ch2.SetUserChangedFlag(BaseTypes.EUserChangedFlags.Video3D, true);
                                ChannelList._m.TryQuickChannelSave(ch2, ch2.m_ID, false);
                        }
                }
        }

       


        //---------------------------------

        public void IncreaseChannelCounter(BaseTypes.Channel ch)
        {
                if (ch != null)
                {
                        ch = ChannelList._m.FindChannel(ch.m_ID);
                        if (ch != null)
                        {
                                // Increments only while the result stays below 65535. For example,
                                // 65533 becomes 65534, and a counter of 65534 no longer changes.
                                if (ch.m_ChCounter + 1 < 65535)
                                {
                                        ch.m_ChCounter++;

                                        // save 
                                        ChannelList._m.TryQuickChannelSave(ch, ch.m_ID, false);

                                        // The popular-channels view is told about the click only
                                        // when the counter actually changed.
                                        MostPoularTreeView.stAfterChannelClick(ch);
                                }
                        }
                }
        }

    }
}

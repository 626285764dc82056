/*
 * Defines the user-invokable actions of the player, each a BaseAction subclass. Each one sets its
 * default key bindings and remote-control key name in its constructor, and reports a localized
 * caption, an EAction ID, a category and a command string. Execute does the work by calling shared
 * singletons: the engine, the current-channel store, the main UI API, the OSD manager and the
 * channel lists. Several actions override IsGoodKeyCode so that a key only counts while the UI is
 * in a suitable state. SwitchRecord does not record by itself; it re-dispatches through
 * ActionsManager by ID. ZoomIn owns the static zoom limits and the SetZoom routine that ZoomOut
 * also uses.
 */
using System;
using System.Linq;
using System.Text;

using BaseEngine;
using CPC.UI;
using CPC.UI.MenuPanels;

namespace CPC.Actions
{
	/// <summary>
	/// Stops the recording that is running in one graph. If there is no graph or nothing is
	/// recording, it silently does nothing.
	/// </summary>
	class StopRecord : CPC.Actions.BaseAction
	{
		public StopRecord()
		{
			// Unknown leaves the action without a default keyboard key, so it is reached by ID or
			// command string.
			this._BindKey_User = MyKeycode.Unknown;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_StopRecord");
		}

		public override EAction GetID()
		{
			return EAction.StopRecord;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Recorder;
		}

		public override string GetECommandString()
		{
			return "StopRecord";
		}

		public override void Execute(ExecuteParam prm)
		{
			Graph graph = prm.Graph;
			// The caller's graph takes priority. The engine's current graph is only the fallback
			// when ExecuteParam carries none.
			if (graph == null)
			{
				graph = Engines.Main.GetCurrentGraph();
			}
			if (graph != null) 
			{
				// A null result means this graph has no active recording, so nothing is stopped.
				// Recordings in other graphs are not looked at.
				RecordProcessID recordProcessID = graph.IsAnyRecordingInGraph();
				if (recordProcessID != null)
				{
					recordProcessID.Stop();
				}
			}
		}
	}
	/// <summary>
	/// Toggles recording: it stops the recording in the resolved graph if one exists, and otherwise
	/// starts one. Both halves are delegated to other actions by ID.
	/// </summary>
	class SwitchRecord : CPC.Actions.BaseAction
	{
		public SwitchRecord()
		{
			// On the visual-designer platform the user and OS bindings are swapped: the media
			// Record key becomes the user binding and R the OS one.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner)
			{
				this._BindKey_User = MyKeycode.MediaRecord;
				this._BindKey_OS = MyKeycode.R;
			}
			else
			{
				this._BindKey_User = MyKeycode.R;
				this._BindKey_OS = MyKeycode.MediaRecord;
			}
			this._RcKey = "Record";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Record");
		}

		public override EAction GetID()
		{
			return EAction.Record;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Recorder;
		}

		public override string GetECommandString()
		{
			return "Record";
		}

		public override void Execute(ExecuteParam prm)
		{
			Graph graph = prm.Graph;
			if (graph == null)
			{
				graph = Engines.Main.GetCurrentGraph();
			}
			// A null graph counts as "not recording", so with no graph at all the toggle always
			// goes to RecordNow.
			if (graph != null && graph.IsAnyRecordingInGraph() != null)
			{
				// Re-dispatching by ID runs the registered StopRecord/RecordNow actions, so their
				// own logic and checks apply rather than being copied here.
				ActionsManager._m.Execute(EAction.StopRecord);
			}
			else 
			{
				ActionsManager._m.Execute(EAction.RecordNow);
			}
		}
	}


	class SubtitlesAction : CPC.Actions.BaseAction
	{
		public SubtitlesAction()
		{
			this._RcKey = "Subtitles";
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Subtitles");
		}

		public override EAction GetID()
		{
			return EAction.Subtitles;
		}

		public override EActionType GetActionType()
		{
			return EActionType.SupportTV;
		}

		public override string GetECommandString()
		{
			return "Subtitle";
		}

		/// <summary>
		/// Does nothing when the engine reports subtitles as impossible. The subtitle menu opens
		/// only while the video panel is in Video2 mode; in any other mode the action is silently
		/// ignored.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (!(Engines.Main.Engine_IsSubtitlesPossible()))
			{
				return;
			}
			if (CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_VideoPanel_GetMode() == CPC.UI.EVideoPanelMode.Video2)
			{
				// Only the left panel switches, to the ChannelSubtitles menu. NoChange keeps the
				// video panel as it is.
				CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(ELeftPanelMode.Menu, EVideoPanelMode.NoChange, new MenuPanelInitParams(EMenuMode.ChannelSubtitles));
			}
		}
	}




	class UpdateCurrentChannelList : CPC.Actions.BaseAction
	{
		public UpdateCurrentChannelList()
		{
			this._BindKey_User = MyKeycode.Unknown;
		}

		

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_UpdateCurrentChannelList");
		}

		public override EAction GetID()
		{
			return EAction.UpdateCurrentChannelList;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "UpdateCurrentChannelList";
		}

		/// <summary>
		/// Queues a provider update that requests a fresh channel list for the provider of the
		/// current tree's first channel. Each missing link in the chain (list, tree, channel,
		/// provider) ends the action with an error beep and nothing is queued.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			ChList.ChannelTree ct;

			CPC.UI.UIChList.UiChannelList channelList;
			channelList = CPC.UI.UIChList.UiChannelList._AL2;
			if (channelList == null)
			{
				CpcApi.Owner.Beep_Error();
				return;
			}

			ct = channelList.GetCurrentTree();
			if (ct == null)
			{
				CpcApi.Owner.Beep_Error();
				return;
			}

			BaseTypes.Channel channel = null;
			// The first node of type ChannelIDby3 supplies the channel. For example, if the tree
			// holds a node of another type followed by two such nodes, the second node overall is
			// used.
			foreach (ChList.Node node in ct)
			{
				if (node.Type == ChList.Node.EType.ChannelIDby3)
				{
					channel = node.Channel;
					break;
				}
			}
			if (channel == null)
			{
				CpcApi.Owner.Beep_Error();
				return;
			}

			CPC.Providers.Provider provider;
			// The provider is found from the device ID inside the channel's ID, so every channel
			// of that device maps to the same provider.
			provider = CPC.Providers.ProvidersManager._m.FindProviderForDeviceID(channel.m_ID.m_DevID);
			if (provider == null)
			{
				CpcApi.Owner.Beep_Error();
				return;
			}

			ExchangeHub.UpdateProviderRequestParams rp;
			rp = new ExchangeHub.UpdateProviderRequestParams(ExchangeHub.Task.EForceMode.Default);
			rp.bNeedChannelList = true;
			// The provider fills rp.Result with the tasks it needs. Only after that are they
			// handed to the task manager, so the order of these two calls matters.
			provider.GetTaskListForProviderUpdate(rp);
			ExchangeHub.TaskManager._m.AddTasks(rp.Result);
		}

	}



	class Exit : CPC.Actions.BaseAction
	{
		public Exit()
		{
			this._BindKey_User = MyKeycode.Unknown;
			this._RcKey = "Exit";
			this.bGoodForNotPlayback = true;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Exit");
		}

		public override EAction GetID()
		{
			return EAction.Exit;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "Exit";
		}

		public override void Execute(ExecuteParam prm)
		{
			// Does not exit directly; it shows the close dialog and leaves the decision to it.
			CpcApi.UICOwner.CloseDialog_Show();
		}
	}
	class Sleep : CPC.Actions.BaseAction
	{
		public Sleep()
		{
			this._BindKey_User = MyKeycode.Sleep;
			this.bGoodForNotPlayback = true;
			this._RcKey = "Sleep";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Sleep");
		}

		public override EAction GetID()
		{
			return EAction.Sleep;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "Hibernate";
		}

		/// <summary>
		/// Refuses with the error sound while any recording is active, so sleeping cannot cut a
		/// recording short. The check is the static RecordProcessID query, not one limited to a
		/// single graph.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (RecordProcessID.IsAnyRecording())
			{
				UIC.UicApi.Owner.GetUiSoundApi().PlayError();
			}
			else 
			{
				CpcApi.Owner.System_Sleep();
			}
		}
	}

	class PowerOff : CPC.Actions.BaseAction
	{
		public PowerOff()
		{
			this._BindKey_User = MyKeycode.Power;
			this.bGoodForNotPlayback = true;
			this._RcKey = "Power Off";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_PowerOff");
		}

		public override EAction GetID()
		{
			return EAction.PowerOff;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "PowerOff";
		}

		/// <summary>
		/// Same guard as Sleep: any active recording blocks power-off with the error sound.
		/// Otherwise the ExitDialog option from UIOptions is passed through to the system power-off
		/// call.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (RecordProcessID.IsAnyRecording())
			{
				UIC.UicApi.Owner.GetUiSoundApi().PlayError();
			}
			else 
			{
				CpcApi.Owner.System_PowerOff(CPC.UIOptions.ExitDialog);
			}
		}
	}



	public class MeldaTraSwitch : CPC.Actions.BaseAction
	{
		public MeldaTraSwitch()
		{
			// The codes are OR-ed into one MyKeycode value. How that combined value is matched
			// against pressed keys is up to the base IsGoodKeyCode.
			this._BindKey_User = MyKeycode.SoftLeft | MyKeycode.SoftRight | MyKeycode.Back | MyKeycode.Num1 | MyKeycode.D | MyKeycode.CONTROL;
			this.bGoodForNotPlayback = true;
		}
		/// <summary>
		/// Returns fixed, non-localized strings: one for the AndroidTV platform and the other
		/// everywhere else.
		/// </summary>
		public override string GetCaption()
		{
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.AndroidTV)
			{
				return "GarroDor";
			}
			else 
			{
				return "MeldaTra";
			}
		}
		public override EAction GetID()
		{
			return EAction.MeldaTraSwitch;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}
		public override string GetECommandString()
		{
			return "MeldaTraSwitch";
		}
		public override void Execute(ExecuteParam prm)
		{
			UIC.UicApi.Owner.MeldaTra_Switch();

		}
	}



	class ChannelInfo : CPC.Actions.BaseAction
	{
		public ChannelInfo()
		{
			this._BindKey_OS = MyKeycode.Info;
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? MyKeycode.Notification : MyKeycode.I;
			
			this._RcKey = "Info";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_ChannelInfo");
		}

		public override EAction GetID()
		{
			return EAction.ChannelInfo;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "ChannelInfo";
		}

		/// <summary>
		/// A bound key is accepted only while the video panel is in Video2 mode, so the info key
		/// does nothing over menus, EPG or teletext.
		/// </summary>
		public override bool IsGoodKeyCode(MyKeycode key)
		{
			if (!base.IsGoodKeyCode(key))
			{
				return false;
			}

			if (CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_VideoPanel_GetMode() != EVideoPanelMode.Video2)
			{
				return false;
			}

			return true;
		}



		public override void Execute(ExecuteParam prm)
		{
			// Works as a toggle on the OSD tap mode: None shows the info panel and OSD hides it
			// again. Any other tap mode is left unchanged.
			switch (CPC.OSD.BaseOSDManager._mBase.GetCurrentTapMode())
			{
			case VideoTapMode.EVideoTapModeOSD.None:
				CPC.OSD.BaseOSDManager._mBase.OnManualShowInfoPanel(EAction.Unused);
				break;
			case VideoTapMode.EVideoTapModeOSD.OSD:
				CPC.OSD.BaseOSDManager._mBase.SwitchTapMode(VideoTapMode.EVideoTapModeOSD.None);
				break;
			default:
				break;
			}
		}
	}



	class SwitchToGuide : CPC.Actions.BaseAction
	{
		public SwitchToGuide()
		{
			this._BindKey_OS = MyKeycode.GamepadView;
			// In the visual designer the user key comes from the customization manager's default
			// guide key, cast to MyKeycode. Elsewhere it is G.
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? (MyKeycode)CPC.Customization.Manager.Current.GetDefault_GuideKey() : MyKeycode.G;

			this.bGoodForNotPlayback = true;
			this._RcKey = "EPG";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Guide");
		}

		public override EAction GetID()
		{
			return EAction.SwitchToGuide;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "EPG";
		}

		/// <summary>
		/// The guide key is accepted in Video2, in either radio layout (RadioOnRight, RadioOnTop2)
		/// and in any EPG panel. That last case lets the same key close the guide again.
		/// </summary>
		public override bool IsGoodKeyCode(MyKeycode key)
		{
			if (!base.IsGoodKeyCode(key))
			{
				return false;
			}
			EVideoPanelMode vpm;
			vpm = CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_VideoPanel_GetMode();
			return (vpm == EVideoPanelMode.Video2) || (vpm == EVideoPanelMode.RadioOnRight) || vpm == EVideoPanelMode.RadioOnTop2 || VideoPanelMode.IsEpgPanel(vpm);
		}

		public override void Execute(ExecuteParam prm)
		{
			EVideoPanelMode vpm;
			vpm = CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_VideoPanel_GetMode();

			// Pressing the guide key while an EPG panel is showing returns to the channel instead
			// of reopening the guide.
			if (VideoPanelMode.IsEpgPanel(vpm))
			{
				LastChannel.BackToChannelClick();
				return;
			}

			bool bBackup;
			// bBackup is false only for the radio-on-top layout, which gets its own EPG mode; every
			// other mode takes the EPG mode from EpgGridSettings.
			bBackup = vpm != EVideoPanelMode.RadioOnTop2;

			CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(ELeftPanelMode.ChannelList_EPG, bBackup ? EpgGridSettings.EpgMode : EVideoPanelMode.RadioOnTop2EPG, null);
		}
	}

	class SwitchToHistory : CPC.Actions.BaseAction
	{
		public SwitchToHistory()
		{
			this.bGoodForNotPlayback = true;
			this._BindKey_User = MyKeycode.Unknown;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("History");
		}

		public override EAction GetID()
		{
			return EAction.SwitchToHistory;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "SwitchToHistory";
		}

		public override void Execute(ExecuteParam prm)
		{
			// Only the left panel changes, to the history list. NoChange keeps the current video
			// panel.
			CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(ELeftPanelMode.ChannelList_History, EVideoPanelMode.NoChange, null);
		}
	}

	public class SwitchToFavorites : CPC.Actions.BaseAction
	{
		public SwitchToFavorites()
		{
			this.bGoodForNotPlayback = true;
			this._BindKey_User = MyKeycode.Unknown;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("ChannelListCaption_Favorites");
		}

		public override EAction GetID()
		{
			return EAction.SwitchToFavorites;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "SwitchToFavorites";
		}

		public override void Execute(ExecuteParam prm)
		{
			DoSeelectList();
		}

		/// <summary>
		/// Public and static so that other code can run the same favorites selection without an
		/// action instance. It asks the channel list to select the favorites file for index 0. On
		/// success it shows the TV channel list; on failure it only beeps and the UI stays as it
		/// was.
		/// </summary>
		public static void DoSeelectList()
		{
			if (ChList.ChannelList._m.SelectList(ChList.FavoritesTreeView.GetFileName(0), false))
			{
				MenuPanelFunctions.ShowTvChannelList();
			}
			else 
			{
				CpcApi.Owner.Beep_Error();
			}
		}
	}

	class Tetelext : CPC.Actions.BaseAction
	{
		public Tetelext()
		{
			// The user key is TvTeletext in the visual designer and T elsewhere. No OS key is set
			// here.
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? MyKeycode.TvTeletext : MyKeycode.T;
			this.bGoodForNotPlayback = true;
			this._RcKey = "Teletext";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Teletext");
		}

		public override EAction GetID()
		{
			return EAction.Tetelext;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "Teletext";
		}

		/// <summary>
		/// A bound key is accepted only when a current channel exists and carries a teletext PID
		/// above zero. A PID of 0 or below counts as having no teletext.
		/// </summary>
		public override bool IsGoodKeyCode(MyKeycode key)
		{
			if (!base.IsGoodKeyCode(key))
			{
				return false;
			}

			BaseTypes.Channel channel;
			channel = Engines.CurrentChannelStore.Engine_GetCurrentChannel();
			if (channel == null)
			{
				return false;
			}

			if (channel.GetTeletextPid() <= 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Toggles teletext. From Teletext mode it returns to Video2 with no left panel; from any
		/// other mode it opens the teletext view together with its menu.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (UIC.UIManager.MainUIManager._m.IUIMainApi_VideoPanel_GetMode() == EVideoPanelMode.Teletext)
			{
				UIC.UIManager.MainUIManager._m.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.Video2, new MenuPanelInitParams());
			}
			else 
			{
				UIC.UIManager.MainUIManager._m.IUIMainApi_SwitchMode(ELeftPanelMode.TeletextMenu, EVideoPanelMode.Teletext, new MenuPanelInitParams());
			}
		}
	}

	class ContextMenu : CPC.Actions.BaseAction
	{
		public ContextMenu()
		{
			this.bGoodForNotPlayback = true;

			// The bindings are chosen per platform. On UWP: gamepad Menu plus O. In the visual
			// designer: only a user Menu key, and the OS binding is not set here. Elsewhere: right
			// mouse button plus O.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcUWP)
			{
				this._BindKey_OS = MyKeycode.GamepadMenu;
				this._BindKey_User = MyKeycode.O;
			}
			else
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner)
				{
					this._BindKey_User = MyKeycode.Menu;
				}
				else
				{
					this._BindKey_OS = MyKeycode.RightButton;
					this._BindKey_User = MyKeycode.O;
				}

			this._RcKey = "Main";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Menu");
		}

		public override EAction GetID()
		{
			return EAction.ContextMenu;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "ShowOSDMainMenu";
		}

		/// <summary>
		/// Widens the base check: besides the bound keys, any key that MyKeycodes.IsMenuKey reports
		/// as a menu key also opens the context menu.
		/// </summary>
		public override bool IsGoodKeyCode(MyKeycode key)
		{
			if (base.IsGoodKeyCode(key))
			{
				return true;
			}

			if (MyKeycodes.IsMenuKey(key))
			{
				return true;
			}
			return false;
		}

		public override void Execute(ExecuteParam prm)
		{
			CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_DoContextMenu(); 
		}
	}

	class ChannelList : CPC.Actions.BaseAction
	{
		public ChannelList()
		{
			this.bGoodForNotPlayback = true;
			// The visual designer gets no default user key for the channel list; other platforms
			// use L.
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? MyKeycode.Unknown : MyKeycode.L;
			this._RcKey = "ChannelList";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_ChannelList");
		}

		public override EAction GetID()
		{
			return EAction.ChannelList;
		}

		public override EActionType GetActionType()
		{
			return EActionType.ChannelList;
		}

		public override string GetECommandString()
		{
			return "ChannelList";
		}

		public override void Execute(ExecuteParam prm)
		{
			MenuPanelFunctions.ShowTvChannelList();
		}
	}
	class Pause : CPC.Actions.BaseAction
	{
		public Pause()
		{
			// The bindings are chosen per platform. On UWP: gamepad X plus Play/Pause. In the
			// visual designer: only Play/Pause as the user key. Elsewhere: Play/Pause as the OS
			// key and Space as the user key.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcUWP)
			{
				this._BindKey_OS = MyKeycode.ButtonX;
				this._BindKey_User = MyKeycode.MediaPlayPause;
			}
			else
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner)
				{
					this._BindKey_User = MyKeycode.MediaPlayPause;
				}
				else
			{
				this._BindKey_OS = MyKeycode.MediaPlayPause;
				this._BindKey_User = MyKeycode.Space;
			}
			this._RcKey = "Pause";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Pause");
		}

		public override EAction GetID()
		{
			return EAction.Pause;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Timeshift;
		}

		public override string GetECommandString()
		{
			return "Pause";
		}

		/// <summary>
		/// Separate Play and Pause media keys are accepted as well as the bound keys, so all of
		/// them reach this single action.
		/// </summary>
		public override bool IsGoodKeyCode(MyKeycode key)
		{
			return base.IsGoodKeyCode(key)
			|| key == MyKeycode.MediaPlay
			|| key == MyKeycode.MediaPause;
		}

		/// <summary>
		/// Does nothing when hybrid timeshift is disabled. Otherwise it pauses timeshift and then
		/// notifies the OSD, passing EAction.Unused and 0, so the OSD updates after the pause has
		/// been applied.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (Engines.HybridTimeShift._m.Enabled == false)
			{
				return;
			}
			Engines.HybridTimeShift._m.Pause();
			CPC.OSD.BaseOSDManager._mBase.OnTimeshiftEvent(false, EAction.Unused, 0);
		}
	}



	class Stop : CPC.Actions.BaseAction
	{
		public Stop()
		{
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? MyKeycode.MediaStop : MyKeycode.Space;
			this._RcKey = "Stop";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Stop");
		}

		public override EAction GetID()
		{
			return EAction.Stop;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Timeshift;
		}

		public override string GetECommandString()
		{
			return "Stop";
		}

		/// <summary>
		/// Acts only while playback parameters exist, meaning something is playing. It stops the
		/// current channel by setting it with the stop-current parameters.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (Engines.CurrentChannelStore.GetCurrentPlaybackParams() != null)
			{
				Engines.Main.SetCurrentChannel(Engines.SetChannelParams.ParamsForStopCurrent());
				CPC.UI.IUIMainApi control = CpcApi.UICOwner.GetMainActivityApi();
				// If the channel context menu was open, it is replaced by the TV channel list, so
				// the context menu is not left open after playback stops.
				if (control.IUIMainApi_GetMenuMode() == ELeftPanelMode.Menu && control.IUIMainApi_GetMenuSubMode() == EMenuMode.ChannelContext)
				{
					MenuPanelFunctions.ShowTvChannelList();
				}
			}
		}
	}


	public class TimeshiftLeft : CPC.Actions.BaseAction
	{
		public TimeshiftLeft()
		{
			this._BindKey_User = MyKeycode.MediaStepBackward;
			this._BindKey_OS = MyKeycode.MediaRewind;
			this._RcKey = "Rewind";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Previous");
		}

		public override EAction GetID()
		{
			return EAction.TimeshiftLeft;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Timeshift;
		}

		public override string GetECommandString()
		{
			return "PlaybackPrev";
		}

		/// <summary>
		/// The current graph is cast directly to BaseXtvGraph2, so it must be that type or null. A
		/// graph of another type would make the cast throw InvalidCastException.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			BaseEngineCP.BaseXtvGraph2 sender;
			sender = (BaseEngineCP.BaseXtvGraph2)CPC.Engines.Main.GetCurrentGraph();

			// Seeking is allowed when there is no graph or the graph is not recording. During a
			// recording it only beeps. The OSD receives this action's ID so it can tell which seek
			// was asked for.
			if (sender == null || sender.IsAnyRecordingInGraph() == null)
			{
				CPC.OSD.BaseOSDManager._mBase.OnTimeshiftEvent(false, this.GetID(), 0);
			}
			else 
			{
				CpcApi.Owner.Beep_Error();
			}

		}
	}

	class TimeshiftRight : CPC.Actions.BaseAction
	{
		public TimeshiftRight()
		{
			this._BindKey_User = MyKeycode.MediaStepForward;
			this._BindKey_OS = MyKeycode.MediaFastForward;
			this._RcKey = "Forward";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_Next");
		}

		public override EAction GetID()
		{
			return EAction.TimeshiftRight;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Timeshift;
		}

		public override string GetECommandString()
		{
			return "PlaybackNext";
		}

		/// <summary>
		/// Same flow as TimeshiftLeft; only the ID passed to the OSD differs, and that selects the
		/// forward step.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			BaseEngineCP.BaseXtvGraph2 sender;
			sender = (BaseEngineCP.BaseXtvGraph2)CPC.Engines.Main.GetCurrentGraph();

			if (sender == null || sender.IsAnyRecordingInGraph() == null)
			{
				CPC.OSD.BaseOSDManager._mBase.OnTimeshiftEvent(false, this.GetID(), 0);
			}
			else
			{
				CpcApi.Owner.Beep_Error();
			}
		}
	}

	class TimeshiftStart : CPC.Actions.BaseAction
	{
		public TimeshiftStart()
		{
			this._BindKey_User = MyKeycode.MediaPrevious;
			this._BindKey_User = MyKeycode.MediaSkipBackward;
			this._RcKey = "Replay";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_SkipBackward");
		}

		public override EAction GetID()
		{
			return EAction.TimeshiftStart;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Timeshift;
		}

		public override string GetECommandString()
		{
			return "PlaybackFirst";
		}

		/// <summary>
		/// Same recording guard as the other timeshift actions. The TimeshiftStart ID asks the OSD
		/// to jump to the start of the timeshift buffer.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			BaseEngineCP.BaseXtvGraph2 sender;
			sender = (BaseEngineCP.BaseXtvGraph2)CPC.Engines.Main.GetCurrentGraph();

			if (sender == null || sender.IsAnyRecordingInGraph() == null)
			{
				CPC.OSD.BaseOSDManager._mBase.OnTimeshiftEvent(false, this.GetID(), 0);
			}
			else
			{
				CpcApi.Owner.Beep_Error();
			}
		}
	}

	class TimeshiftEnd : CPC.Actions.BaseAction
	{
		public TimeshiftEnd()
		{
			// The OS key is MediaNext and the user key MediaSkipForward; this class sets both
			// bindings.
			this._BindKey_OS = MyKeycode.MediaNext;
			this._BindKey_User = MyKeycode.MediaSkipForward;
			this._RcKey = "Skip";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_SkipForward");
		}

		public override EAction GetID()
		{
			return EAction.TimeshiftEnd;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Timeshift;
		}

		public override string GetECommandString()
		{
			return "PlaybackLast";
		}

		/// <summary>
		/// Same recording guard as the other timeshift actions. The TimeshiftEnd ID asks the OSD to
		/// jump to the end of the buffer.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			BaseEngineCP.BaseXtvGraph2 sender;
			sender = (BaseEngineCP.BaseXtvGraph2)CPC.Engines.Main.GetCurrentGraph();

			if (sender == null || sender.IsAnyRecordingInGraph() == null)
			{
				CPC.OSD.BaseOSDManager._mBase.OnTimeshiftEvent(false, this.GetID(), 0);
			}
			else
			{
				CpcApi.Owner.Beep_Error();
			}
		}
	}




	public class UICActionsHelperFunctions
	{
		/// <summary>
		/// Runs only when HybridTimeShift reports IsFile2; otherwise it returns false and touches
		/// nothing. In that mode it always returns true, after closing the finished graph and
		/// moving playback to the next channel or stopping everything.
		/// </summary>
		public static bool DoAfterFinishFilder(BaseEngine.GraphID graphID)
		{
			if (CPC.Engines.HybridTimeShift._m.IsFile2)
			{
				// удаляем граф если он прекратил проигрывание, а чего его крутить объект
				BaseEngine.Graph graph;
				graph = EngineWrapper.ProgEngineWrapper.Owner.FindGraphByID(graphID);

			
				if (graph != null)
				{
					// The manual recording is stopped before graph.Close(), so the recording
					// process is ended while its graph still exists.
					RecordProcessID record;
					record = graph.GetManualRecordProcessID();
					if (record != null)
					{
						record.Stop();
					}

					graph.Close();
				}


				ChList.ChannelTree ct = ChList.ChannelList._m.GetCurrentTree();
				ChList.Node node = CPC.UI.UIChList.State.CurrentNode;

				if (node != null)
				{
					// The next node is taken globally across the current tree, starting from the
					// UI's current node. A null current node, or no node after it, leads to the
					// stop-all branch.
					node = ct.GetGlobalNextNode(node);
				}
				if (node != null)
				{
					// The channel switch is posted to run asynchronously on the UI thread, so it
					// happens after this method returns. The stop-all branch below, by contrast,
					// runs synchronously.
					CpcApi.Owner.Threads_AlwaysAsyncUIRun(delegate { Engines.Main.SetCurrentChannel(new Engines.SetChannelParams(node, false)); });
					return true;
				}
				else 
				{
					Engines.Main.SetCurrentChannel(Engines.SetChannelParams.ParamsForStopAll());
					return true;
				}
			}
			return false;
		}
	}




	public class ZoomIn : CPC.Actions.BaseAction
	{
		/// <summary>
		/// Zoom values are percentages shared with ZoomOut: a step of 2, accepted by SetZoom only
		/// in the inclusive range 70–250.
		/// </summary>
		public static int ZoomStep = 2;
		public static int ZoomMax = 250;
		public static int ZoomMin = 70;

		public ZoomIn()
		{
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? MyKeycode.ZoomIn : MyKeycode.NumpadAdd;
			this._BindKey_OS = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcUWP) ? MyKeycode.NearOs3 : (MyKeycode.CONTROL | MyKeycode.NumpadAdd);
			this._RcKey = "Zoom In";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_ZoomIn");
		}

		public override EAction GetID()
		{
			return EAction.ZoomIn;
		}

		public override EActionType GetActionType()
		{
			return EActionType.VideoFrame;
		}

		public override string GetECommandString()
		{
			return "ZoomIn";
		}

		/// <summary>
		/// A UI zoom gets the first chance. Only when TryDoUiZoom does not handle the key is the
		/// video zoomed. Outside the OSD zoom mode, video zoom also needs a known status that is
		/// playing or buffering.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (ActionsManager.TryDoUiZoom(true))
			{
				return;
			}

			CPC.Engines.GraphStatusCPC status;
			status = CPC.Engines.GraphStatusCPC.g_CurrentStatus;

			if (CPC.OSD.BaseOSDManager._mBase.IsZoom() == false)
			{
				if (status == null)
					return;

				if (status.IsPlaybackOrBuffering == false)
					return;
			}

			if (Engines.Main.g_IVideoWindow == null)
			{
				return;
			}

			int zoom = Engines.Main.g_IVideoWindow.IVideoWindow_GetZoom() + ZoomStep;

			// Only the upper bound is clamped. For example, 249+2=251 becomes 250, and at 250 the
			// result stays 250. A current zoom below 70, such as 60+2=62, still fails SetZoom's
			// range check.
			zoom = Math.Min(ZoomMax, zoom);

			SetZoom(zoom);
		}

		/// <summary>
		/// Rejects values outside 70–250 and returns false with no side effects. Otherwise it
		/// records the value on the current channel and saves it, applies it to the video window
		/// only when it differs from the window's zoom, and then notifies the OSD. It returns true
		/// even when no video window exists.
		/// </summary>
		public static bool SetZoom(int percent)
		{
			if (percent < ZoomMin || percent > ZoomMax)
			{
				return false;
			}

			Engines.Log.WriteLine("Zoom " + percent.ToString());

			// запомним значение для конкретного канала
			BaseTypes.Channel ch;
			ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();

			if (ch != null)
			{
				// The channel is saved even when the window already shows this zoom, so a clamped
				// repeat such as 250 is still written.
				ch.m_Zoom = percent;

				CPC.ChList.ChannelList._m.TryQuickChannelSave(ch, ch.m_ID, false);
			}


			if (CPC.Engines.Main.g_IVideoWindow != null
			&& CPC.Engines.Main.g_IVideoWindow.IVideoWindow_GetZoom() != percent)
			{
				CPC.Engines.Main.g_IVideoWindow.IVideoWindow_SetZoom(percent);

				CPC.OSD.BaseOSDManager._mBase.OnZoomChanged();
			}


			return true;
		}



		public static int GetZoom()
		{
			if (CPC.Engines.Main.g_IVideoWindow != null)
				return CPC.Engines.Main.g_IVideoWindow.IVideoWindow_GetZoom();
			// Reports 100 when there is no video window, so callers always get a value.
			return 100;
		}

	}

	class ZoomOut : CPC.Actions.BaseAction
	{
		public ZoomOut()
		{
			this._BindKey_User = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcVisualDesigner) ? MyKeycode.ZoomOut : MyKeycode.NumpadSubtract;
			this._BindKey_OS = (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.CpcUWP) ? MyKeycode.NearOs2 : (MyKeycode.CONTROL | MyKeycode.NumpadSubtract);
			this._RcKey = "Zoom out";
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Action_ZoomOut");
		}

		public override EAction GetID()
		{
			return EAction.ZoomOut;
		}

		public override EActionType GetActionType()
		{
			return EActionType.VideoFrame;
		}

		public override string GetECommandString()
		{
			return "ZoomOut";
		}

		/// <summary>
		/// Mirror of ZoomIn.Execute, stepping down and using ZoomIn's shared limits and SetZoom.
		/// </summary>
		public override void Execute(ExecuteParam prm)
		{
			if (ActionsManager.TryDoUiZoom(false))
			{
				return;
			}

			CPC.Engines.GraphStatusCPC status;
			status = CPC.Engines.GraphStatusCPC.g_CurrentStatus;

			if (CPC.OSD.BaseOSDManager._mBase.IsZoom() == false)
			{
				if (status == null)
					return;

				if (status.IsPlaybackOrBuffering == false)
					return;
			}

			if (Engines.Main.g_IVideoWindow == null)
			{
				return;
			}

			int zoom = Engines.Main.g_IVideoWindow.IVideoWindow_GetZoom() - ZoomIn.ZoomStep;

			// Only the lower bound is clamped. For example, 71-2=69 becomes 70. A current zoom
			// above 250, such as 260-2=258, is rejected by SetZoom.
			zoom = Math.Max(ZoomIn.ZoomMin, zoom);

			Actions.ZoomIn.SetZoom(zoom);
		}
	}
}

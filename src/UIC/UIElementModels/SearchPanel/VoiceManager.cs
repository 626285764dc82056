using System;
using System.Text;
using static UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.AppWindows;

namespace UIC.UIElementModels.SearchPanel {
#if DUPLICATE // built from src/UIC/Managers/VoiceManager.cs (UIC.Managers.VoiceManager)
	/// <summary>
	/// Single shared instance; only one voice request can be active at a time, guarded by
	/// InProcess.
	/// </summary>
	public class VoiceManager
	{
		public static VoiceManager _m = new VoiceManager();

		private bool _InProcess;
		public bool InProcess { get { return _InProcess; } }

		/// <summary>
		/// Only a real change of state is passed on, so each BeginSomeProcess is matched by exactly
		/// one EndSomeProcess.
		/// </summary>
		private void SetInProcess(bool inProcess)
		{
			if (_InProcess == inProcess)
				return;

			_InProcess = inProcess;

			if (inProcess)
			{
				AppWindowsManager.MainWindow.AutoHideLeftSide.BeginSomeProcess(this);
			}
			else
			{
				AppWindowsManager.MainWindow.AutoHideLeftSide.EndSomeProcess(this);
				AppWindowsManager.MainWindow.AutoHideLeftSide.OnKeyEvent();
			}
		}

		public enum ERecognizedResult {
			Final,
			Intermediate,
			Error
		}

		public delegate void OnReceiveRecognizedTextHandler(ERecognizedResult result, string text);
		private bool _OldMuteValue;

		private UIC.UIElementModels.SearchPanel.SearchTextPanelModel2 _SearchTextPanelModel;

		public bool RequestVoiceToText(UIC.UIElementModels.SearchPanel.SearchTextPanelModel2 searchTextPanelModel)
		{
			if (_InProcess)
				return false;
			_SearchTextPanelModel = searchTextPanelModel;
			SetInProcess(true);
			// The previous mute state is saved so that unmuting later only happens if audio was
			// not already muted before the request.
			_OldMuteValue = CPC.Engines.Audio._m.bMute;
			CPC.Engines.Audio._m.bMute = true;
			try
			{
				if (VoiceToText.Request())
				{
					if (CPC.Customization.GlobalCPC.CpcPlatform!=CPC.Customization.ECpcPlatform.Mobile)
						searchTextPanelModel.SetVoiceSearchModeForTextBox(true);
				}
				else
				{
					if(!_OldMuteValue)
						CPC.Engines.Audio._m.bMute = false;
					SetInProcess(false);
				}
			}
			catch(Exception e)
			{
				MessageBox.ShowErrorMessageBox(CPC.Loc.g.GetString("No microphone present"), AppWindowsManager.DefaultDialogWindow);
				CPC.UILog.Log("RequestVoiceToText Error!\r\n" + e.ToString());
			}
			return true;
		}

		public void Stop()
		{
			VoiceToText.Request();
			if (CPC.Customization.GlobalCPC.CpcPlatform!=CPC.Customization.ECpcPlatform.Mobile)
				_SearchTextPanelModel.SetVoiceSearchModeForTextBox(false);
			SetInProcess(false);
		}

		
		/// <summary>
		/// Intermediate results only forward text; Final and Error end the session, restore audio
		/// and leave voice mode.
		/// </summary>
		public void OnVoiceRecognizedText(ERecognizedResult result, string text)
		{
			// A result arriving after the session has ended is logged and not forwarded.
			if (!_InProcess)
			{
				CPC.UILog.Log("OnVoiceRecognizedText in second time?");
			}
			else
			{
				if (result != ERecognizedResult.Intermediate)
				{
					if (!_OldMuteValue)
						CPC.PlatformDepended.Sync.UIRunAsync(()=> {
							CPC.Engines.Audio._m.bMute = false;
						});
					SetInProcess(false);
					if (CPC.Customization.GlobalCPC.CpcPlatform!=CPC.Customization.ECpcPlatform.Mobile)
						CPC.PlatformDepended.Sync.UIRunAsync(()=> {
							if (_SearchTextPanelModel != null)
								_SearchTextPanelModel.SetVoiceSearchModeForTextBox(false);
						});
				} 
				if (_SearchTextPanelModel != null)
					_SearchTextPanelModel.OnVoiceRecognizedText(result, (text == null) ? "" : text);
			}
			// This runs even when not in process, so any late final result also drops the panel
			// reference.
			if (result != ERecognizedResult.Intermediate)
				_SearchTextPanelModel = null;
		}

		public static bool IsPossible()
		{
			return VoiceToText.IsPossible();
		}

	}
#endif
}

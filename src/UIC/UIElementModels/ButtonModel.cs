/*
 * Button model that calls an optional handler on click and passes caption, tooltip, visibility and
 * enabled state to a view made by the view factory. On the ProgTVWindows platform a button flagged
 * as special custom gets no view: its caption is kept for GetSpecialCaption and it registers
 * itself as the panel's _SpecialCustomButton, so the view setters do nothing for it.
 * OptionsDisableTvSourceButton2 passes the special flag; after a confirmation message box it
 * disables the wrapped device, tells the result action false and, after a short delay, goes back.
 */
using CPC.Customization;
using System;
using UIC.DialogPanels;
using UIC.LeftSide;
using System.Threading;
using static CPC.Loc;
using ProvidersEngine;
using Providers.Devices;
using Providers;
using System.Threading.Tasks;

namespace UIC.UIElementModels
{
	public class ButtonModel : UIElementBaseModel
	{
		IOptionsButtonView _View;
		EventHandler _EventHandler;

		string _SpecialCustomCaption = null;

		public bool _IsRightSideIfNeeded = false;
		//===================================================
		public ButtonModel(BaseDlgPanel context, IGroup group, string caption, string tooltip, EventHandler ev, bool isSpecialCustom = false, bool isRightSide = false) : base(context)
		{
			_IsRightSideIfNeeded = isRightSide;
			_EventHandler = ev;
			// Only this platform turns the special flag into a caption-only button; elsewhere a
			// normal view is built.
			if (isSpecialCustom && GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.ProgTVWindows)
			{
				_SpecialCustomCaption = caption;
				context._SpecialCustomButton = this;
			}
			else
			{
				_View = UIElementModelsViewCreator.Factory.CreateButtonView(group, this);
				_View.IOptionsButtonView_SetCaption(caption);
				_View.IOptionsButtonView_SetTooltip(tooltip);
			}
		}

		public virtual string GetSpecialCaption()
		{
			return _SpecialCustomCaption;
		}

		//===================================================
		public override void SetVisible(bool v)
		{
			if (_View != null) _View.IOptionsButtonView_SetVisible(v);
		}
		//===================================================
		public override void SetEnabled(bool v)
		{
			if (_View != null) _View.IOptionsButtonView_SetEnabled(v);
		}

		//===================================================
		public void SetToolTip(string s)
		{
			if (_View != null) _View.IOptionsButtonView_SetTooltip(s);
		}

		//===================================================
		public void SetCaption(string s)
		{
			if (_View != null) _View.IOptionsButtonView_SetCaption(s);
		}

		//===================================================
		public virtual void OnClick()
		{
			// The handler gets this button as sender and null event arguments.
			if (_EventHandler != null) _EventHandler(this, null);
		}

		public void RequestFocus()
		{
			_View.IOptionsButtonView_RequestFocus();
		}
	}
}

///////////////////////////////////////////////////////////////////////////////

namespace UIC.UIElementModels
{
	class OptionsDisableTvSourceButton2 : ButtonModel
	{
		DeviceInfoWrapper _DeviceWrapper;
		DialogResultAction _ResultAction;

		//===================================================
		public OptionsDisableTvSourceButton2(BaseDlgPanel context, DeviceInfoWrapper devWrapper, DialogResultAction ra) :
			base(context, context.Creator.RootGroup, g.GetString("Disable of a source"), null, null, true)
		{
			_ResultAction = ra;
			// With no device there is nothing to disable, so the button is hidden.
			if (devWrapper == null)
			{
				_DeviceWrapper = null;
				SetVisible(false);
			}
			else
			{
				_DeviceWrapper = devWrapper;
				// A device that is already disabled and has no provider registered for its ID also
				// hides the button.
				if (!_DeviceWrapper.Enabled && ProvidersManager._m.StrictFindProviderForDeviceID(devWrapper.m_ID.m_ID) == null)
				{
					SetVisible(false);
				}
			}
		}//OptionsDisableTvSourceButton2()

		//===================================================
		public override void OnClick()
		{
			// OnDisableOk is passed to the message box as its callback.
			PopupDialogs.MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), g.GetString("Do you want to disable of source"), OnDisableOk, _Context.OwnerAppWindow);
		}//void OnClick()

		//===================================================
		private void OnDisableOk()
		{
			// The disabling work is posted to the UI thread and does not run inside the message
			// box callback.
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				OnDisableOkAsync();
			});
		} //OnDisableOk()

		//===================================================
		private void OnDisableOkAsync()
		{
			DisableDevice(_Context.OwnerAppWindow, _DeviceWrapper);
			if (_ResultAction != null)
			{
				_ResultAction.Action(false);
			}
			// The Back navigation waits 200 ms on a pool thread and is then posted to the UI
			// thread, so it runs after the disable call and the result action.
			Task.Run(delegate
			{
				Thread.Sleep(200);
				CPC.PlatformDepended.Sync.UIRunAsync(delegate
				{
					_Context.OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.Normal, AppWindows.ELeftSideDialogButton.Cancel, false);
				});
			});
		}//OnDisableOkAsync()

		//===================================================
		public static bool DisableDevice(AppWindows.AppWindow w, DeviceInfoWrapper devInfo)
		{
			// Returns false for a null device. Otherwise it marks the device disabled, shows the
			// waiting cursor around the dialog-state call, and returns true.
			if (devInfo != null)
			{
				devInfo.Enabled = false;
				w.MouseManager.SetWaitingCursor(true);
				DialogPanels.TVSourcesDlgPanel.TvSourcesDialogState._m.DisableDevice(devInfo.m_ID.m_ID);
				w.MouseManager.SetWaitingCursor(false);
				return true;
			}
			else return false;
		}//DisableDevice

	}
}

/*
 * Update indicator buttons driven by one shared manager, _m. Each button registers in its
 * constructor and unregisters in OnDestroy. While any buttons are registered, the manager polls
 * task state every 500 ms on a timer thread and switches between None, Updating and Report. Only
 * the registered button with the highest OwnerPriority shows the current mode; the rest are set to
 * None. A button updates _bEnabled right away but posts its view changes to the UI thread, because
 * the manager calls it from the timer thread. Report persists only while reports exist and the
 * last finish is under 8 seconds old.
 */
namespace UIC.UIElementModels.TopButtons
{
	///////////////////////////////////////////
	public class TopButtonUpdateInd : TopButtonBase
	{
		/// <summary>
		/// Compared by the manager: the highest value shows the indicator, and on a tie the button
		/// registered earliest wins.
		/// </summary>
		public int OwnerPriority;

		// Owner priority flags; the button with the highest sum shows the indicator.
		public static class AC
		{
			/// <summary>
			/// Being 1 and 2, the flags add without overlap, so an owner with both (3) outranks an
			/// owner with either one.
			/// </summary>
			public const int OnlyChannels = 1;
			public const int OsdToolbar = 2;
		}

		/////////////////////////////////////////
		public TopButtonUpdateInd(IGroup group, TopButtonsParams prms, int ownerPriority) : base(group, prms)
		{
			OwnerPriority = ownerPriority;

			// The button starts hidden; AddButton then hands it the manager's current mode.
			_bEnabled = false;
			ApplyVisible();

			// Must be balanced by OnDestroy, or the manager keeps the button and keeps polling.
			UpdateIndManager._m.AddButton(this);
		}

		/////////////////////////////////////////
		override public void OnDestroy()
		{
			UpdateIndManager._m.RemoveButton(this);
		}

		/////////////////////////////////////////
		public override string GetImageName()
		{
			// In None mode the update image is still returned, though the button is hidden then.
			switch(UpdateIndManager._m._Mode)
			{
			case UpdateIndManager.EMode.Report:	return("menu_ind_report");
			case UpdateIndManager.EMode.Updating:	return("menu_ind_update");
			}
			return("menu_ind_update");
		}

		/////////////////////////////////////////
		public override string GetToolTipText()
		{
			switch(UpdateIndManager._m._Mode)
			{
			case UpdateIndManager.EMode.Report:	return(ExchangeHub.TaskManager._m.GetStateText());
			case UpdateIndManager.EMode.Updating:	return(ExchangeHub.TaskManager._m.GetStateText());
			}
			// In None mode there is no tooltip.
			return"";
		}

		/////////////////////////////////////////
		public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode p, UIC.RightSide.ERightSideMode vmp)
		{
		}

		/////////////////////////////////////////
		internal void UpdateToolTipText()
		{
			// Called by the manager on each tick while processes are running, so the task state
			// text stays current.
			_TopButtonView.ITopButtonView_ToolTipTextAsync();
		}

		/////////////////////////////////////////
		internal void SetMode(UpdateIndManager.EMode mode)
		{
			// _bEnabled changes immediately; the image and visibility updates are queued to the UI
			// thread, since this runs from the manager's timer callback.
			switch(mode)
			{
				case UpdateIndManager.EMode.None:
					_bEnabled = false;
					CPC.PlatformDepended.Sync.UIRunAsync(
						()=>{ApplyVisible();});
					break;
				case UpdateIndManager.EMode.Report:
					_bEnabled = true;
					CPC.PlatformDepended.Sync.UIRunAsync(
						()=>{_TopButtonView.ITopButtonView_UpdateImage(false); ApplyVisible(); });
					break;
				case UpdateIndManager.EMode.Updating:
					_bEnabled = true;
					CPC.PlatformDepended.Sync.UIRunAsync(
						()=>{_TopButtonView.ITopButtonView_UpdateImage(false); ApplyVisible(); });
					break;
			}
		}

		/////////////////////////////////////////
		public override void OnClick()
		{
			// In None mode a click does nothing.
			switch(UpdateIndManager._m._Mode)
			{
			case UpdateIndManager.EMode.Report:
			case UpdateIndManager.EMode.Updating:
					// Opens the updating status screen on the left and leaves the right side
					// unchanged; while the header is hidden, the timer then sets the indicator to
					// None.
					_ButtonBaseParams.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.UpdatingStatus, RightSide.ERightSideMode.NoChange, new UIC.DialogPanels.DlgPanelInitParams());
				break;
			}
		}
	}

	/////////////////////////////////////////
	class UpdateIndManager
	{
		/// <summary>
		/// The window after the last finish during which finished reports keep the Report indicator
		/// shown.
		/// </summary>
		static System.TimeSpan			MAX_DELAY_FOR_REPORT_IND = System.TimeSpan.FromSeconds(8);
		/// <summary>
		/// Set each time Report mode is entered.
		/// </summary>
		System.DateTime					_ReportStartTime;
		/// <summary>
		/// The window polled by the timer: the one from the most recently added button, or from the
		/// last remaining button after a removal. Null when no buttons are registered.
		/// </summary>
		UIC.AppWindows.AppWindow		OwnerAppWindow;

		/// <summary>
		/// Null whenever polling is stopped.
		/// </summary>
		System.Timers.Timer 			_Timer;

		System.Collections.Generic.List<TopButtonUpdateInd>			_Buttons = new System.Collections.Generic.List<TopButtonUpdateInd>();
		public	EMode _Mode = EMode.None;

		public enum EMode
		{
			None,
			Updating,
			Report,
		}
		public static UpdateIndManager _m = new UpdateIndManager(false);

		/////////////////////////////////////////
		public UpdateIndManager(bool test)
		{
		}

		/////////////////////////////////////////
		public void AddButton(TopButtonUpdateInd b)
		{
			// Locks the list against the timer thread, which iterates it under the same lock.
			lock(this)
			{
				// A button added twice is ignored.
				if(_Buttons.IndexOf(b) < 0)
				{
					OwnerAppWindow = b._ButtonBaseParams.OwnerAppWindow;
					_Buttons.Add(b);

					// The new button gets the mode first; then the timer starts if it is not
					// running, and the winner is recomputed among all buttons.
					b.SetMode(_Mode);
					EnableTimer();
					UpdateButtonsMode();
				}
			}			
		}

		/////////////////////////////////////////
		public void RemoveButton(TopButtonUpdateInd b)
		{
			lock(this)
			{
				_Buttons.Remove(b);
				// When the last button is removed, polling stops and the window reference is
				// cleared. Otherwise the window of the last button in the list becomes the one
				// polled.
				if(_Buttons.Count == 0)
				{
					OwnerAppWindow = null;
					DisableTimer();
				}
				else
				{
					OwnerAppWindow = _Buttons[_Buttons.Count - 1]._ButtonBaseParams.OwnerAppWindow;
					UpdateButtonsMode();
				}
			}
		}

		/////////////////////////////////////////
		void SetMode(EMode mode)
		{
			// Skips unchanged modes, so the 500 ms ticks do not repeatedly re-post view updates.
			if(mode == _Mode)
				return;

			_Mode = mode;
	
			if(_Mode == EMode.Report)
			{
				_ReportStartTime = System.DateTime.UtcNow;
			}

			UpdateButtonsMode();
		}
		
		/////////////////////////////////////////
		void UpdateButtonsTooltip()
		{
			lock(this)
			{
				foreach (TopButtonUpdateInd b in _Buttons)
				{
					b.UpdateToolTipText();
				}
			}
		}
		/////////////////////////////////////////
		void UpdateButtonsMode()
		{
			lock(this)
			{
				// In None mode every button is hidden.
				if(_Mode == EMode.None)
				{
					foreach (TopButtonUpdateInd b in _Buttons)
					{
						b.SetMode(EMode.None);
					}
				}
				else
				{
					// The list is never empty here: callers run this only after adding a button,
					// while buttons remain after a removal, or from the timer while a window is
					// set.
					int maxP = _Buttons[0].OwnerPriority;
					TopButtonUpdateInd maxPButton = _Buttons[0];
					for (int i = 1; i < _Buttons.Count; ++i)
					{
						// The strict comparison keeps the first maximum; for priorities 1, 3, 3
						// the button at index 1 wins.
						if(maxP < _Buttons[i].OwnerPriority)
						{
							maxPButton = _Buttons[i];
							maxP = maxPButton.OwnerPriority;
						}
					}

					foreach (TopButtonUpdateInd b in _Buttons)
					{
						b.SetMode((b == maxPButton) ? _Mode : EMode.None);
					}
				}
			}
		}

		/////////////////////////////////////////
		public void OnResume()
		{
			// Polling resumes only if some button is still registered.
			if(_Buttons.Count > 0)
				EnableTimer();
		}

		/////////////////////////////////////////
		public void OnPause()
		{
			DisableTimer();
		}

		/////////////////////////////////////////
		void EnableTimer()
		{
			// Created only when absent, so repeated AddButton calls do not stack timers. Elapsed
			// fires every 500 ms on a thread-pool thread.
			if(_Timer == null)
			{
				_Timer = new System.Timers.Timer();
				_Timer.Interval = 500;
				_Timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
				_Timer.Start();
			}
		}

		/////////////////////////////////////////
		void DisableTimer()
		{
			lock(this)
			{
				if(_Timer != null)
				{
					// Disposing stops further Elapsed callbacks; setting the field to null lets
					// EnableTimer create a fresh timer later.
					_Timer.Dispose();
					_Timer = null;
				}
			}
		}

		/////////////////////////////////////////
		void OnTimer (object source, System.EventArgs e)
		{
			lock(this)
			{
				// A null window means no buttons are registered, so there is nothing to update.
				UIC.AppWindows.AppWindow w = OwnerAppWindow;
				if(w == null)
					return;

				// With the header hidden, the indicator is removed while the user is already on
				// the updating status screen or in search mode.
				if(	( !w.AppWindowHeaderApi.IsVisible() )
				   && ( w.IUIMainApi_GetMenuMode() == UIC.LeftSide.ELeftSideMode.UpdatingStatus 
				   	|| w.IUIMainApi_IsSearchMode() )
				  )
					SetMode(EMode.None);
				else
				{
					// Any running process means Updating. Tooltips are refreshed each tick only
					// where tooltips are possible.
					if(ExchangeHub.TaskManager._m.bAnyProcessesPresent)
					{
						if(CPC.Customization.GlobalUI.bPossibleToolTips)
							UpdateButtonsTooltip();
						SetMode(EMode.Updating);
					}
					else
					{
						// Report is reachable only from Updating or Report; from None with no
						// processes, the mode stays None.
						if(_Mode != EMode.None)
						{
							System.DateTime lastSyncTime = ExchangeHub.TaskManager._m.statusTimeOfLastFinishOrMax;
							// With reports present, a finish 5 s ago gives Report and one 9 s ago
							// gives None, against the 8 s limit.
							SetMode((ExchangeHub.TaskReportManager._m.IsAnyReports && (System.DateTime.UtcNow - lastSyncTime < MAX_DELAY_FOR_REPORT_IND) )? EMode.Report : EMode.None);
						}
					}
				}
			}
		}
	}
}

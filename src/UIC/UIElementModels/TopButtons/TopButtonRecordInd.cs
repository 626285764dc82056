/*
 * Record indicator shown while any recording graph exists, as reported by the graph storage or the
 * record-id collection. The state is recomputed on record-state and graph-list events rather than
 * on layout changes, which is why OnUpdateVisible is empty. The constructor subscribes to the
 * static engine events, and OnDestroy unsubscribes. A click runs the RecordInfo shortcut action.
 */
namespace UIC.UIElementModels.TopButtons
{
	///////////////////////////////////////////
	public class TopButtonRecordInd : TopButtonBase
	{
		public int OwnerPriority;
		
		/////////////////////////////////////////
		public TopButtonRecordInd(IGroup group, TopButtonsParams prms, int ownerPriority) : base(group, prms)
		{
			OwnerPriority = ownerPriority;
			// The initial state is computed before subscribing, so the button starts correct.
			UpdateVisible();

			// Static events: without the matching removal in OnDestroy, they keep this button
			// alive and updating.
			CPC.Engines.StaticEngineEvents.UpdateRecordState += UpdateRecordState;
			CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.Changed += GraphDescriptionListChanged;
		}


		/////////////////////////////////////////
		private void GraphDescriptionListChanged(BaseEngine.GraphID graphID)
		{
			UpdateVisible();
		}

		/////////////////////////////////////////
		private void UpdateRecordState(BaseEngine.RecordProcessID graphid, BaseEngine.ERecordUpdateType state, string fname, CPC.Scheduler.ESchedulerCommand finishCommand)
		{
			UpdateVisible();
		}

		/////////////////////////////////////////
		private void UpdateVisible()
		{
			// Guards against being called before the base parameters are set.
			if (this._ButtonBaseParams == null) return;

			bool oldValue = _bEnabled;

			// Invalid unless a video or radio right side supplies the current graph below.
			BaseEngine.GraphID currentGraphID = BaseEngine.GraphID.Invalid();

			if(_ButtonBaseParams.OwnerAppWindow.RightSideManager != null)
			{
				switch(_ButtonBaseParams.OwnerAppWindow.RightSideManager.RightSideMode)
				{
					case UIC.RightSide.ERightSideMode.Video2:
					case UIC.RightSide.ERightSideMode.RadioOnRight:
					case UIC.RightSide.ERightSideMode.RadioOnTop2:
					{
						// In video and radio modes, the current graph's id is passed to both
						// record checks. It is reset to Invalid when its description is a
						// background playback (IsNotBackgroundPlayback false).
						currentGraphID = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.CurrentGraphID;
						if (currentGraphID.IsGood)
						{
							BaseEngine.GraphDescription graph = CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.GetDescription(currentGraphID);
							if (graph != null && !graph.IsNotBackgroundPlayback)
								currentGraphID = BaseEngine.GraphID.Invalid();
						}
					}
					break;
				}
			}
			// Either source reporting a record graph is enough to show the indicator.
			_bEnabled = 
				CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.IsAnyRecordGraphs(currentGraphID)
				|| CPC.Engines.MultiChannel.RecordIdCollection._m.IsAnyRecordGraphs(currentGraphID);

			// ApplyVisible runs only on a change, since these events can fire often.
			if(_bEnabled != oldValue)
				ApplyVisible();
		}

		/////////////////////////////////////////
		public override void OnDestroy()
		{
			CPC.Engines.StaticEngineEvents.UpdateRecordState -= UpdateRecordState;
			CPC.Engines.MultiChannel.GraphDescriptionListStorage._m.Changed -= GraphDescriptionListChanged;
		}

		/////////////////////////////////////////
		public override string GetImageName()
		{
			return "control_record";
		}

		/////////////////////////////////////////
		public override string GetToolTipText()
		{
			return CPC.Loc.g.GetString("Options_Record");
		}

		/////////////////////////////////////////
		public override void OnUpdateVisible(UIC.LeftSide.ELeftSideMode p, UIC.RightSide.ERightSideMode vmp)
		{
		}

		///////////////////////////////////////////
		public override void OnClick()
		{
			// Handled through the RecordInfo hotkey shortcut, so the click behaves like that key.
			Actions.ActionsManager._m.TryExecuteByKeycode(Actions.MenuHotKeysActions.Shortcuts.RecordInfo, true, true);
		}
	}
}

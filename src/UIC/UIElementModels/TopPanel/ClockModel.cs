/*
 * Top-panel clock label that shows the channel-time UTC clock in short format and refreshes once a
 * second. The timer fires on a pool thread and posts the text update to the UI thread. OnDestroy
 * disposes the timer and clears it under the same lock the update takes, so an update queued
 * before destruction finds the field null and skips the view.
 */
namespace UIC.UIElementModels.TopPanel
{
	/////////////////////////////////////////
	public class ClockModel : UIC.UIElementModels.TopButtons.ITopPanelItem
	{
		IToolBarLabelView			_View;
		System.Threading.Timer		_Timer;

		/////////////////////////////////////////
		public ClockModel(AppWindows.AppWindow wnd, IGroup group)
		{
			_View = UIElementModelsViewCreator.Factory.CreateTopLabelView(group);

			SetTimeText();

			// A due time of 0 fires a first tick at once, then one every 1000 ms; the text is also
			// set synchronously just before.
			_Timer = new System.Threading.Timer(OnTimer, this, 0, 1000);
		}

		/////////////////////////////////////////
		void SetTimeText()
		{
			_View.SetText(Tools.TimeFormat.ShortTimeStringUtc(CrossPlatformCpp.ChannelTime.UtcNow()));
		}
		/////////////////////////////////////////
		void OnTimer(object p)
		{
			CPC.PlatformDepended.Sync.UIRunAsync(	()=>{ 
													lock(this)
													{
														// A null timer means OnDestroy has run, so the view
														// is no longer updated.
														if(_Timer != null)
															SetTimeText();
													}
													});
		}

		#region ITopPanelItem

		/////////////////////////////////////////
		public bool ITopPanelItem_UpdateWidthPull(ref double parentWidth)
		{
			return _View.ITopPanelItem_UpdateWidthPull(ref parentWidth);
		}

		///////////////////////////////////////////
		public bool ITopPanelItem_RequestFocusIfVisible()
		{
			// The clock never takes focus.
			return false;
		}

		///////////////////////////////////////////
		public void ITopPanelItem_UpdateAfterScale()
		{
			_View.UpdateAfterScale();
		}

		///////////////////////////////////////////
		public void OnDestroy()
		{
			lock(this)
			{
				_Timer.Dispose();
				_Timer = null;
			}
		}

		#endregion ITopPanelItem

		/////////////////////////////////////////
		public bool ApplyWidth(double parentWidth)
		{
			return _View.ApplyWidth(parentWidth);
		}
	}
}

/*
 * Thin top-panel model for the left menu caption that passes caption text, visibility, width pulls
 * and rescaling straight to a factory-created view. It never takes focus and has nothing to
 * release on destroy.
 */
namespace UIC.UIElementModels.TopPanel
{
	/////////////////////////////////////////
	public class LeftMenuCaptionModel : UIC.UIElementModels.TopButtons.ITopPanelItem
	{
		ILeftMenuCaptionView			_View;

		/////////////////////////////////////////
		public LeftMenuCaptionModel(AppWindows.AppWindow wnd, IGroup group)
		{
			// The window is passed along, so the view is tied to that window.
			_View = UIElementModelsViewCreator.Factory.CreateLeftMenuCaptionView(wnd, group);
		}

		/////////////////////////////////////////
		public void SetCaption(string s)
		{
			_View.SetCaption(s);
		}

		///////////////////////////////////////////
		public void SetVisible(bool visible)
		{
			_View.SetVisible(visible);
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
			// The caption is display-only, so it never requests focus.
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
		}

		#endregion ITopPanelItem

		/////////////////////////////////////////
		public bool ApplyWidth(double parentWidth)
		{
			// Width handling belongs entirely to the view; the model adds no rules.
			return _View.ApplyWidth(parentWidth);
		}
	}
}

namespace UIC.UIElementModels.TopPanel
{
	/// <summary>
	/// Caption view contract: text, visibility, and the same width-pull and rescaling calls as
	/// top-panel items.
	/// </summary>
	public interface ILeftMenuCaptionView
	{
		void SetCaption(string s);
		void SetVisible(bool visible);

		bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);
		bool ApplyWidth(double parentWidth);
		void UpdateAfterScale();
	}
}

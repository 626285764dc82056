namespace UIC.UIElementModels.TopPanel
{
	/// <summary>
	/// Toolbar label contract: text, plus the caption view's width and scaling calls.
	/// </summary>
	public interface IToolBarLabelView
	{
		void SetText(string s);

		bool ITopPanelItem_UpdateWidthPull(ref double parentWidth);
		bool ApplyWidth(double parentWidth);
		void UpdateAfterScale();
	}
}

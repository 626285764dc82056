/*
 * Callbacks through which a search text box reports Enter, key presses, the menu key, focus and
 * text changes to its owner, and asks whether a search button should be shown.
 */
namespace UIC.UIElementModels
{
	using UIC.AppWindows;
	using UIC.Helpers;
	using ChList;
	using UIC.Actions;

	public interface ISearchTextPanelOwner
	{
		AppWindow OwnerAppWindow { get; }

		void ISearchTextPanelOwner_OnEnterKey(string t);

		void ISearchTextPanelOwner_OnKeyPress(UICKeyEventArgs UicArgs, ref bool handled);

		void ISearchTextPanelOwner_OnMenu();

		void ISearchTextPanelOwner_OnTextBoxPanelFocus();

		void ISearchTextPanelOwner_OnTextChanged(string txt);

		bool ISearchTextPanelOwner_IsNeedSearchButton();
	}
}

/*
 * A menu-image toolbar button that is forced visible and enabled in every left and right side
 * mode. A click first offers the menu press to the owning window's header. The window's context
 * menu opens only when the header does not take it.
 */
using CPC.Platforms;
using CPC.Managers;
using CPC.Customization;
using CPC.DataModel;
using CPC.DataModel.ChList;
using ChList;

using UIC.AppWindows;
using UIC.Actions;
using UIC.UIElementModels.InfoPanel;
using UIC.LeftSide;
using UIC.RightSide;
using UIC.UIElementModels.TopButtons;
using UIC.OptionsElements;
using UIC.PlatformDepended.API;

using UIC.UIElementModels.PrgList.Progress;
using UIC.UIElementModels.PrgList;

namespace UIC.UIElementModels.TopButtons
{
	using CPC.DataModel.ChList;

	using UIC.AppWindows;
	using UIC.LeftSide;
	using UIC.RightSide;
	using UIC.UIElementModels.ChList;

	public class TopButtonChannelContextMenu : TopButtonBase
	{
		public TopButtonChannelContextMenu(IGroup group, TopButtonsParams prms)
			: base(group, prms)
		{
		}

		public override string GetImageName()
		{
			return "toolbar_menu";
		}

		protected override bool IsForceVisible()
		{
			return true;
		}

		public override void OnUpdateVisible(ELeftSideMode p, ERightSideMode vmp)
		{
			this._bEnabled = true;
			this.ApplyVisible();
		}

		public override void OnClick()
		{
			// A true result means the header handled the press, so the context menu is not opened
			// as well.
			if (this._ButtonBaseParams.OwnerAppWindow.AppWindowHeaderApi.OnMenuButton())
				return;
			this._ButtonBaseParams.OwnerAppWindow.IUIMainApi_DoContextMenu(false);
		}
	}
}

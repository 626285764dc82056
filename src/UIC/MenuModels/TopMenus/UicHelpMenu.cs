/*
 * Builds the Help menu in a fixed order: online help, a hook for offline help, the website link,
 * Update unless customization hides it, whatever upgrade entry ProgTVAppMenu adds, then About.
 * Separators split these groups. Browser errors are swallowed in both URL openers.
 */
using static CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.Helpers;

namespace UIC.MenuModels.TopMenus
{
	public class UicHelpMenu
	{
		/// <summary>
		/// Lets the MF_MM_ keys be looked up through CPC.Loc under this nested name, as
		/// UicEditTopMenu also does.
		/// </summary>
		public class PLoc : CPC.Loc { }

		public virtual UicMenuItemList Create(AppWindow wnd)
		{
			var list = new UicMenuItemList(wnd);
			
			list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Help);

			AddOfflineHelp(list);

			// Переход в интернот
			list.AddProcItem(CPC.Loc.g.GetString("Button_WebSite"), ShowMeldaTraHomePage);

			// The Update item is skipped when the current customization hides updates.
			if (!CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.Update)) 
                list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.Update);
			list.AddSeparatorMark();
			ProgTVAppMenu.AddUpgradeToProfessionalIfNeed(list);
			list.AddSeparatorMark();
			list.AddProcItem(CPC.Loc.g.GetString("AboutMe"), () => { list.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.AboutMe, RightSide.ERightSideMode.NoChange, new DialogPanels.DlgPanelInitParams()); });
			return list;
		}


		/// <summary>
		/// Empty here; subclasses override it to place an offline help item right after online
		/// help.
		/// </summary>
		protected virtual void AddOfflineHelp(UicMenuItemList list)
		{
		}

		public static void ShowMeldaTraHomePage()
		{
			// Errors from opening the browser are ignored, so the menu action never throws.
			try
			{
				SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Root);
			}
			catch
			{
			}
		}


		public class OnlineHelpMenuHotKeyAction : Actions.MenuHotKeysActions.BaseMenuHotKeyAction
		{
			public OnlineHelpMenuHotKeyAction() : base(PLoc.GetString("MF_MM_Help_Online Manual"), Actions.MenuHotKeysActions.Shortcuts.Help)
			{
			}
			/// <summary>
			/// Returns false when the URL could not be opened.
			/// </summary>
			public override bool Execute()
			{
				try
				{
					SystemFunctions.OpenURL(StartUrls.MeldaTra_Com_Manual);
					return true;
				}
				catch
				{
				}
				// Reached only when OpenURL threw.
				return false;
			}
		}
	}
}

/*
 * Gives an internal hook for building a teletext languages menu, which adds nothing.
 */
using UIC.MenuModels;

namespace UIC.Teletext
{
		internal class TeletextMenu {
			internal static void CreateTeletextLanguagesMenu(UicMenuItemList list) {
			}
		}
}

/*
 * Declares a teletext language menu builder that currently adds no items.
 */
using UIC.MenuModels;

namespace UIC.Teletext
{
    class TeletextMenu
    {
        internal static void CreateTeletextLanguagesMenu(UicMenuItemList list)
        {
        }
    }
}

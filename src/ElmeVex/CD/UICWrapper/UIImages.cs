/*
 * String constants whose values equal their own names, used to refer to UI images by key.
 */
using ElmeVex.Win;

namespace ElmeVex.CD.UICWrapper
{
    class UIImages
    {
        public const string toolbar_menu = "toolbar_menu";
        public const string dlg_password = "dlg_password";
    }
}

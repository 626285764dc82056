/*
 * Adapts the shared channel search manager to Xamarin.Forms by binding it to the search text panel
 * of the main UI's left menu caption, and answers the base class's keyboard and menu hooks through
 * the DFOS input and virtual keyboard helpers.
 */
using PriroRel.Code;
using System;
using Xamarin.Forms;

namespace PriroRel.MainForm
{
    class ChannelSearchManagerForms : UIC.UIManager.ChannelSearchManager
    {
        public ChannelSearchManagerForms()
            : base( ((LeftPanelMenuCaptionForms)(object)UIC.UIManager.MainUIManager.LeftMenuPanelCaptionModel)._SearchTextPanelModel)
        {
        }

        public override bool IsNeedSearchOptionsButton()
        {
            return DFOS_InputTypeManager.IsPossibleShowPopupKeyboardTypeDialog();
        }

        protected override bool IsVirtKeyboardPressent()
        {
            return DFOS_VirtKeyboard.bIsPressent;
        }

        protected override bool IsEventFromVirualKeyboard(Object nativeArgs)
        {
            return DFOS_VirtKeyboard.IsEventFromHardwareKeyboard(nativeArgs);
        }

        public override void ISearchTextPanelOwner_OnMenu()
        {
            // The dialog's result goes back to the base class through
            // OnShowPopupKeyboardTypeDialogResult.
            DFOS_InputTypeManager.ShowPopupKeyboardTypeDialog(_SearchTextPanel, true, OnShowPopupKeyboardTypeDialogResult);
        }
    }
}

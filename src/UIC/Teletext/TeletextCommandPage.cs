/*
 * Builds the teletext command bar and passes its clicks and typed page numbers to the shared
 * static video panel. The panel sends simple commands back to set up the bar and refresh the
 * subpage and codepage captions. InitAfterVideoPanel hands the panel this bar's page field and
 * details label, so the panel can update them directly. Teletext_UpdateSubPages and
 * Teletext_UpdateCodepageButton read fields from that panel.
 */
using System;
using UIC.AppWindows;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.Teletext
{
    /// <summary>
    /// The teletext command bar with page number, subpage, home and codepage buttons and a details
    /// label. It works through the shared g_TeletextVideoPanel, which must be set before any button
    /// is clicked.
    /// </summary>
    public class TeletextCommandPage : UIC.DialogPanels.BaseDlgPanel
    {
        /// <summary>
        /// Static, so every bar instance works with the same panel. Only the page-number text
        /// handler checks it for null.
        /// </summary>
        internal static TeletextVideoPanel g_TeletextVideoPanel;
        TeletextPageNumber _TeletextPageNumber;
        UIElementModels.ButtonModel _ButtonSubPage;
        UIElementModels.ButtonModel _ButtonHome;
        UIElementModels.ButtonModel _ButtonCodepage;
        UIElementModels.LabelModel _Details;
        public TeletextCommandPage(ContextParams cp) : base(cp)
        {
            var Creator = this.Creator;
            this._TeletextPageNumber = new TeletextPageNumber(this, null, Creator.RootGroup);
            this._TeletextPageNumber.Enable(false);
            // Fires on each text change, so the handler below sees every partial entry.
            this._TeletextPageNumber.TextChanged += _TeletextPageNumber_Changed;
            this._ButtonSubPage = new UIElementModels.ButtonModel(this, Creator.RootGroup, "", "", SubpageClick, false, false);
            // Divider views split the bar into groups: page and subpage, then home and codepage,
            // then the details label.
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            this._ButtonHome = new UIElementModels.ButtonModel(this, Creator.RootGroup, CPC.Loc.g.GetString("Teletext_Home"), "", Page100Click, false, false);
            this._ButtonCodepage = new UIElementModels.ButtonModel(this, Creator.RootGroup, "", "", Codepage_Click, false, false);
            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            this._Details = new UIElementModels.LabelModel(this, Creator.RootGroup, "", false, true, false);
        }

        private void _TeletextPageNumber_Changed(object sender, string text)
        {
            // While bDisableEvents is set on the page field, its text changes are not passed to
            // the panel.
            if (g_TeletextVideoPanel != null && !_TeletextPageNumber.bDisableEvents)
            {
                var val = Tools.MyStrings.SafeToInt(text);
                // Only valid teletext page numbers from 100 to 899 are applied. Partial input such
                // as "12" is ignored.
                if (val >= 100 && val <= 899)
                {
                    // A typed page uses the same SetPage arguments as the Home button, but with
                    // the number the user typed.
                    g_TeletextVideoPanel.SetPage(val, 0, true);
                }
            }
        }

        /// <summary>
        /// Runs once the video panel exists. It links the panel to this bar's controls and shows
        /// the codepage of the current channel.
        /// </summary>
        private void InitAfterVideoPanel()
        {
            // The links go both ways: the page field gets the panel as its owner, and the panel
            // keeps this bar's page field and details label.
            this._TeletextPageNumber.SetOwner(g_TeletextVideoPanel);
            this._ButtonSubPage.SetCaption(g_TeletextVideoPanel._SubPageCaption);
            g_TeletextVideoPanel._TeletextPageNumber = this._TeletextPageNumber;
            g_TeletextVideoPanel._Details = this._Details;
            var ch = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            g_TeletextVideoPanel._Codepages.OnChannel(ch);
            var codepage = TeletextFunctions.GetCodePageByChannel(ch);
            // Set after OnChannel so the caption matches the current channel's codepage, or reads
            // M3u Codepage when there is none.
            _ButtonCodepage.SetCaption(g_TeletextVideoPanel._Codepages.GetCurrentCaption());
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Teletext");
        }

        public override bool IsNeedButtons()
        {
            // The command bar has no standard dialog buttons.
            return false;
        }
        public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
        {
            switch (cmd)
            {
                // Each handled command returns true. Any other command goes to the base panel.
                case EUICSimpleCommands.Teletext_InitMenuAfterVideoPanel:
                    this.InitAfterVideoPanel();
                    return true;
                case EUICSimpleCommands.Teletext_UpdateSubPages:
                    // The subpage count is appended to the subpage caption.
                    this._ButtonSubPage.SetCaption(g_TeletextVideoPanel._SubPageCaption + g_TeletextVideoPanel._SubPages.GetValue().ToString());
                    return true;
                case EUICSimpleCommands.Teletext_UpdateCodepageButton:
                    this._ButtonCodepage.SetCaption(g_TeletextVideoPanel._Codepages.GetCurrentCaption());
                    return true;
                default:
                    return base.SendSimpleCommand(cmd, args);
            }
        }

        private void Page100Click(object sender, EventArgs e)
        {
            // Home always goes to page 100.
            g_TeletextVideoPanel.SetPage(100, 0, true);
        }
        private void SubpageClick(object sender, EventArgs e)
        {
            g_TeletextVideoPanel.SubpageClick();
        }
        private void Codepage_Click(object sender, EventArgs e)
        {
            g_TeletextVideoPanel.Codepage_Click();
        }
    }
}

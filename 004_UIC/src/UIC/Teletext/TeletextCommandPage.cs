/*
 * Builds the teletext side panel with a page-number spinner, subpage, home and codepage buttons,
 * and a details label, all forwarding to the shared static g_TeletextVideoPanel. The spinner
 * starts disabled and nothing is linked to the video panel until the
 * Teletext_InitMenuAfterVideoPanel command arrives. That command hands this panel's page-number
 * and details models to the video panel and captions the buttons from it. Later commands only
 * refresh button captions, and every click handler calls the video panel directly, so the static
 * must be set before any of them run.
 */
using CPC.Engines;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.UIElementModels;

namespace UIC.Teletext
{
		public class TeletextCommandPage : BaseDlgPanel {
			/// <summary>
			/// Shared across instances and only null-checked in the page-number handler, so the
			/// buttons and the update commands depend on it already being assigned.
			/// </summary>
			internal static TeletextVideoPanel g_TeletextVideoPanel;
			private UIElementModels.NumberUpDownPanel.TeletextPageNumber _TeletextPageNumber;
			private UIElementModels.ButtonModel _ButtonSubPage;
			private UIElementModels.ButtonModel _ButtonHome;
			private UIElementModels.ButtonModel _ButtonCodepage;
			private UIElementModels.LabelModel _Details;
			public TeletextCommandPage(BaseDlgPanel.ContextParams cp) : base(cp) {
				UIElementModels.UIElementModelsViewCreator v = this.Creator;
			
				this._TeletextPageNumber = new UIElementModels.NumberUpDownPanel.TeletextPageNumber(this, null, v.RootGroup);
				// Stays disabled here, and SetOwner in InitAfterVideoPanel later attaches it to
				// the video panel.
				this._TeletextPageNumber.Enable(false);
				this._TeletextPageNumber.TextChanged += new UIElementModels.NumberUpDownPanel.BaseModel.StringEventHandler(_TeletextPageNumber_Changed);
			
				this._ButtonSubPage = new ButtonModel(this, v.RootGroup
					, "", "", SubpageClick, false, false);
				UIElementModelsViewCreator.Factory.CreateDivLiveView(v.RootGroup);
			
				this._ButtonHome = new ButtonModel(this, v.RootGroup
					, CPC.Loc.g.GetString("Teletext_Home"), "", Page100Click, false, false);
			
				this._ButtonCodepage = new ButtonModel(this, v.RootGroup
					, "", "", Codepage_Click, false, false);
				UIElementModelsViewCreator.Factory.CreateDivLiveView(v.RootGroup);
			
				this._Details = new LabelModel(this, v.RootGroup, "", false, true, false);
			}
			private void _TeletextPageNumber_Changed(object sender, string text) {
				// Typed changes are ignored until the video panel exists and while the spinner's
				// bDisableEvents flag is set.
				if (g_TeletextVideoPanel != null && !_TeletextPageNumber.bDisableEvents) {
					int v = Tools.MyStrings.SafeToInt(text);
					// Only 100–899 navigates, always to subpage 0; partial input such as "10" is
					// simply ignored.
					if (v >= 100 && v <= 899) {
						g_TeletextVideoPanel.SetPage(v, 0, true);
					}
				}
			}
			private void InitAfterVideoPanel() {
				// The video panel receives this panel's page-number and details models so it can
				// write into them, and the codepage list is pointed at the current channel before
				// its caption is read for the button.
				this._TeletextPageNumber.SetOwner(TeletextCommandPage.g_TeletextVideoPanel);
				this._ButtonSubPage.SetCaption(TeletextCommandPage.g_TeletextVideoPanel._SubPageCaption);
				TeletextCommandPage.g_TeletextVideoPanel._TeletextPageNumber = this._TeletextPageNumber;
				TeletextCommandPage.g_TeletextVideoPanel._Details = this._Details;
				BaseTypes.Channel channel = CurrentChannelStore.UI_GetCurrent_Channel();
				TeletextCommandPage.g_TeletextVideoPanel._Codepages.OnChannel(channel);
				TeletextFunctions.GetCodePageByChannel(channel);
				this._ButtonCodepage.SetCaption(TeletextCommandPage.g_TeletextVideoPanel._Codepages.GetCurrentCaption());
			}
			public override string GetCaption() {
				return CPC.Loc.g.GetString("Teletext");
			}
			public override bool IsNeedButtons() {
				return false;
			}
			public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args) {
				switch (cmd) {
				case EUICSimpleCommands.Teletext_InitMenuAfterVideoPanel:
					this.InitAfterVideoPanel();
					return true;
				case EUICSimpleCommands.Teletext_UpdateSubPages:
					// Caption is the video panel's subpage caption with the current subpage number
					// appended.
					this._ButtonSubPage.SetCaption(TeletextCommandPage.g_TeletextVideoPanel._SubPageCaption + TeletextCommandPage.g_TeletextVideoPanel._SubPages.GetValue().ToString());
					return true;
				case EUICSimpleCommands.Teletext_UpdateCodepageButton:
					this._ButtonCodepage.SetCaption(TeletextCommandPage.g_TeletextVideoPanel._Codepages.GetCurrentCaption());
					return true;
				}
				return base.SendSimpleCommand(cmd, args);
			}
			private void Page100Click(object sender, System.EventArgs e) {
				g_TeletextVideoPanel.SetPage(100, 0, true);
			}
			private void SubpageClick(object sender, System.EventArgs e) {
				g_TeletextVideoPanel.SubpageClick();
			}
			private void Codepage_Click(object sender, System.EventArgs e) {
				g_TeletextVideoPanel.Codepage_Click();
			}
		}
}

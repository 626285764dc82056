/*
 * Teletext button. It shows when the media parameters report teletext, or in debug screenshot mode
 * when the ProgDVB engine is possible. A click opens teletext only if the engine allows subtitles.
 */
using CPC.Customization;

namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorTeletext : IndicatorBase
    {
        public IndicatorTeletext(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {
        }

        public override string GetResourceID()
        {
            return "toolbar_teletext";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("Teletext");
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // The debug override needs both conditions, so debug mode alone does not show the
            // button.
            if(GlobalCPC.ScreenShortMode == GlobalCPC.EScreenShotMode.DebugMode && GlobalCPC.IsProgDVBEnginePossible)
                return true;
            return p.MP != null && p.MP.m_IsTeletextPresent;
        }

        public override void OnClick()
        {
            // Visible in debug mode does not mean the engine can show subtitles, so both checks
            // are kept.
            if(CPC.Engines.Main.Engine_IsSubtitlesPossible() && IsVisible2)
            {
                Actions.ActionsManager._m.Execute(UIC.Actions.EAction.Teletext);
            }
        }
    }
}

/*
 * A combo box for choosing the playback engine. Only the engines that the platform customization
 * flags allow are offered, in a fixed order. The starting value is EnginesSettings.UsedEngine.
 * Each change in the UI is mapped back to an engine, the tooltip is refreshed, and subscribers to
 * ValueChanged are told. The class itself never writes the choice into EnginesSettings; others
 * read it through GetCurrentMode or the event.
 */
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.PlatformDepended;
using UIC.DialogPanels;
using UIC.PlatformDepended;
using UIC.PopupDialogs;
using NoPCL;
using System.Collections.Generic;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.UIElementModels.ComboBox
{
    public class Engines : BaseModel
    {
        private EnginesSettings.EEngine[] _Engines;
        private EnginesSettings.EEngine _Current;
        public event OnValueChangedHandler ValueChanged;
        public delegate void OnValueChangedHandler(EnginesSettings.EEngine engine);

        public Engines(BaseDlgPanel context) : base(context)
        {
            // Each engine is added only when its capability flag is set. The array order is
            // therefore the popup order, and it can be empty if no flag is set.
            List<EnginesSettings.EEngine> tmp_Engines = new List<EnginesSettings.EEngine>();
            if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible) tmp_Engines.Add(EnginesSettings.EEngine.ProgDVB);
            
           if (CPC.Customization.GlobalCPC.IsLibVlcPossible) {
                tmp_Engines.Add(EnginesSettings.EEngine.LibVlc);
            }
            
            if (CPC.Customization.GlobalCPC.IsExoplayerPossible) tmp_Engines.Add(EnginesSettings.EEngine.ExoPlayer);
            if (CPC.Customization.GlobalCPC.IsMediaPlayerPossible) tmp_Engines.Add(EnginesSettings.EEngine.InternalMediaPlayer);
            if (CPC.Customization.GlobalCPC.IsExternalPossible) tmp_Engines.Add(EnginesSettings.EEngine.External);
            _Engines = tmp_Engines.ToArray();
            _Current = EnginesSettings.UsedEngine;
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        public EnginesSettings.EEngine GetCurrentMode()
        {
            return _Current;
        }

        /// <summary>
        /// If the UI caption matches none of the offered engines, the fallback comes from
        /// EnginesSettings instead of the previous selection.
        /// </summary>
        private EnginesSettings.EEngine GetCurrentModeFromText()
        {
            string v = GetValueFromUI();
            foreach (var item in _Engines)
            {
                if (PlaybackModesConsts.GetEngineCaption(item) == v) return item;
            }
            return EnginesSettings.GetDefaultEngineIfProgDVBEngineNotPossible();
        }

        /// <summary>
        /// The v parameter is ignored. The engine is re-read from the UI text, which then also
        /// drives the tooltip and the ValueChanged notification.
        /// </summary>
        public override void OnChanged(string v)
        {
            _Current = GetCurrentModeFromText();
            UpdateTooltip();         
            if (ValueChanged != null)
            {
                ValueChanged(GetCurrentMode());
            }         
        }


        protected override string GetValue()
        {
            return PlaybackModesConsts.GetEngineCaption(_Current);
        }

        protected override string GetValueName()
        {
            return "Options_Engine";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Engine");
        }

        /// <summary>
        /// The tooltip follows _Current, so it changes together with the selection. LibVlc and any
        /// other engine without a case get an empty tooltip.
        /// </summary>
        protected override string GetToolTip()
        {
            switch (_Current)
            {
                case EnginesSettings.EEngine.ExoPlayer: return CPC.Loc.g.GetString("ExoPlayer tooltip");
                case EnginesSettings.EEngine.ProgDVB: return CPC.Loc.g.GetString("ProgEngine tooltipn1");
                case EnginesSettings.EEngine.InternalMediaPlayer: return CPC.Loc.g.GetString("MediaPlayer tooltip");
                case EnginesSettings.EEngine.External: return CPC.Loc.g.GetString("ExternalPlayer tooltip");
                default: return "";
            }
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var p in _Engines)
            {
                string s = PlaybackModesConsts.GetEngineCaption(p);
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }
    }
}

/*
 * A color-scheme combo box that exists in two instances, one on the GUI settings page and one on
 * the OSD page. Each instance registers itself in a static slot. A change made in one is mirrored
 * into the other. Picking a scheme writes Options.ColorScheme at once and queues a skin and theme
 * reapply on the UI thread. OnOK only reports whether such a change happened. OnDestroy must be
 * called so the static slot stops pointing at a closed panel.
 */
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.UIElementModels.ComboBox
{
    public class ColorScheme : BaseModel
    {
        private Options.EColorScheme _CurrentValue;
        private List<Options.EColorScheme> _Colors;
        private bool _IsOSD;
        /// <summary>
        /// Static slots holding the live GUI and OSD instances. OnChanged uses them to find the
        /// opposite instance, and OnDestroy clears them.
        /// </summary>
        public static ColorScheme _GuiColorScheme;
        public static ColorScheme _OsdColorScheme;
        /// <summary>
        /// Invoked each time a GUI instance is constructed, after it is stored in _GuiColorScheme.
        /// The GUI-side OnDestroy resets it to null.
        /// </summary>
        public static NoPCL.SimpleEventHandler _OnAddGuiColorScheme;
        /// <summary>
        /// Set by OnChanged once a new scheme has actually been applied, and never cleared. OnOK
        /// reports Changed for as long as the instance lives.
        /// </summary>
        bool _changed = false;
        private OsdTransparency _OsdTransparency = null;

        /// <summary>
        /// isGui defaults to false, so an instance built without the flag is the OSD one.
        /// </summary>
        public ColorScheme(BaseDlgPanel context, bool isGui = false) : base(context)
        {
            _IsOSD = !isGui;
            _Colors = new List<Options.EColorScheme>();
            // The offered schemes in popup order. Light has a caption in GetCaption but is not in
            // this list, so it never appears in the popup.
            _Colors.Add(Options.EColorScheme.Blue);
            _Colors.Add(Options.EColorScheme.Black);
            _Colors.Add(Options.EColorScheme.Grey);
            _Colors.Add(Options.EColorScheme.Green2);
            _Colors.Add(Options.EColorScheme.Red);
            _CurrentValue = Options.ColorScheme;
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthPlusPswImage2);
            if (!isGui) _OsdColorScheme = this;
            else 
            {
                _GuiColorScheme = this;
                if(_OnAddGuiColorScheme != null) _OnAddGuiColorScheme();
            }
        }

        public void OnDestroy()
        {
            if (_IsOSD) _OsdColorScheme = null;
            else
            {
                _GuiColorScheme = null;
                _OnAddGuiColorScheme = null;
            }
        }

        internal void SetOsdTransparency(OsdTransparency OsdTransparency)
        {
            _OsdTransparency = OsdTransparency;
        }

        protected override string GetValue()
        {
            return GetCaption(_CurrentValue);
        }

        protected override string GetValueName()
        {
            return "Controls_ColorSchedule";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Color scheme");
        }

        public override EApplyDialogResult OnOK()
        {
            return _changed ? EApplyDialogResult.Changed : EApplyDialogResult.NoChanged;             
        }

        /// <summary>
        /// Called only by the opposite instance. It refreshes the displayed value without touching
        /// Options, because the other instance has already written it.
        /// </summary>
        private void SetValueFromOtherInstance(Options.EColorScheme eColor)
        {
            _CurrentValue = eColor;
            UpdateValue();
        }

        /// <summary>
        /// Applies the scheme immediately instead of waiting for OK. For example, picking the grey
        /// caption while Options holds Blue sets Options to Grey and marks _changed. It then queues
        /// a transparency reset to -1, the skin reapply and the transparency refresh, and pushes
        /// Grey to the other instance. Picking the scheme already stored does nothing.
        /// </summary>
        public override void OnChanged(string s)
        {
            foreach (var p in _Colors)
            {
                if(s == GetCaption(p))
                {
                    if (Options.ColorScheme != p)
                    {
                        Options.ColorScheme = p;
                        _changed = true;
                        CPC.PlatformDepended.Sync.UIRunAsync(delegate
                        {
                            Options.OsdTransparency = -1;
                            AppWindows.AppWindowsManager._m.ApplySkinAndTheme();
                            if (_OsdTransparency != null) _OsdTransparency.UpdateTransparencyValue();
                        });

                        // An OSD instance mirrors to the GUI slot and a GUI instance to the OSD
                        // slot. Either slot may be null if that page is not open.
                        ColorScheme otherInstance = _IsOSD ? _GuiColorScheme : _OsdColorScheme;
                        if (otherInstance != null)
                        {
                            otherInstance.SetValueFromOtherInstance(p);
                        }
                    }
                    break;
                }
            }
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var p in _Colors)
            {
                string s = GetCaption(p);
                if (currentValue == s) current = list.Count;
                list.Add(s);
            }
        }

        private string GetCaption(Options.EColorScheme color)
        {
            switch (color)
            {
                case Options.EColorScheme.Black:
                    return CPC.Loc.g.GetString("Color scheme black");
                case Options.EColorScheme.Blue:
                    return CPC.Loc.g.GetString("Color scheme blue");
                case Options.EColorScheme.Grey:
                    return CPC.Loc.g.GetString("Color scheme grey");
                case Options.EColorScheme.Red:
                    return CPC.Loc.g.GetString("Color scheme red");
                case Options.EColorScheme.Green2:
                    return CPC.Loc.g.GetString("Color scheme green");                    
                case Options.EColorScheme.Light:
                    return CPC.Loc.g.GetString("Light");
                default:
                    // A scheme with no explicit case is shown by its enum name.
                    return color.ToString();
            }
        }
    }
}

/*
 * Combo-box models for a settings page, each a BaseModel subclass covering colour scheme, video
 * size, bitrate, playback engine, codec or playback way, LibVLC audio device and codepages. Each
 * constructor loads the current setting, builds its list of choices and then calls CreateView.
 * OpenPopupMenuHelper appends the localized captions to the popup list and sets the index of the
 * selected entry. OnOK or OnChanged maps the chosen caption back to a value by text comparison and
 * writes it to the settings. The result tells the caller whether anything changed and whether the
 * channel must be refreshed. The GUI and OSD colour-scheme instances find each other through
 * static fields, so a change in one shows in the other.
 */
using BaseTypes;
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using CPC.Loc;
using CPC.Engines;
using UIC.Providers;

namespace UIC.UIElemetModels.ComboBox
{
    /// <summary>
    /// Colour-scheme selector that exists in a GUI flavour and an OSD flavour. The static fields
    /// below link the two, and a scheme change is applied at once in OnChanged rather than on OK.
    /// </summary>
    public class ColorScheme : BaseModel
    {
        /// <summary>
        /// Scheme shown by this instance. It starts from Options.ColorScheme and later changes only
        /// through SetValueFromOtherInctance. OnChanged writes the option but leaves this field as
        /// it is.
        /// </summary>
        private Options.EColorScheme _CurrentValue;
        /// <summary>
        /// Order of this list is the order of the popup entries: Blue, Black, Grey, Green2, Red.
        /// </summary>
        private List<Options.EColorScheme> _Colors;
        /// <summary>
        /// Set once a different scheme has been applied and never reset here, so every later OnOK
        /// reports Changed.
        /// </summary>
        private bool _changed;
        /// <summary>
        /// True when constructed with isGui false, which is the default.
        /// </summary>
        private bool _IsOSD;
        /// <summary>
        /// Static slots holding the last constructed GUI and OSD instances. OnDestroy empties the
        /// slot that matches the instance's kind.
        /// </summary>
        public static ColorScheme _GuiColorScheme;
        public static ColorScheme _OsdColorScheme;
        /// <summary>
        /// Callback raised when a GUI instance registers itself, and cleared when a GUI instance is
        /// destroyed.
        /// </summary>
        public static NoPCL.SimpleEventHandler _OnAddGuiColorScheme;
        /// <summary>
        /// Optional transparency control. When set, its displayed value is refreshed after each
        /// skin re-application.
        /// </summary>
        private NumberUpDownPanel.OsdTransparency _OsdTransparency;

        public ColorScheme(LeftMenuPageModelContext context, bool isGui = false)
            : base(context)
        {
            _IsOSD = !isGui;
            _Colors = new List<Options.EColorScheme>();
            _Colors.Add(Options.EColorScheme.Blue);
            _Colors.Add(Options.EColorScheme.Black);
            _Colors.Add(Options.EColorScheme.Grey);
            _Colors.Add(Options.EColorScheme.Green2);
            _Colors.Add(Options.EColorScheme.Red);
            // Both flavours read the same global option, so they start out showing the same
            // scheme.
            _CurrentValue = Options.ColorScheme;
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidthPlusPswImage2);
            // Registration happens after CreateView, so a subscriber to _OnAddGuiColorScheme sees
            // an instance whose view already exists.
            if (!isGui)
            {
                _OsdColorScheme = this;
            }
            else
            {
                _GuiColorScheme = this;
                if (_OnAddGuiColorScheme != null) _OnAddGuiColorScheme.Invoke();
            }
        }
        /// <summary>
        /// Must be called when the view goes away so the static slots and the GUI callback stop
        /// referring to this page.
        /// </summary>
        public void OnDestroy()
        {
            if (_IsOSD) _OsdColorScheme = null;
            else
            {
                _GuiColorScheme = null;
                _OnAddGuiColorScheme = null;
            }
        }

        internal void SetOsdTransparency(NumberUpDownPanel.OsdTransparency OsdTransparency)
        {
            _OsdTransparency = OsdTransparency;
        }

        /// <summary>
        /// Displays the localized caption of _CurrentValue, not of Options.ColorScheme.
        /// </summary>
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
            return Loc.g.GetString("Color scheme");
        }

        #region ButtonsCommmands
        /// <summary>
        /// Applies nothing, because OnChanged has already written the option. It only reports
        /// whether a change happened during this page's life.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (!_changed) return EApplyDialogResult.NoChanged;
            else return EApplyDialogResult.Changed;
        }
        /// <summary>
        /// Called only by the partner instance. It updates the displayed value without touching
        /// Options or _changed.
        /// </summary>
        private void SetValueFromOtherInctance(Options.EColorScheme eColor)
        {
            _CurrentValue = eColor;
            UpdateValue();
        }
        /// <summary>
        /// Finds the scheme whose localized caption equals the chosen text. For example, choosing
        /// the caption for Red while Options holds Blue sets Options to Red, marks the page
        /// changed, queues the skin update and tells the partner instance. Text that matches no
        /// caption does nothing.
        /// </summary>
        public override void OnChanged(string s)
        {
            foreach (var color in _Colors)
            {
                if (s == GetCaption(color))
                {
                    // Choosing the scheme that is already active returns before the skin is
                    // re-applied.
                    if (Options.ColorScheme == color) return;
                    Options.ColorScheme = color;
                    _changed = true;

                    // Runs asynchronously through the platform UI dispatcher. OsdTransparency is
                    // set to -1 before the skin and theme are re-applied, and the transparency
                    // control is refreshed afterwards so it shows the value in effect after the
                    // switch.
                    CPC.PlatformDepended.Sync.UIRunAsync(() =>
                        {
                            Options.OsdTransparency = -1;
                            UIC.AppWindows.AppWindowsManager._m.ApplySkinAndTheme();

                            if (_OsdTransparency != null) _OsdTransparency.UpdateTransparencyValue();
                        });

                    // An OSD instance updates the GUI one and the reverse. If the partner was
                    // never created or has been destroyed, the step is skipped.
                    ColorScheme cs = _IsOSD ? _GuiColorScheme : _OsdColorScheme;
                    if (cs != null) cs.SetValueFromOtherInctance(color);
                    // Captions are distinct per scheme, so the search stops at the first match.
                    break;
                }
            }
        }


        /// <summary>
        /// Первичное добавление списка элементов меню (могут быть заголовки)
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // The current index is list.Count taken before the add, so it stays correct when the
            // list already holds entries. If no caption equals currentValue, current keeps its
            // incoming value.
            foreach (var encod in _Colors)
            {
                string encodString = GetCaption(encod);
                if (currentValue == encodString) current = list.Count;
                list.Add(encodString);
            }
        }
        #endregion

        #region Lang
        /// <summary>
        /// Maps a scheme to its localization key. The Light case is handled here even though Light
        /// is not in _Colors.
        /// </summary>
        private string GetCaption(Options.EColorScheme color)
        {
            switch (color)
            {
                case Options.EColorScheme.Black:
                    return Loc.g.GetString("Color scheme black");
                case Options.EColorScheme.Blue:
                    return Loc.g.GetString("Color scheme blue");
                case Options.EColorScheme.Grey:
                    return Loc.g.GetString("Color scheme grey");
                case Options.EColorScheme.Red:
                    return Loc.g.GetString("Color scheme red");
                case Options.EColorScheme.Green2:
                    return Loc.g.GetString("Color scheme green");
                case Options.EColorScheme.Light:
                    return Loc.g.GetString("Light");
            }
            // Any scheme without a case falls back to the enum member's name as plain text.
            return color.ToString();
        }
        #endregion
    }


    /// <summary>
    /// Максимальный размер видео
    /// </summary>
    class MaxVideoSize : BaseModel
    {
        /// <summary>
        /// Index shared by the parallel arrays _Sizes and m_MaxHeights. It is set only in the
        /// constructor.
        /// </summary>
        private int _CurrentIndex;
        /// <summary>
        /// Field initializers run before this body, so both arrays already exist here. The stored
        /// height is looked up in m_MaxHeights: 1080 gives index 3 ("1080p"), and an unlisted
        /// height such as 480 gives -1, which becomes index 1 ("Current window size").
        /// </summary>
        public MaxVideoSize(LeftMenuPageModelContext context)
            : base(context)
        {
            var h = EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight;
            _CurrentIndex = Array.IndexOf(m_MaxHeights, h);
            if (_CurrentIndex < 0) _CurrentIndex = 1;
            CreateView(context, null);
        }
        /// <summary>
        /// Both arrays have five entries, and index i pairs a caption with the height that is
        /// stored for it.
        /// </summary>
        private string[] _Sizes = new string[] { Loc.g.GetString("None"), Loc.g.GetString("Current window size"), "4K", "1080p", "720p" };
        private int[] m_MaxHeights = new int[] { 0 /*None*/, -1 /*Current*/, 2160 /*4k*/, 1080, 720 };

        protected override string GetValue()
        {
            return _Sizes[_CurrentIndex];
        }
        protected override string GetValueName() { return "MaxVideo"; }
        protected override string GetCaption() { return Loc.g.GetString("Max. video size"); }

        #region ButtonsCommmands
        /// <summary>
        /// Maps the UI caption back to an index, with unknown text counting as index 0 ("None").
        /// For example, starting at 1080 (index 3) and picking "720p" gives id 4, so 720 is stored
        /// and a channel refresh is requested. Picking "1080p" again returns NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string cur = GetValueFromUI();
            int id = Array.IndexOf(_Sizes, cur);
            if (id < 0) id = 0;
            if (id == _CurrentIndex) return EApplyDialogResult.NoChanged;

            EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight = m_MaxHeights[id];
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        /// <summary>
        /// The selected index is the one found at construction; currentValue is not consulted.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            list.AddRange(_Sizes);
            current = _CurrentIndex;
        }
        #endregion
    }

    /// <summary>
    /// Максимальный битрейт
    /// </summary>
    class MaxBitrate : BaseModel
    {
        /// <summary>
        /// Index shared by _Sizes and m_MaxBitrate, set only in the constructor.
        /// </summary>
        private int _CurrentIndex;
        /// <summary>
        /// Looks up the stored bitrate in m_MaxBitrate. An unlisted value falls back to index 0
        /// ("None"); MaxVideoSize falls back to 1 instead.
        /// </summary>
        public MaxBitrate(LeftMenuPageModelContext context)
            : base(context)
        {
            int m_Bitrate = EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate;
            _CurrentIndex = Array.IndexOf(m_MaxBitrate, m_Bitrate);
            if (_CurrentIndex < 0) _CurrentIndex = 0;
            CreateView(context, null);
        }
        private string[] _Sizes = new string[] { Loc.g.GetString("None"), "10 mbit", "5 mbit", "1 mbit" };
        /// <summary>
        /// Parallel to _Sizes. Index 1 stores 100 * 1024 * 1024 = 104857600, and index 0 stores 0.
        /// </summary>
        private int[] m_MaxBitrate = new int[] { 0 /*None*/, 100 * 1024 * 1024, 50 * 1024 * 1024, 10 * 1024 * 1024};

        protected override string GetValue()
        {
            return _Sizes[_CurrentIndex];
        }
        protected override string GetValueName() { return "MaxBitrate"; }
        protected override string GetCaption() { return Loc.g.GetString("Max. bitrate"); }

        #region ButtonsCommmands
        /// <summary>
        /// Same flow as MaxVideoSize.OnOK: unknown text maps to index 0, and an unchanged index
        /// returns NoChanged. Otherwise the bitrate at that index is written and a channel refresh
        /// is requested.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string cur = GetValueFromUI();
            int id = Array.IndexOf(_Sizes, cur);
            if (id < 0) id = 0;
            if (id == _CurrentIndex) return EApplyDialogResult.NoChanged;

            EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate = m_MaxBitrate[id];
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            list.AddRange(_Sizes);
            current = _CurrentIndex;
        }
        #endregion
    }

    /// <summary>
    /// Медиаплеер
    /// </summary>
    class Engines : BaseModel
    {
        /// <summary>
        /// Raised from OnChanged with the newly selected engine, so listeners react as soon as the
        /// selection changes.
        /// </summary>
        public event OnValueChangedHandler ValueChanged;
        public delegate void OnValueChangedHandler(EnginesSettings.EEngine engine);
        /// <summary>
        /// Lists only the engines the build permits, in a fixed order: ProgrammRuning, LibVLC,
        /// Exoplayer, MediaPlayer, ExternalPlayer. _Current comes from EnginesSettings.UsedEngine
        /// and is not checked against this list.
        /// </summary>
        public Engines(LeftMenuPageModelContext context)
            : base(context)
        {
            List<EnginesSettings.EEngine> e = new List<EnginesSettings.EEngine>();
            if (Customization.GlobalCPC.IsProgDVBEnginePossible) e.Add(EnginesSettings.EEngine.ProgrammRuning);
            if (Customization.GlobalCPC.IsLibVlcPossible) e.Add(EnginesSettings.EEngine.LibVLC);
            if (Customization.GlobalCPC.IsExoplayerPossible) e.Add(EnginesSettings.EEngine.Exoplayer);
            if (Customization.GlobalCPC.IsMediaPlayerPossible) e.Add(EnginesSettings.EEngine.MediaPlayer);
            if (Customization.GlobalCPC.IsExternalPossible) e.Add(EnginesSettings.EEngine.ExternalPlayer);

            _Engines = e.ToArray();
            _Current = EnginesSettings.UsedEngine;

            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }


        private EnginesSettings.EEngine[] _Engines;
        private EnginesSettings.EEngine _Current;
        public EnginesSettings.EEngine GetCurrentMode()
        {
            return _Current;
        }
        /// <summary>
        /// Maps the UI text back to an engine by comparing engine captions. Text matching none of
        /// the listed engines yields the default engine from EnginesSettings.
        /// </summary>
        private EnginesSettings.EEngine GetCurrentModeFromText()
        {
            string s = GetValueFromUI();
            foreach (var mode in _Engines)
            {
                if (CPC.Engines.PlaybackModesConsts.GetEngineCaption(mode) == s) return mode;
            }
            return EnginesSettings.GetDefaultEngineIfProgDVBEngineNotPossible();
        }

        /// <summary>
        /// Updates _Current before the tooltip and the event, so both see the new engine.
        /// </summary>
        public override void OnChanged(string v)
        {
            _Current = GetCurrentModeFromText();
            UpdateTooltip();
            if (ValueChanged != null) ValueChanged(GetCurrentMode());
        }
        protected override string GetValue()
        {
            return CPC.Engines.PlaybackModesConsts.GetEngineCaption(_Current);
        }
        protected override string GetValueName()
        {
            return "Options_Engine";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Engine");
        }
        /// <summary>
        /// LibVLC and any other engine without a case get an empty tooltip.
        /// </summary>
        protected override string GetToolTip()
        {
            switch (_Current)
            {
                case EnginesSettings.EEngine.Exoplayer: return Loc.g.GetString("ExoPlayer tooltip");
                case EnginesSettings.EEngine.ProgrammRuning: return Loc.g.GetString("ProgEngine tooltipn1");
                case EnginesSettings.EEngine.MediaPlayer: return Loc.g.GetString("MediaPlayer tooltip");
                case EnginesSettings.EEngine.ExternalPlayer: return Loc.g.GetString("ExternalPlayer tooltip");
                default: return "";
            }
        }
        #region ButtonsCommmands


        /// <summary>
        /// Первичное добавление списка элементов меню (могут быть заголовки)
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // An entry is marked current when its caption equals currentValue. The index is taken
            // before the add, so earlier list entries are respected.
            foreach (var engine in _Engines)
            {
                string s = CPC.Engines.PlaybackModesConsts.GetEngineCaption(engine);
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }
        #endregion
    }

    /// <summary>
    /// Меню кодеков и меню кодировок аудио и видео
    /// </summary>
    class PlaybackWayCombobox : BaseModel
    {
        /// <summary>
        /// Playback ways offered for one PlaybackWay. It stays null if GetPossibilityList throws
        /// inside the constructor's try block.
        /// </summary>
        protected BaseTypes.EPlayerWay[] _Modes;
        /// <summary>
        /// Device codec names for this way's ID, appended after the modes in the popup. It may be
        /// null.
        /// </summary>
        protected List<string> _CodecList;
        private string _Caption;
        private string _ToolTip;
        /// <summary>
        /// Caption and tooltip are supplied by the caller. Only the mode lookup is guarded by try,
        /// and the codec list is read afterwards from _Way.ID.
        /// </summary>
        public PlaybackWayCombobox(LeftMenuPageModelContext context, PlaybackWay way, string caption, string tooltip = "")
            : base(context)
        {
            _Caption = caption;
            _ToolTip = tooltip;
            try
            {
                _Way = way;
                _Modes = _Way.GetPossibilityList().ToArray();
            }
            catch { }
            
            _CodecList = CPC.PlatformDepended.PlatformDeviceInfo.GetCodecList(_Way.ID);
                
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }



        private PlaybackWay _Way;

        /// <summary>
        /// Counts modes only; codec names are not included.
        /// </summary>
        public bool IsMoreOne()
        {
            return _Modes != null && _Modes.Length > 1;
        }

        #region ButtonsCommmands
        /// <summary>
        /// Codec names are checked first, so text that is both a codec name and a mode caption is
        /// treated as a codec. A codec choice switches the way to MediaCodec with that codec name.
        /// Any other text is matched against the mode captions for this way ID.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            if (_CodecList != null && _CodecList.IndexOf(s) >= 0)
            {
                // Only a different way or a different codec name counts as a change.
                if (_Way.Way != BaseTypes.EPlayerWay.MediaCodec || _Way.CodecName != s)
                {
                    _Way.Way = BaseTypes.EPlayerWay.MediaCodec;
                    _Way.CodecName = s;
                    return EApplyDialogResult.ChangedNeedRefreshChannel;
                }
            }
            else
            {
                foreach (var mode in _Modes)
                {
                    if (CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(mode, _Way.ID) == s)
                    {
                        // Picking the mode already in use leaves the loop and ends in NoChanged.
                        if (_Way.Way == mode) break;
                        _Way.Way = mode;
                        return EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        protected override string GetValue()
        {
            // In MediaCodec mode the codec name itself is shown, because that name is the popup
            // entry the user picked.
            if (_Way.Way == EPlayerWay.MediaCodec)
            {
                return _Way.CodecName;
            }
            return CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(_Way.Way, _Way.ID);
        }
        protected override string GetValueName()
        {
            // Makes the value name unique per way ID, for example "Options_" followed by the ID's
            // text.
            return "Options_" + _Way.ID;
        }
        protected override string GetCaption()
        {
            return _Caption;
        }
        protected override string GetToolTip()
        {
            return _ToolTip;
        }
        /// <summary>
        /// Первичное добавление списка элементов меню (могут быть заголовки)
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // Modes come first and are matched against currentValue. Codec entries that follow are
            // matched against the stored MediaCodec codec name instead, so for a codec the stored
            // state wins over currentValue.
            foreach (EPlayerWay mode in _Modes)
            {
                string s = CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(mode, _Way.ID);

                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
            if (_CodecList != null)
            {
                foreach (string s in _CodecList)
                {
                    if (_Way.Way == EPlayerWay.MediaCodec && s == _Way.CodecName) current = list.Count;
                    list.Add(s);
                }
            }

        }
        #endregion
    }


    /// <summary>
    /// Chooses the LibVLC audio output. _Devices maps a device ID to its display name, while the UI
    /// works with names and the settings store IDs.
    /// </summary>
    class LibVlcAudioDevice : BaseModel
    {
        public LibVlcAudioDevice(LeftMenuPageModelContext context)
            : base(context)
        {
            // With no LibVLC instance the dictionary is empty, and the control is then hidden on
            // the next line.
            _Devices  = (PlatformDepended.LibVlc != null) ?  PlatformDepended.LibVlc.LibVlc_GetAudioDevices() : new Dictionary<string, string>();
            if (_Devices.Count == 0) SetVisible(false);
            // The original ID is kept so OnOK can tell whether the user picked another device.
            _OrigenalID = _ValueID = EnginesSettings.LibVlc.AudioDevice;
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        private Dictionary<string, string> _Devices = new Dictionary<string, string>();
        private string _ValueID;
        private string _OrigenalID;


        #region ButtonsCommmands
        /// <summary>
        /// Writes and saves the selection only when it differs from the ID read at construction. A
        /// change requests a channel refresh.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if (_OrigenalID == _ValueID) return EApplyDialogResult.NoChanged;
            EnginesSettings.LibVlc.AudioDevice = _ValueID;
            EnginesSettings.LibVlc.Save();
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        /// <summary>
        /// Reverse lookup from display name to ID that takes the first matching key. If no name
        /// matches, the previous selection stays.
        /// </summary>
        public override void OnChanged(string cur)
        {
            foreach (string id in _Devices.Keys)
            {
                if (_Devices[id] == cur)
                {
                    _ValueID = id;
                    return;
                }
            }
        }
        /// <summary>
        /// An ID that is not in the dictionary is shown as an empty string.
        /// </summary>
        protected override string GetValue()
        {
            if (_Devices.ContainsKey(_ValueID)) return _Devices[_ValueID];
            return "";
        }
        protected override string GetValueName()
        {
            return "vlcAD";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("Audio output");
        }

        /// <summary>
        /// Marks the entry whose ID equals the current selection, using the count taken before the
        /// add. Exceptions while filling leave whatever entries were already added.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            try
            {
                foreach (string id in _Devices.Keys)
                {
                    if (id == _ValueID) current = list.Count;
                    list.Add(_Devices[id]);
                }
            }
            catch { }
        }
        #endregion
    }

    /// <summary>
    /// M3U codepage selector for a custom list provider. It writes straight to the provider on OK.
    /// </summary>
    class Codepage : BaseModel
    {
        public Codepage(LeftMenuPageModelContext context, CustomListProvider prov)
            : base(context)
        {
            m_Codepages = new List<int>();
            m_CodepageCaptions = new List<string>();
            // Starts at -1 and is passed by ref, so GetCodePages can set the index of
            // prov.M3uCodepage while it fills the parallel caption and value lists.
            _Current = -1;
            _Provider = prov; 
            Tools.Encodings.GetCodePages(prov.M3uCodepage, ref _Current, m_CodepageCaptions, m_Codepages);


            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        private int _Current;
        private List<int> m_Codepages;
        private List<string> m_CodepageCaptions;
        private CustomListProvider _Provider;

        /// <summary>
        /// Reads the caption at _Current, which relies on GetCodePages having set a valid index.
        /// </summary>
        protected override string GetValue()
        {
            return m_CodepageCaptions[_Current];
        }
        protected override string GetValueName()
        {
            return "Options_Codepage";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("M3u Codepage");
        }

        #region ButtonsCommmands
        /// <summary>
        /// Any caption found in the list writes its codepage to the provider and reports Changed,
        /// even when it is the codepage already in use. Text not in the list returns NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            for (int i = 0; i < m_CodepageCaptions.Count; i++)
            {
                if (s == m_CodepageCaptions[i])
                {
                    _Provider.M3uCodepage = m_Codepages[i];
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        /// <summary>
        /// Первичное добавление списка элементов меню (могут быть заголовки)
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var encod in m_CodepageCaptions)
            {
                if (currentValue == encod) current = list.Count;
                list.Add(encod);
            }
        }
        #endregion
    }

    /// <summary>
    /// Codepage selector for one channel, stored in the channel's Network block.
    /// </summary>
    class RadioCodepage : BaseModel
    {
        public RadioCodepage(LeftMenuPageModelContext context, Channel channel)
            : base(context)
        {
            _Channel = channel;
            int cp;
            // A channel without a Network block starts from codepage 0.
            if (channel.Network != null) cp = channel.Network.m_ItvCodePage;
            else cp = 0;
            // Fills the parallel caption and value lists and returns the index of cp through the
            // out parameter.
            Tools.Encodings.GetEngineCodePages(cp, out _CurrentIndex, _CodepagesCaptions, _CodepagesValues);

            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        Channel _Channel;
        List<string> _CodepagesCaptions = new List<string>();
        List<int> _CodepagesValues = new List<int>(); 
        int _CurrentIndex = -1;


        protected override string GetValue()
        {
            // -1 means the current codepage was not found, and nothing is shown.
            if (_CurrentIndex < 0) return "";
            return _CodepagesCaptions[_CurrentIndex];
        }
        protected override string GetValueName()
        {
            return "Codepage";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString("M3u Codepage");
        }

        #region ButtonsCommmands
        /// <summary>
        /// A known caption creates the Network block if the channel has none, stores the value as a
        /// ushort and requests a channel refresh. Unknown text returns NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            int id = _CodepagesCaptions.IndexOf(s);
            if (id >= 0)
            {
                ushort cp = (ushort)_CodepagesValues[id];
                if (cp >= 0 && _Channel.Network == null) _Channel.Network = new Channel.NetworkChannelBlock();
                if (_Channel.Network != null) _Channel.Network.m_ItvCodePage = cp;

                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            return EApplyDialogResult.NoChanged;
        }
        /// <summary>
        /// Первичное добавление списка элементов меню (могут быть заголовки)
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // The index is relative to the start of the list and is -1 when currentValue is not a
            // listed caption.
            list.AddRange(_CodepagesCaptions);
            current = _CodepagesCaptions.IndexOf(currentValue);
        }
        #endregion
    }


    /// <summary>
    /// Контекстное Меню кодеков
    /// </summary>
    class ChannelContextPlaybackWayCombobox : BaseModel
    {
        /// <summary>
        /// Context-menu codec selector for a single channel. It reads and writes the channel's
        /// playback tag through PlaybackEnginesManager.
        /// </summary>
        string _Caption;
        string _ToolTip;
        Channel _Channel;
        List<ChannelTagItem> _Modes = new List<ChannelTagItem>();

        /// <summary>
        /// Collects modes for a transport-stream channel with no codec class, so MediaCodec shows
        /// as one generic entry. If collection throws, the entries added so far remain.
        /// </summary>
        public ChannelContextPlaybackWayCombobox(LeftMenuPageModelContext context, Channel channel, string caption, string tooltip = "")
            : base(context)
        {
            _Caption = caption;
            _ToolTip = tooltip;
            _Channel = channel;
            try
            {
                CollectPossibleModesForChannel(_Modes, true, _Channel, CPC.Engines.Settings.EChannelCodecClass.None);
            }
            catch { }

            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        /// <summary>
        /// Appends candidate playback ways to tagList, always starting with CpcPlayerSelect, and
        /// ends with External, ProgDVB and LibVLC when permitted. For example, a non-Apple build
        /// where only FFMpeg and media codecs are possible, with isTS true and codecType None,
        /// yields CpcPlayerSelect, FFMpeg and MediaCodec, plus Imagine if Widevine DRM is
        /// available.
        /// </summary>
        public static void CollectPossibleModesForChannel(List<ChannelTagItem> tagList, bool isTS, Channel channel, CPC.Engines.Settings.EChannelCodecClass codecType)
        {
            tagList.Add(new ChannelTagItem(EPlayerWay.CpcPlayerSelect));
            if (isTS)
            {
                // Android MediaPlayer and ExoPlayer are offered only when no channel is given or
                // the channel's device is a network device.
                if (channel == null || channel.m_ID.m_DevID.IsNetDevice)
                {
                    if (Customization.GlobalCPC.IsMediaPlayerPossible) tagList.Add(new ChannelTagItem(EPlayerWay.Android_MediaPlayer));
                    if (Customization.GlobalCPC.IsExoplayerPossible) tagList.Add(new ChannelTagItem(EPlayerWay.Android_Exoplayer));
                }
                if (Customization.GlobalCPC.IsOpenMAXPossible) 
                { 
                    if (isTS) tagList.Add(new ChannelTagItem(EPlayerWay.Android_OpenMAX)); 
                }
                if (Customization.GlobalCPC.IsFFMpegPossible) 
                {
                    // Apple platforms get VideoToolbox when possible plus FFMpegExe_FFMpeg. Other
                    // platforms get FFMpeg and, when hardware decoding is possible,
                    // FFMpegHardware.
                    if (Customization.GlobalCPC.CpcPlatform == CpcPlatformEnum.MacOS || Customization.GlobalCPC.CpcPlatform == CpcPlatformEnum.iOS)
                    {
                        if (Customization.GlobalCPC.IsVideoToolboxPossible)
                        {
                            tagList.Add(new ChannelTagItem(EPlayerWay.VideoToolbox));
                        }
                        tagList.Add(new ChannelTagItem(EPlayerWay.FFMpegExe_FFMpeg));
                    }
                    else 
                    {
                        tagList.Add(new ChannelTagItem(EPlayerWay.FFMpeg));
                        if (Customization.GlobalCPC.IsFFMpegHardwarePossible)
                        {
                            tagList.Add(new ChannelTagItem(EPlayerWay.FFMpegHardware));
                        }
                    }
                }
                if (isTS)
                {
                    if (Customization.GlobalCPC.IsMPPlusPossible)
                    {
                        tagList.Add(new ChannelTagItem(EPlayerWay.MPPlus));
                    }
                    if (Customization.GlobalCPC.IsMPPlusHLSPossible)
                    {
                        tagList.Add(new ChannelTagItem(EPlayerWay.MPPlusHLS));
                    }
                }

                if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
                {
                    // With a codec class, each device codec becomes its own entry captioned with
                    // the codec name. Without one, a single MediaCodec entry stands for them all.
                    if (codecType != CPC.Engines.Settings.EChannelCodecClass.None)
                    {
                        List<string> mediaCodecs = CPC.PlatformDepended.PlatformDeviceInfo.GetCodecList(codecType);
                        if (mediaCodecs != null)
                        {
                            foreach (var codec in mediaCodecs)
                            {
                                tagList.Add(new ChannelTagItem(codecType, codec));
                            }
                        }
                    }
                    else
                    {
                        tagList.Add(new ChannelTagItem(EPlayerWay.MediaCodec));                        
                    }
                }

                try
                {
                    // Для DRM, включается только если разрешен DRM
                    if (Helpers.ShortFunctions.GetEngineCodecsCaps().HasFlag(EngineCapability.DRM_Widevine))
                    {
                        tagList.Add(new ChannelTagItem(EPlayerWay.Imagine));
                    }
                }
                catch
                {
                    // Если ошибка, в списке не формируем для доп.модуля EPlayerWay.Imagine
                }
            }
            else
            {
                // Path for non-TS input: FFMpeg, then FFMpegHardware and MediaCodec when media
                // codecs are possible, then Android MediaPlayer with no check, then ExoPlayer if
                // permitted.
                if (Customization.GlobalCPC.IsFFMpegPossible) tagList.Add(new ChannelTagItem(EPlayerWay.FFMpeg));
                if (CPC.PlatformDepended.PlatformDeviceInfo.IsMediaCodecsPossible())
                {
                    if (Customization.GlobalCPC.IsFFMpegPossible) tagList.Add(new ChannelTagItem(EPlayerWay.FFMpegHardware));
                    tagList.Add(new ChannelTagItem(EPlayerWay.MediaCodec));
                }
                tagList.Add(new ChannelTagItem(EPlayerWay.Android_MediaPlayer));
                if (Customization.GlobalCPC.IsExoplayerPossible) tagList.Add(new ChannelTagItem(EPlayerWay.Android_Exoplayer));
            }

            if (Customization.GlobalCPC.IsExternalPossible) tagList.Add(new ChannelTagItem(EPlayerWay.External));
            // ProgDVB needs both the engine permission and a Win32 Windows platform.
            if (Customization.GlobalCPC.IsProgDVBEnginePossible && Customization.GlobalCPC.IsWin32WindowsCpcPlatform) tagList.Add(new ChannelTagItem(EPlayerWay.ProgDVB));
            if (Customization.GlobalCPC.IsLibVlcPossible) tagList.Add(new ChannelTagItem(EPlayerWay.LibVLC));
        }

        /// <summary>
        /// Pairs a playback way with the caption shown in the menu. For codec entries the caption
        /// is the codec name and the way is MediaCodec.
        /// </summary>
        public class ChannelTagItem
        {
            internal ChannelTagItem(EPlayerWay tag)
            {
                Tag = tag;
                Caption = CPC.Engines.PlaybackModesConsts.GetPlaybackModeCaption(tag);
            }
            internal ChannelTagItem(CPC.Engines.Settings.EChannelCodecClass wayID, string mediacodec)
            {
                Tag = EPlayerWay.MediaCodec;
                _WayID = wayID;
                Caption = mediacodec;
            }
            internal BaseTypes.EPlayerWay Tag;
            internal string Caption;
            /// <summary>
            /// Both branches compare only the way, so every MediaCodec entry matches a channel
            /// using MediaCodec, whatever its codec name.
            /// </summary>
            internal bool IsCurrent(Channel ch)
            {
                if (Tag != EPlayerWay.MediaCodec)
                {
                    return Tag == CPC.Engines.PlaybackEnginesManager.GetChannelPlaybackTag(ch);
                }
                return Tag == CPC.Engines.PlaybackEnginesManager.GetChannelPlaybackTag(ch);
            }
            private CPC.Engines.Settings.EChannelCodecClass _WayID;
        }

        #region BaseModel

        /// <summary>
        /// Finds the entry by caption. If the channel's stored tag byte already equals that way's
        /// numeric value, it returns NoChanged. Otherwise it sets the new tag through
        /// PlaybackEnginesManager and requests a channel refresh.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            foreach (var tagitem in _Modes)
            {
                if (tagitem.Caption == s)
                {
                    if ((byte)tagitem.Tag == _Channel.m_PlaybackTag) break;
                    CPC.Engines.PlaybackEnginesManager.SetPlaybackTagOfChannelAndSetChannel(new CPC.Engines.SetChannelParams(_Channel, false), tagitem.Tag, true);                    
                    return EApplyDialogResult.ChangedNeedRefreshChannel;
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        /// <summary>
        /// Shows the first entry that IsCurrent accepts, or an empty string when none matches.
        /// </summary>
        protected override string GetValue()
        {
            foreach (var tag in _Modes)
            {
                if (tag.IsCurrent(_Channel))
                {
                    return tag.Caption;
                }
            }
            return "";
        }
        protected override string GetValueName()
        {
            return "Options_Codecs";
        }
        protected override string GetCaption()
        {
            return _Caption;
        }
        protected override string GetToolTip()
        {
            return _ToolTip;
        }
        /// <summary>
        /// Первичное добавление списка элементов меню (могут быть заголовки)
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // Reads the UI value and ignores currentValue. Because the index is taken after each
            // add and the loop does not stop, the last entry with an equal caption becomes
            // current.
            string newC = GetValueFromUI();
            foreach (var tag in _Modes)
            {
                list.Add(tag.Caption);
                if (newC == tag.Caption) current = list.Count - 1;
            }
        }
        #endregion
    }
}

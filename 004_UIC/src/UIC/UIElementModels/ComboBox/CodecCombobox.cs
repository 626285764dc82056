/*
 * Combo box model for picking the codec or renderer of one WinCodec slot. The constructor asks the
 * engine platform API to list the codecs into _CodecsList (ID to caption) and to return the
 * current ID, then rewrites the captions. Video renderers get localized hints and a "not
 * installed" mark for madVR, and for other types the zero-GUID caption becomes "None". The view
 * holds only captions, so FindCurrentID maps the shown caption back to an ID for OnOK, GetID and
 * the Properties button. OnOK writes that ID into the WinCodec only when it differs from the
 * stored one.
 */
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class CodecCombobox : BaseModel
    {
        #region Private fields
        private string _Caption;
        private string _ToolTip;

        // Current in memory value - ID
        private string _CurrentID;
        // ID --> caption for UI
        private string _CurrentCodecCaption;

        // WinCodec as containers of store variables
        private CPC.Engines.ProgEngine.WinCodec _Codec = null;
        #endregion

        #region Public fields
        // Indier for changing value in OK, predompted reset _CurrentID
        // Need if is value in list still not actual and have to reset by manually
        public bool bNotSetValueInOK;

        /// <summary>
        /// Keys are codec IDs and values are the captions shown in the UI; every lookup from the
        /// view goes by caption, so duplicate captions resolve to whichever match the search meets.
        /// </summary>
        public Dictionary<string, string> _CodecsList = new Dictionary<string, string>();
        #endregion

        #region Constructor
        /*
        ** context - parent view
        ** codec, caption, tooltip - parameters of dialog box
        ** 
        ** _CodecsList - list of codecs in id-caption form
        ** _CurrentCodecCaption - set as caption for current _CurrentID
        **
        ** CreateView - build UI
        */
        public CodecCombobox(UIC.DialogPanels.BaseDlgPanel context, CPC.Engines.ProgEngine.WinCodec codec, string caption, string tooltip = "")
            : base(context)
        {
            _Caption = caption;
            _ToolTip = tooltip;
            _Codec = codec;
            // Any exception while listing codecs or building captions is caught and ignored,
            // leaving whatever state was reached, and the view is still created.
            try
            {
                // Without an engine platform API nothing is listed, _CurrentID becomes empty and
                // the list stays empty. When the API is present, the returned ID is stored in both
                // _Codec.ID and _CurrentID.
                if (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.GetEnginePlatformApi() != null)
                {
                    // enum codecs and getting current codec ID
                    _Codec.ID = _CurrentID = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.EnAPI_EnumCodecs(_Codec.Type, _CodecsList);

                    // But caption for video renderer like a "VMR9: Video Mixing Renderer 9"
                    if (codec == CPC.Engines.ProgEngine.WinCodec.VideoRenderer)
                    {
                        // Captions are rebuilt into a new dictionary with the same keys, which
                        // then replaces _CodecsList.
                        Dictionary<string, string> h = new Dictionary<string, string>();
                        foreach (var c in _CodecsList)
                        {
                            string text;
                            // On AndroidTVFull the raw caption is kept. Elsewhere the renderer
                            // names VMR7, VMR9, VMR9+, EVR, EVR+ and MPC get a localized hint; for
                            // example, "EVR" becomes "EVR: " followed by the VideoRendererHintEVR
                            // text.
                            switch (CPC.Customization.GlobalCPC.CpcPlatform)
                            {
                                case CPC.Customization.ECpcPlatform.AndroidTVFull:
                                    text = c.Value; // For Android TV hide explanation for codecs
                                    break;
                                default:
                                    // Add  caption for video renderer like a "VMR9: Video Mixing Renderer 9"
                                    switch (c.Value)
                                    {
                                        case "VMR7":
                                            text = c.Value + ": " + g.GetString("VideoRendererHintVMR7");
                                            break;
                                        case "VMR9":
                                            text = c.Value + ": " + g.GetString("VideoRendererHintVMR9");
                                            break;
                                        case "VMR9+":
                                            text = c.Value + ": " + g.GetString("VideoRendererHintVMR9Custom");
                                            break;
                                        case "EVR":
                                            text = c.Value + ": " + g.GetString("VideoRendererHintEVR");
                                            break;
                                        case "EVR+":
                                            text = c.Value + ": " + g.GetString("VideoRendererHintEVRCustom");
                                            break;
                                        case "MPC":
                                            text = c.Value + ": " + g.GetString("VideoRendererHintMPC");
                                            break;
                                        default:
                                            text = c.Value;
                                            break;
                                    }
                                    break;
                            }

                            // Mark madVR renderer if it isn't installed
                            if (text.ToLower().IndexOf("mad") >= 0)
                            {
                                // Any caption containing "mad", in any letter case, is checked
                                // against the renderer's supported caps; if the RSC_InstalledMadVr
                                // bit is not set, a localized " (Not installed)" is appended.
                                if ((CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(c.Key) 
                                    & CPC.Engines.ProgEngine.EnWrapper.RenderSupportedCaps.RSC_InstalledMadVr) != 
                                    CPC.Engines.ProgEngine.EnWrapper.RenderSupportedCaps.RSC_InstalledMadVr)
                                {
                                    text += " (" +  g.GetString("Not installed") + ")";
                                }
                            }
                            // Names without a hint keep their raw caption, so every listed key
                            // stays in the list.
                            h[c.Key] = text;
                        }
                        _CodecsList = h;

                    }
                    else
                    {
                        // A stored ID equal to the zero-GUID literal is replaced by the localized
                        // "None" text; OnOK turns that text back into the literal before
                        // comparing.
                        if (codec.ID == "00000000-0000-0000-0000-000000000000")
                        {
                            codec.ID = g.GetString("None");
                        }


                        // Keys and values are copied out so the dictionary can be cleared and
                        // refilled while looping over the copies; each caption equal to the
                        // zero-GUID literal becomes "None".
                        List<string> tempIds = new List<string>();
                        List<string> tempCaptions = new List<string>();
                        tempIds.AddRange(_CodecsList.Keys);
                        tempCaptions.AddRange(_CodecsList.Values);
                        _CodecsList.Clear();
                        for (int i = 0; i < tempIds.Count; i++)
                        {
                            var text = tempCaptions[i];
                            if (text == "00000000-0000-0000-0000-000000000000")
                            {
                                // Replace for properties dialog if not set codec.
                                // Stored in Namespaces of names, not of ID
                                text = g.GetString("None");
                            }
                            _CodecsList[tempIds[i]] = text;
                        }
                    }

                    // If all still is empty
                    if (_CodecsList.Count == 0)
                    {
                        // An empty list still gets one selectable entry, an empty ID with the
                        // caption "None".
                        _CodecsList.Add("", g.GetString("None"));
                    }
                    // Set active caption
                    else if (_CurrentID != null)
                    {
                        // TryGetValue sets the caption to null when the current ID is not in the
                        // list.
                        _CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
                    }
                }
                else
                {
                    _CurrentID = "";
                }
            }
            catch
            {
            }

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }
        #endregion

        #region Public methods
        // After launching properties dialog
        public override void UpdateValue()
        {
            // _CodecsList - new loaded
            _CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
            // Looks up the caption again in the list, which may have been reloaded, and writes it
            // directly to _View instead of going through SetValue.
            _View.SetValue(GetValue());
        }

        /*
        ** Set value by ID.
        */
        public void SetValueByID(string id)
        {
            // Updates the remembered ID and its caption; an unknown ID leaves the caption null,
            // and that null is what SetValue receives.
            _CurrentID = id;
            _CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
            SetValue(_CurrentCodecCaption);
        }

        public override bool IsCaptionOnTop()
        {
            // The caption goes above the box only for the video renderer slot, and not on
            // AndroidTVFull.
            return (_Codec == CPC.Engines.ProgEngine.WinCodec.VideoRenderer) && (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.AndroidTVFull);
        }

        /// <summary>
        /// Buttom "Properties..."
        /// </summary>
        public override bool IsNeedPropertiesButton()
        {
            // The Properties button is shown for every codec type except the demultiplexer and the
            // two audio renderer types, and not at all when no WinCodec was given.
            return _Codec != null &&
                // Demultiplector already have custom properties dialog
                _Codec.Type != CPC.Engines.ProgEngine.WinCodec.Demultiplexor.Type &&
                // Now don't support audio renederers
                _Codec.Type != CPC.Engines.ProgEngine.WinCodec.AudioRenderer.Type &&
                _Codec.Type != CPC.Engines.ProgEngine.WinCodec.AudioAC3Renderer.Type;
        }

        public override void OnOptionsButtonClick()
        {
            CPC.Engines.ProgEngine.IEnginePlatformApi api = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.GetEnginePlatformApi();
            if (api != null)
            {
                // The ID comes from the caption now in the view, not from _CurrentID, so the
                // properties dialog opens for the selection that has not been saved yet.
                string curID = FindCurrentID();
                api.EnAPI_ShowCodecProperties(System.IntPtr.Zero, false, GetValueFromUI(), curID);
            }
        }

        /// <summary>
        /// Get ID of the selected codec
        /// </summary>
        public string GetID()
        {
            return FindCurrentID();
        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // Not actual and not changed value
            if (bNotSetValueInOK)
            {
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            }
            string curID = FindCurrentID();
            // Reverses the constructor's "None" substitution: if the stored ID holds the localized
            // "None", the zero-GUID literal is used for the comparison. For example, stored "None"
            // and a selected key equal to the zero GUID count as unchanged.
            string validNullID = _Codec.ID == CPC.Loc.g.GetString("None") ? "00000000-0000-0000-0000-000000000000" : _Codec.ID;
            if (validNullID != curID)
            {

                // A differing ID is written into the shared WinCodec, and the dialog is told the
                // channel must be refreshed.
                _Codec.ID = curID;
                return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
            }
            return UIC.DialogPanels.EApplyDialogResult.NoChanged;
        }
        #endregion

        #region Private metods
        /// <summary>
        /// Linear search by caption; returns the first key whose caption equals the view text, or
        /// an empty string when none does.
        /// </summary>
        private string FindCurrentID()
        {
            // Not use _CurrentID, only UI caption value

            string uiCaption = GetValueFromUI();
            foreach (var data in _CodecsList)
            {
                if (data.Value == uiCaption)
                {
                    return data.Key;
                }
            }
            return "";
        }
        #endregion

        #region Abstract implementing
        /// <summary>
        /// Get current value of UI.
        /// </summary>
        protected override string GetValue()
        {
            // Null when the current ID had no caption in the list.
            return _CurrentCodecCaption;
        }

        /// <summary>
        /// Value name
        /// </summary>
        protected override string GetValueName()
        {
            // Each codec slot gets its own value name by appending _Codec.Type to "Options_".
            return "Options_" + _Codec.Type;
        }

        /// <summary>
        /// Caption of widget
        /// </summary>
        protected override string GetCaption()
        {
            return _Caption;
        }

        protected override string GetToolTip()
        {
            return _ToolTip;
        }

        /// <summary>
        /// Ignores currentValue and matches against the caption now in the view. The list follows
        /// the dictionary's enumeration order, and if several captions match, the last one sets
        /// current.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            string curValue = GetValueFromUI();
            foreach (KeyValuePair<string, string> data in _CodecsList)
            {
                list.Add(data.Value);
                if (curValue == data.Value)
                {
                    current = list.Count - 1;
                }
            }
        }
        #endregion
    }
}

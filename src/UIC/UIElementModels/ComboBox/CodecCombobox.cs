/*
 * Shows a combo box for choosing a Windows codec or filter for one WinCodec slot. The constructor
 * asks the engine platform API to enumerate candidates into an ID-to-caption dictionary and
 * records the current ID, both on the WinCodec and locally. Captions are then adjusted for
 * display. The UI holds captions, so FindCurrentID maps the chosen caption back to an ID for the
 * properties dialog, GetID and OnOK. OnOK writes the ID into the WinCodec object.
 */
using UIC.DialogPanels;
using System.Collections.Generic;

using CPC.Engines.ProgEngine;
using NoPCL;
using System;
using System.Windows.Forms;

namespace UIC.UIElementModels.ComboBox
{
    class CodecCombobox : BaseModel
    {
        /// <summary>
        /// Maps codec ID to the caption shown in the popup. Keys are the IDs written back on OK.
        /// </summary>
        public Dictionary<string, string> _CodecsList = new Dictionary<string, string>();
        /// <summary>
        /// When set, OnOK leaves the codec untouched and reports no change.
        /// </summary>
        public bool bNotSetValueInOK = false;
        string _Caption;
        string _ToolTip;

        string _CurrentID;
        string _CurrentCodecCaption;

        WinCodec _Codec;

        public CodecCombobox(BaseDlgPanel context, WinCodec codec, string caption, string tooltip="")  : base(context)
        {
            _Caption = caption;
            _ToolTip = tooltip;
            _Codec = codec;

            
            try
            {

                IEnginePlatformApi api = EnginePlatformApiCPCImp.GetEnginePlatformApi();
                if (api != null)
                {
                    // The enumeration fills _CodecsList and returns the current ID. That ID is
                    // stored both on the passed codec and in _CurrentID.
                    codec.ID = _CurrentID = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.EnAPI_EnumCodecs(_Codec.Type, _CodecsList);
                    if (codec == WinCodec.VideoRenderer)
                    {
                        Dictionary<string, string> caption2ID = new Dictionary<string, string>();
                        foreach (var v in _CodecsList)
                        {
                            string v2 = v.Value;

                            // On non-Win32 platforms, known video renderer names get a localized
                            // hint appended, for example "EVR" becomes "EVR: " plus the EVR hint
                            // text.
                            if (CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Win32)
                            {
                                switch (v2)
                                {
                                    case "VMR7":
                                        v2 = v2 + ": " + CPC.Loc.g.GetString("VideoRendererHintVMR7");
                                        break;
                                    case "VMR9":
                                        v2 = v2 + ": " + CPC.Loc.g.GetString("VideoRendererHintVMR9");
                                        break;
                                    case "VMR9+":
                                        v2 = v2 + ": " + CPC.Loc.g.GetString("VideoRendererHintVMR9Custom");
                                        break;
                                    case "EVR":
                                        v2 = v2 + ": " + CPC.Loc.g.GetString("VideoRendererHintEVR");
                                        break;
                                    case "EVR+":
                                        v2 = v2 + ": " + CPC.Loc.g.GetString("VideoRendererHintEVRCustom");
                                        break;
                                    case "MPC":
                                        v2 = v2 + ": " + CPC.Loc.g.GetString("VideoRendererHintMPC");
                                        break;
                                }
                            }

                            // Any renderer whose caption contains "mad" in any case is checked for
                            // the MadAvailable capability. If that capability is missing, "(Not
                            // installed)" is appended.
                            if (v2.ToLower().IndexOf("mad") >= 0)
                            {
                                BaseEngine.EVideoRenderCaps caps = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(v.Key);
                                if ((caps & BaseEngine.EVideoRenderCaps.MadAvailable) != BaseEngine.EVideoRenderCaps.MadAvailable)
                                {
                                    v2 = v2 + " (" + CPC.Loc.g.GetString(@"Not installed") + ")";
                                }
                            }

                            caption2ID[v.Key] = v2;
                        }

                        // The rebuilt dictionary keeps the same IDs and replaces only the
                        // captions.
                        _CodecsList = caption2ID;
                    }
                    else
                    {
                        // The zero GUID is shown as the localized None, both in the codec's ID and
                        // in any caption. OnOK maps None back before comparing.
                        if (codec.ID == "00000000-0000-0000-0000-000000000000")
                            codec.ID = CPC.Loc.g.GetString(@"None");

                        List<string> v1 = new List<string>();
                        List<string> v2 = new List<string>();

                        // The keys and values are copied into two parallel lists, and the
                        // dictionary is then refilled. The two lists stay aligned because a
                        // dictionary enumerates Keys and Values in the same order.
                        v1.AddRange(_CodecsList.Keys);
                        v2.AddRange(_CodecsList.Values);
                        _CodecsList.Clear();

                        for (int i = 0; i < v1.Count; i++)
                        {
                            string s = v2[i];
                            if (s == "00000000-0000-0000-0000-000000000000")
                                s = CPC.Loc.g.GetString(@"None");

                            _CodecsList[v1[i]] = s;
                        }
                    }

                    // An empty enumeration still gives one selectable entry, an empty ID captioned
                    // None. If the current ID is not in the list, the current caption stays null.
                    if (_CodecsList.Count == 0)
                    {
                        _CodecsList.Add("", CPC.Loc.g.GetString(@"None"));
                    }
                    else
                    {
                        if (_CurrentID  != null)
                            _CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
                    }
                }
                else
                {
                    // Without an engine platform API, the current ID is empty, and the list stays
                    // empty as well, because the empty-list fallback is skipped.
                    _CurrentID = "";
                }
            }
            catch
            {
            }

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
        }

        public override void UpdateValue()
        {
            _CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
            _View.SetValue(GetValue());
        }

        /// <summary>
        /// Selects by ID. An ID that is not in the list leaves the caption null, and that null is
        /// what gets pushed to the view.
        /// </summary>
        public void SetValueByID(string id)
        {
            _CurrentID = id;

            _CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
            SetValue(_CurrentCodecCaption);
        }

        public override bool IsCaptionOnTop()
        {
            // Puts the caption on top only for the video renderer on non-Win32 platforms, where
            // the renderer captions carry long hints.
            return (_Codec == WinCodec.VideoRenderer && CPC.Customization.GlobalCPC.CpcPlatform != CPC.Customization.ECpcPlatform.Win32);
        }

        public override bool IsNeedPropertiesButton()
        {
            // Demultiplexor, audio renderer and AC3 audio renderer slots get no properties button.
            return _Codec != null &&
                _Codec.Type != WinCodec.Demultiplexor.Type &&
                _Codec.Type != WinCodec.AudioRenderer.Type &&
                _Codec.Type != WinCodec.AudioAC3Renderer.Type;
        }

        public override void OnOptionsButtonClick()
        {
            IEnginePlatformApi api = EnginePlatformApiCPCImp.GetEnginePlatformApi();
            if (api != null)
            {
                string id = FindCurrentID();

                // Opens the codec's properties for the selected caption and its ID, with no owner
                // window. The returned result is ignored.
                if (api.EnAPI_ShowCodecProperties(IntPtr.Zero, false, GetValueFromUI(), id))
                {
                }
            }
        }

        public string GetID()
        {
            return FindCurrentID();
        }

        public override EApplyDialogResult OnOK()
        {
            if (bNotSetValueInOK)
                return EApplyDialogResult.NoChanged;

            string id = FindCurrentID();

            // The codec's ID may hold the localized None set by the constructor, so it is turned
            // back into the zero GUID. For example, if the stored ID was the zero GUID and the
            // user keeps None, both sides become the zero GUID and NoChanged is returned.
            string curId = _Codec.ID;
            if (curId == CPC.Loc.g.GetString(@"None"))
                curId = "00000000-0000-0000-0000-000000000000";

            if (curId == id)
                return EApplyDialogResult.NoChanged;

            _Codec.ID = id;
            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        private string FindCurrentID()
        {
            // This is a reverse lookup: the first ID whose caption equals the UI text is returned,
            // and an empty string is returned when no caption matches.
            string cur = GetValueFromUI();

            foreach (var v in _CodecsList)
            {
                if (v.Value == cur)
                {
                    return v.Key;
                }
            }
            return "";
        }

        protected override string GetValue()
        {
            return _CurrentCodecCaption;
        }

        protected override string GetValueName()
        {
            return "Options_" + _Codec.Type;
        }

        protected override string GetCaption()
        {
            return _Caption;
        }

        protected override string GetToolTip()
        {
            return _ToolTip;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            string cur = GetValueFromUI();
            // Marks the entry that equals the UI's current text. With duplicate captions, the last
            // one wins.
            foreach (var v in _CodecsList)
            {
                list.Add(v.Value);
                if (cur == v.Value)
                    current = list.Count - 1;
            }
        }
    }
}

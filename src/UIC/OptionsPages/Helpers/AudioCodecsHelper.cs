/*
 * Builds the audio part of a codec page: AAC, MPEG and AC3 decoder comboboxes, then two renderer
 * sections (general output and AC3 output), each split into a type combobox and a device combobox.
 * AudioRenderersHelper links each pair. It keeps a copy of the full device list and replaces the
 * type list with three fixed groups. It then refills the device combobox with only the devices of
 * the chosen group. The group is read from the device key after any '*': 'progar:wasapi:' keys
 * form one group, other 'progar:' keys a second, and everything else the system group.
 */
using CPC.Engines.ProgEngine;

using System;
using System.Collections.Generic;
using System.Text;

using UIC.LeftSide;
using UIC.Managers;
using UIC.OptionsPages.Helpers;
using UIC.UIControls;
using UIC.UIControls.ComboBox;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace UIC.OptionsPages.Helpers
{
    class AudioCodecsHelper
    {
        private CodecCombobox _AudioAAC;
        private CodecCombobox _AudioMPG;
        private CodecCombobox _AudioAC3;

        private AudioRenderersHelper _AudioRenderersHelper;
        private CodecCombobox _AudioRendererType;
        private CodecCombobox _AudioRendererDevice;

        private AudioRenderersHelper _Ac3AudioRenderersHelper;
        private CodecCombobox _AudioAc3RendererType;
        private CodecCombobox _AudioAc3RendererDevice;
        /// <summary>
        /// Both comboboxes of a pair are bound to the same codec, so the device combobox starts
        /// with the full renderer list. The helpers are built last, after both lists are filled,
        /// because each helper copies that list before trimming it.
        /// </summary>
        public AudioCodecsHelper(LeftSideBasePage context, UIElementModelsViewCreator Creator)
        {
            _AudioAAC = new CodecCombobox(context, WinCodec.AudioAAC, "AAC", "");
            _AudioMPG = new CodecCombobox(context, WinCodec.AudioMPG, "mpeg", "");
            _AudioAC3 = new CodecCombobox(context, WinCodec.AudioAC3, "AC3", "");
            // Divider lines separate the decoder group from the renderers and the two renderer
            // sections from each other.
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioRendererType = new CodecCombobox(context, WinCodec.AudioRenderer, CPC.Loc.g.GetString("Audio output"), "");
            _AudioRendererDevice = new CodecCombobox(context, WinCodec.AudioRenderer, "", "");
            UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
            _AudioAc3RendererType = new CodecCombobox(context, WinCodec.AudioAC3Renderer, CPC.Loc.g.GetString("Audio output") + " [AC3]", "");
            _AudioAc3RendererDevice = new CodecCombobox(context, WinCodec.AudioAC3Renderer, "", "");

            _AudioRenderersHelper = new AudioRenderersHelper(_AudioRendererType, _AudioRendererDevice, WinCodec.AudioRenderer);
            _Ac3AudioRenderersHelper = new AudioRenderersHelper(_AudioAc3RendererType, _AudioAc3RendererDevice,
                WinCodec.AudioAC3Renderer);
        }

        /// <summary>
        /// The settings argument is not read; each control reloads from its own codec.
        /// </summary>
        public void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            _AudioAAC.UpdateValue();
            _AudioMPG.UpdateValue();
            _AudioAC3.UpdateValue();

            _AudioRenderersHelper.UpdateValueFromCurrentID();
            _Ac3AudioRenderersHelper.UpdateValueFromCurrentID();
        }
    }

    class AudioRenderersHelper
    {
        CodecCombobox DeviceComboBox;
        CodecCombobox TypeComboBox;
        CPC.Engines.ProgEngine.WinCodec m_Current;
        /// <summary>
        /// Full device list copied at construction. The device combobox's own list is rebuilt from
        /// this copy on every type change, so it is the only complete one.
        /// </summary>
        Dictionary<string, string> m_SourceList;

        #region Помощь корректировки работы комбобоксов и их выбора из-за добавления директшоу рендера и рендера wasapi

        bool IsProgRender(string name)
        {
            // Needs more than seven characters, so a bare 'progar:' with nothing after it counts
            // as a system renderer. The prefix test is case-insensitive.
            return (name.Length > 7) && (name.Substring(0, 7).ToLower() == "progar:");
        }
        /// <summary>
        /// Определяем является ли данный рендер wasapi.
        /// Вызывать ТОЛЬКО после IsProgRender
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        bool IsProgRenderWasApi(string name)
        {
            return (name.Length > 14) && (name.Substring(0, 14).ToLower() == "progar:wasapi:");
        }

        string GetTypeID(string name)
        {
            if (IsProgRender(name))
            {
            if (IsProgRenderWasApi(name)) return "progwas";
                    return "prog";
            }

            return "sys";
        }

        /// <summary>
        /// Unlike GetTypeID, this strips everything up to and including the first '*' before
        /// testing, and maps null or empty to 'sys'. Example: 'x*progar:wasapi:Out' gives
        /// 'progwas', 'x*progar:Out' gives 'prog', 'Out' gives 'sys'.
        /// </summary>
        string GetTypeIDFromCodecID(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                int pos = name.IndexOf("*");
                if (pos >= 0)
                {
                    name = name.Substring(pos + 1);
                }
                if (IsProgRender(name)) 
                { 
                    if (IsProgRenderWasApi(name)) return "progwas"; 
                    return "prog"; 
                }
            }

            return "sys";
        }
        /// <summary>
        /// Applied to display names, not keys. The longer WASAPI prefix is tested first, since the
        /// seven-character cut would leave 'wasapi:' in the name. Example: 'progar:wasapi:Out'
        /// becomes 'Out'.
        /// </summary>
        string GetNameWithoutType(string name)
        {
            if (IsProgRenderWasApi(name)) return name.Substring(14);
            if (IsProgRender(name)) return name.Substring(7);
            return name;
        }

        #endregion


        List<string> m_Renders = new List<string>();

        /// <summary>
        /// The device list is copied first because UpdateDeviceListForID clears it. The type keys
        /// are written in the order prog, progwas, sys, which ComboBox_SelectedIndexChanged relies
        /// on to turn an index back into a key.
        /// </summary>
        public AudioRenderersHelper(CodecCombobox type, CodecCombobox device, CPC.Engines.ProgEngine.WinCodec codec)
        {
            m_Current = codec;
            // Копирует полностью заполненный DeviceComboBox в список
            m_SourceList = new Dictionary<string, string>();
            foreach (string k in device._CodecsList.Keys) m_SourceList[k] = device._CodecsList[k];

            // Вместо существующего списка типов прописываем тут свои
            type._CodecsList.Clear();
            type._CodecsList["prog"] = "Prog Audio Renderer";
            type._CodecsList["progwas"] = "Prog Audio Renderer(WASAPI)";
            type._CodecsList["sys"] = "System";
            
            // Чистим список рендеров
            m_Renders.Clear();

            DeviceComboBox = device;
            TypeComboBox = type;

            type.bNotSetValueInOK = true;
            
            if (m_bFirstInitOfComboBoxs)
            {
                TypeComboBox.OnChangeEvent += new BaseModel.OnChangeEventHandler(ComboBox_SelectedIndexChanged);
            }

            UpdateValueFromCurrentID();
        }

        bool m_bFirstInitOfComboBoxs = true;

        public void UpdateValueFromCurrentID()
        {
            UpdateComoboxs();

            if (m_Current != null)
            {
                string currentTypeID = GetTypeIDFromCodecID(m_Current.ID);

                UpdateDeviceListForID(currentTypeID);

            }
        }

        /// <summary>
        /// Takes the type of the source key equal to the current codec ID; with an empty current ID
        /// it takes the type of the first key. When no key matches, SetValueByID receives an empty
        /// ID.
        /// </summary>
        void UpdateComoboxs()
        {
            string id = "";
            foreach (string k in m_SourceList.Keys)
            {
                if (String.IsNullOrEmpty(m_Current.ID) || (m_Current.ID == k))
                {
                    id = GetTypeIDFromCodecID(k);
                    break;
                }
            }

            TypeComboBox.SetValueByID(id);
        }


        void ComboBox_SelectedIndexChanged(int index, string value)
        {
            // This array order must match the order in which the constructor added the type keys;
            // an index outside 0 to 2 throws IndexOutOfRangeException.
            string[] items = new string[3] { "prog", "progwas", "sys" };

            string id = items[index];

            UpdateDeviceListForID(id);
        }

        /// <summary>
        /// Selects the current codec ID when it is among the matching keys, otherwise the first
        /// matching key, otherwise nothing. Example: keys 'a', 'progar:b', 'progar:c', current ID
        /// 'progar:c', type 'prog'. The list gets b and c; id becomes 'progar:b' at the first
        /// match, then 'progar:c'.
        /// </summary>
        private void UpdateDeviceListForID(string currentTypeID)
        {
            DeviceComboBox ._CodecsList.Clear();
            m_Renders.Clear();
            string id = "";
            foreach (string k in m_SourceList.Keys)
            {
                string v = m_SourceList[k];
                if (GetTypeIDFromCodecID(k) == currentTypeID)
                {
                    DeviceComboBox._CodecsList[k] = GetNameWithoutType(v);
                    m_Renders.Add(k);

                    if (m_Current.ID == k)
                    {
                        id = k;
                    }
                    if (String.IsNullOrEmpty(id))
                    {
                        id = k;
                    }
                }
            }

            // Selection uses the full key as stored in the device list.
            DeviceComboBox.SetValueByID(id);
        }

        /// <summary>
        /// Returns the full device key, prefix and any '*' part included, not the shortened display
        /// name.
        /// </summary>
        internal string GetValue()
        {
            return DeviceComboBox.GetID();
        }
    }
}

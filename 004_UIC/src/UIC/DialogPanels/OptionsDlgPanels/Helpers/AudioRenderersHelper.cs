/*
 * Splits one audio renderer codec setting into a type combo box and a device combo box. The
 * constructor copies the device combo's original key-to-name list into m_SourceList and replaces
 * the type list with three fixed entries (prog, progwas, sys). It then hooks type changes and sets
 * both combos from the current codec ID. The type of a key comes from its prefix ("progar:" or
 * "progar:wasapi:", checked after any '*'). UpdateDeviceListForID refills the device combo with
 * only the keys of one type, showing their names without the prefix, while the saved value stays
 * the full key.
 */
using System;
using System.Collections.Generic;
using UIC.UIElementModels;
using UIC.AppWindows;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class AudioRenderersHelper
    {
        CPC.Engines.ProgEngine.WinCodec m_Current = null;
        Dictionary<string, string> m_SourceList = null;
      
        UIElementModels.ComboBox.CodecCombobox DeviceComboBox;
        UIElementModels.ComboBox.CodecCombobox TypeComboBox;

        /// <summary>
        /// Prefix test ignores case and needs at least one character after it, e.g.
        /// "ProgAR:Speakers" is true while a bare "progar:" is false.
        /// </summary>
        bool IsProgRender(string name)
        {
            return name.Length > 7 && name.Substring(0, 7).ToLower() == "progar:";
        }
        /// <summary>
        /// WASAPI names also pass IsProgRender, so every caller tests the WASAPI prefix first.
        /// </summary>
        bool IsProgRenderWasApi(string name)
        {
            return name.Length > 14 && name.Substring(0, 14).ToLower() == "progar:wasapi:";
        }
        string GetTypeID(string name)
        {
            if( IsProgRender(name) )
            {
                if( IsProgRenderWasApi(name) ) return "progwas";
                return "prog";
            }
            return "sys";
        }
        /// <summary>
        /// Only the text after the first '*' is classified, e.g. "a*progar:wasapi:Out" gives
        /// "progwas"; null or empty input gives "sys".
        /// </summary>
        string GetTypeIDFromCodecID(string name)
        {
            if( !String.IsNullOrEmpty(name) )
            {
                int index = name.IndexOf("*");

                if( index >= 0 )
                {
                    name = name.Substring(index + 1);
                }

                if( IsProgRender(name) )
                {
                    if( IsProgRenderWasApi(name) ) return "progwas";
                    return "prog";
                }
            }
            return "sys";
        }
        /// <summary>
        /// Strips the longer WASAPI prefix first, e.g. "progar:wasapi:Out" becomes "Out" and
        /// "progar:Out" becomes "Out".
        /// </summary>
        string GetNameWithoutType(string name)
        {
            if( IsProgRenderWasApi(name) ) return name.Substring(14);
            if( IsProgRender(name) ) return name.Substring(7);
            return name;
        }

        /// <summary>
        /// Returns the selected device key, which is the full key and not the shortened display
        /// name.
        /// </summary>
        internal string GetValue()
        {
            return DeviceComboBox.GetID();
        }
        
        List<string> m_Renders = new List<string>();
        bool m_bFirstInitOfComboBoxs = true;
        public AudioRenderersHelper(UIElementModels.ComboBox.CodecCombobox type, UIElementModels.ComboBox.CodecCombobox device, CPC.Engines.ProgEngine.WinCodec codec)
        {
            m_Current = codec;
            m_SourceList = new Dictionary<string, string>();
            // Keys are copied so that later clears of the device combo's list do not lose the
            // source entries.
            foreach( var i in device._CodecsList.Keys )
            {
                m_SourceList[i] = device._CodecsList[i];
            }

            // The type index order here must match the typeIDs array in
            // ComboBox_SelectedIndexChanged, which maps indices 0, 1, 2 to prog, progwas, sys.
            type._CodecsList.Clear();
            type._CodecsList["prog"] = "Prog Audio Renderer";
            type._CodecsList["progwas"] = "Prog Audio Renderer(WASAPI)";
            type._CodecsList["sys"] = "System";

            m_Renders.Clear();

            DeviceComboBox = device;
            TypeComboBox = type;
            type.bNotSetValueInOK = true;

            if( m_bFirstInitOfComboBoxs )
            {
                TypeComboBox.OnChangeEvent += new UIElementModels.ComboBox.BaseModel.OnChangeEventHandler(ComboBox_SelectedIndexChanged);
            }

            UpdateValueFromCurrentID();
        }
        
        /// <summary>
        /// The type combo is set first, then the device list is rebuilt for the type of the current
        /// codec ID.
        /// </summary>
        public void UpdateValueFromCurrentID()
        {
            UpdateComoboxs();

            if( m_Current != null )
            {
                string TypeID = GetTypeIDFromCodecID(m_Current.ID);
                UpdateDeviceListForID(TypeID);
            }
        }
        /// <summary>
        /// Picks the type of the source key equal to the current ID, or of the first key when the
        /// current ID is empty; with no match, "" is passed to SetValueByID.
        /// </summary>
        void UpdateComoboxs()
        {
            string value = "";
            foreach( var i in m_SourceList.Keys )
            {
                if( String.IsNullOrEmpty(m_Current.ID) || m_Current.ID == i )
                {
                    value = GetTypeIDFromCodecID(i);
                    break;
                }
            }

            TypeComboBox.SetValueByID(value);
        }


        /// <summary>
        /// Expects index 0 to 2; other values would fall outside typeIDs.
        /// </summary>
        void ComboBox_SelectedIndexChanged(int index , string value)
        {
            string[] typeIDs = { "prog", "progwas", "sys" };
            UpdateDeviceListForID(typeIDs[index]);
        }

        /// <summary>
        /// Example: keys A (sys), B (prog) and C (prog), current C, type prog; the list gets B and
        /// C, last becomes B at B and then C at C, so C is selected. With current A, B would be
        /// selected, and with no matching keys "" is passed.
        /// </summary>
        void UpdateDeviceListForID(string currentTypeID)
        {
            DeviceComboBox._CodecsList.Clear();

            m_Renders.Clear();

            string last = "";
            foreach( var i in m_SourceList.Keys )
            {
                var name = m_SourceList[i];
                var tid = GetTypeIDFromCodecID(i);
                if( tid == currentTypeID )
                {
                    DeviceComboBox._CodecsList[i] = GetNameWithoutType(name);
                    m_Renders.Add(i);

                    if( m_Current.ID == i ) last = i;

                    if( String.IsNullOrEmpty(last) ) last = i;
                }
            }

            // Selection uses the full key, the same key the device list is filled with.
            DeviceComboBox.SetValueByID(last);
        }

    }
}

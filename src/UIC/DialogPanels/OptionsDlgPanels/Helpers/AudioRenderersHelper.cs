/*
 * Splits one flat list of audio renderers into a type choice and a device choice. The constructor
 * copies the device combobox's key-to-name list into m_SourceList, replaces the type list with
 * prog, progwas and sys, and hooks type changes. A key's type comes from its text after any '*': a
 * "progar:wasapi:" prefix gives progwas, "progar:" gives prog, and anything else gives sys.
 * Whenever the type is chosen, by the user or by UpdateValueFromCurrentID, the device combobox is
 * refilled with only that type's entries, their names stripped of the prefix, and one device is
 * selected.
 */
using System;
using static CPC.Loc;
using System.Collections.Generic;
using System.Windows.Forms;
using UIC.UIElementModels.ComboBox;
using CPC.Engines.ProgEngine;

namespace UIC.DialogPanels.OptionsDlgPanels.Helpers
{
    class AudioRenderersHelper
    {
        /// <summary>
        /// Codec whose ID is the current renderer key, matched against m_SourceList keys.
        /// </summary>
        WinCodec m_Current;
        /// <summary>
        /// Copy taken once in the constructor; it is the source for every rebuild, since the device
        /// combobox's own list is cleared each time.
        /// </summary>
        Dictionary<string, string> m_SourceList;

        /// <summary>
        /// Case-insensitive, and the name must be longer than the prefix: "ProgAR:Speakers" is
        /// true, while "progar:" alone is false.
        /// </summary>
        bool IsProgRender(string name)
        {
            return name.Length > 7 && name.Substring(0, 7).ToLower() == "progar:";
        }
        bool IsProgRenderWasApi(string name)
        {
            // Same test for the 14-character WASAPI prefix.
            return name.Length > 14 && name.Substring(0, 14).ToLower() == "progar:wasapi:";
        }
        string GetTypeID(string name)
        {
            if (IsProgRender(name))
            {
                if (IsProgRenderWasApi(name))
                {
                    return "progwas";
                }
                else
                {
                    return "prog";
                }
            }
            else return "sys";
        }
        /// <summary>
        /// Drops everything up to the first '*', so "3*progar:wasapi:Out" is tested as
        /// "progar:wasapi:Out" and gives "progwas". Null or empty gives "sys".
        /// </summary>
        string GetTypeIDFromCodecID(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                int i = name.IndexOf("*");
                if (i >= 0) name = name.Substring(i + 1);

                if (IsProgRender(name))
                {
                    if (IsProgRenderWasApi(name))
                    {
                        return "progwas";
                    }
                    return "prog";
                }
            }
            return "sys";
        }
        /// <summary>
        /// The longer prefix is checked first; otherwise "progar:wasapi:Out" would lose only 7
        /// characters and leave "wasapi:Out". With the longer check it yields "Out".
        /// </summary>
        string GetNameWithoutType(string name)
        {
            if (IsProgRenderWasApi(name))
            {
                return name.Substring(14);
            }
            else if (IsProgRender(name))
            {
                return name.Substring(7);
            }
            else return name;
        }
        List<string> m_Renders = new List<string>();
        CodecCombobox DeviceComboBox = null;
        CodecCombobox TypeComboBox = null;
        bool m_bFirstInitOfComboBoxs = true;

        public AudioRenderersHelper(CodecCombobox type, CodecCombobox device, WinCodec codec)
        {
            m_Current = codec;
            m_SourceList = new Dictionary<string, string>();
            foreach (var iKey in device._CodecsList.Keys)
            {
                m_SourceList[iKey] = device._CodecsList[iKey];
            }

            // Insertion order prog, progwas, sys matches the ids array in
            // ComboBox_SelectedIndexChanged, so the two must change together.
            type._CodecsList.Clear();
            type._CodecsList["prog"] = "Prog Audio Renderer";
            type._CodecsList["progwas"] = "Prog Audio Renderer(WASAPI)";
            type._CodecsList["sys"] = "System";

            m_Renders.Clear();
            DeviceComboBox = device;
            TypeComboBox = type;
            type.bNotSetValueInOK = true;

            if (m_bFirstInitOfComboBoxs)
            {
                TypeComboBox.OnChangeEvent += new UIElementModels.ComboBox.BaseModel.OnChangeEventHandler(ComboBox_SelectedIndexChanged);
            }

            UpdateValueFromCurrentID();
        }
        public void UpdateValueFromCurrentID()
        {
            UpdateComboboxes();

            if (m_Current != null)
            {
                string id = GetTypeIDFromCodecID(m_Current.ID);
                UpdateDeviceListForID(id);
            }
        }
        /// <summary>
        /// Picks the type of the first source key when the current ID is empty, otherwise the type
        /// of the key equal to it. If no key matches, id stays "" and that is passed to
        /// SetValueByID.
        /// </summary>
        void UpdateComboboxes()
        {
            string id = "";
            foreach (string iKey in m_SourceList.Keys)
            {
                if (string.IsNullOrEmpty(m_Current.ID) || m_Current.ID == iKey)
                {
                    id = GetTypeIDFromCodecID(iKey);
                    break;
                }
            }
            TypeComboBox.SetValueByID(id);
        }
        /// <summary>
        /// index must be 0 to 2, the positions of the three type entries.
        /// </summary>
        void ComboBox_SelectedIndexChanged(int index, string value)
        {
            string[] ids = new string[] { "prog", "progwas", "sys" };
            string id = ids[index];

            UpdateDeviceListForID(id);
        }
        /// <summary>
        /// The type is taken from the key, while the shown name is the value with its prefix
        /// removed. Selection goes to the key equal to m_Current.ID if it has this type, else to
        /// the first key of the type. Example: prog keys A and B with current B: after A the
        /// selection is A; at B it becomes B. With no key of the type, "" is selected.
        /// </summary>
        void UpdateDeviceListForID(string currentTypeID)
        {
     //Update box
            DeviceComboBox._CodecsList.Clear();

            m_Renders.Clear();
            string currentDeviceID = "";

            foreach (string iKey in m_SourceList.Keys)
            {
                string sValue = m_SourceList[iKey];

                if (GetTypeIDFromCodecID(iKey) == currentTypeID)
                {
                    DeviceComboBox._CodecsList[iKey] = GetNameWithoutType(sValue);
                    m_Renders.Add(iKey);
                    if (m_Current.ID == iKey) currentDeviceID = iKey;

                    if (string.IsNullOrEmpty(currentDeviceID)) currentDeviceID = iKey;
                }
            }
            // Sets the selection by the full key, the same key the device list is filled with.
            DeviceComboBox.SetValueByID(currentDeviceID);        

        }
        /// <summary>
        /// Returns the selected device's full key, not its shortened display name.
        /// </summary>
        internal string GetValue()
        {
            return DeviceComboBox.GetID();
        }      
    }
}

/*
 * Lets a settings form pick two audio renderers, a default one and one for AC3, each through a
 * type combo box and a device combo box. Init enumerates the installed audio renderer filters into
 * one shared list, then each RendererParams selects the type of its stored renderer. The type
 * box's change handler refills the device box with the matching filters. GetValues reads the
 * chosen devices back into the settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MinoBex;
using static MinoBex.AV;

namespace ElmeVex.CD.Options
{
    class AudioRenderersHelper
    {
        RendererParams m_DefaultRender = new RendererParams();
        RendererParams m_Ac3Render = new RendererParams();

        /// <summary>
        /// Shared by both RendererParams through Owner, so it must be filled before their Init
        /// runs.
        /// </summary>
        List<CDsFilterInfo> m_AudioRenders;

        /// <summary>
        /// Keeps m_Renders parallel to the device box items, so a selected device index maps back
        /// to its filter.
        /// </summary>
        private class RendererParams
        {
            AudioRenderersHelper Owner;
            List<CDsFilterInfo> m_Renders = new List<CDsFilterInfo>();

            CDsFilterInfo m_Current;
            bool m_bFirstInitOfComboBoxs = true;

            ComboBox DeviceComboBox;
            ComboBox TypeComboBox;

            private bool IsProgRender(string name)
            {
                if (name.Length > 7 && name.Substring(0, 7).ToLower() == "progar:")
                    return true;

                return false;
            }

            private bool IsProgRenderWasApi(string name)
            {
                if (name.Length > 14 && name.Substring(0, 14).ToLower() == "progar:wasapi:")
                    return true;

                return false;
            }

            /// <summary>
            /// 'progar:wasapi:' gives 1, other 'progar:' names give 0, anything else gives 2; a
            /// bare 'progar:' gives 2 because a character must follow the prefix.
            /// </summary>
            private int GetTypeIndex(string name)
            {
                if (IsProgRender(name))
                {
                    if (IsProgRenderWasApi(name))
                        return 1;

                    return 0;
                }

                return 2;
            }

            /// <summary>
            /// The WASAPI prefix is tested first because it also starts with 'progar:'; e.g.
            /// 'progar:wasapi:Speakers' shows as 'Speakers'.
            /// </summary>
            private string GetNameWithoutType(string name)
            {
                if (IsProgRenderWasApi(name))
                    return name.Substring(14);

                if (IsProgRender(name))
                    return name.Substring(7);

                return name;
            }

            internal void Init(AudioRenderersHelper own, ComboBox type, ComboBox device, CDsFilterInfo Current)
            {
                Owner = own;
                m_Current = Current;
                m_Renders.Clear(); 

                DeviceComboBox = device;
                TypeComboBox = type;

                if (m_bFirstInitOfComboBoxs)
                    TypeComboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);

                UpdateComoboxs();
            }

            private void UpdateComoboxs()
            {
                // Type 0 is kept when no filter matches the current one; with several matches the
                // last wins.
                int typeIndex = 0;
                foreach (CDsFilterInfo f in Owner.m_AudioRenders)
                {
                    if (f.Compare(m_Current))
                        typeIndex = GetTypeIndex(f.m_Name);
                }

                if (TypeComboBox.Items.Count > typeIndex && typeIndex >= 0)
                    TypeComboBox.SelectedIndex = typeIndex;
            }

            /// <summary>
            /// Reselects the current renderer when it is of this type, otherwise the first device.
            /// </summary>
            private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
            {
                DeviceComboBox.Items.Clear();
                m_Renders.Clear();

                int newIndex = 0;
                foreach (CDsFilterInfo f in Owner.m_AudioRenders)
                {
                    if(GetTypeIndex(f.m_Name) == TypeComboBox.SelectedIndex)
                    {
                        DeviceComboBox.Items.Add(GetNameWithoutType(f.m_Name));
                        m_Renders.Add(f);

                        if (f.Compare(m_Current))
                            newIndex = DeviceComboBox.Items.Count - 1;
                    }
                }

                if (DeviceComboBox.Items.Count > newIndex && newIndex >= 0)
                    DeviceComboBox.SelectedIndex = newIndex;
            }

            /// <summary>
            /// A filter with a null ID stands for no selection.
            /// </summary>
            internal CDsFilterInfo GetValue()
            {
                if (DeviceComboBox.SelectedIndex >= 0 && DeviceComboBox.SelectedIndex < m_Renders.Count)
                    return m_Renders[DeviceComboBox.SelectedIndex];

                CDsFilterInfo Empty = new CDsFilterInfo();
                Empty.m_ID = CDsFilterID.Null();
                Empty.m_Name = "";
                return Empty;
            }
        }

        internal void Init(ComboBox DefType, ComboBox defDevice, ComboBox ac3Type, ComboBox ac3Device, CSettings settings)
        {
            // Enumerated first because both Init calls below read m_AudioRenders.
            m_AudioRenders = MinoBex.AV.EnumDsFilters(EDsFilterType.AudioRenderer);
            m_DefaultRender.Init(this, DefType, defDevice, settings.m_AudioRender);
            m_Ac3Render.Init(this, ac3Type, ac3Device, settings.m_AudioAc3Render);
        }

        internal void GetValues(CSettings settings)
        {
            settings.m_AudioRender = m_DefaultRender.GetValue();
            settings.m_AudioAc3Render = m_Ac3Render.GetValue();
        }

    }
}

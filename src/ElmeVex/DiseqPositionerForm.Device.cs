using System.Linq;
using BaseEngine;
using BaseTypes;
using Providers;
using Providers.Satellite;
using Providers.Satellite.Objects;
using CPC.Engines.ProgEngine;

namespace ElmeVex
{
    /// <summary>
    /// The form's device side: the positioner of the TV-source tree, the device of its tuner, and
    /// the engine's positioner commands.
    /// </summary>
    public partial class DiseqPositionerForm
    {
        Positioner m_Positioner;
        DeviceID m_DeviceID;

        static DeviceID GetTunerDeviceID(TvSourceItem it)
        {
            while (it != null && !(it is ProviderType)) it = it.GetParent();
            return it == null ? default(DeviceID) : ((ProviderType)it).GetDeviceID();
        }

        void Diseq(EDiseq12PositionerCmd cmd, int param)
        {
            IEnginePlatformApi.g_EnginePlatformApi.EnApi_Device_Diseq_DoCommand(m_DeviceID, cmd, param);
        }

        /// <summary>The satellite positions of the LNBs the positioner moves.</summary>
        object[] GetSatellites()
        {
            return m_Positioner.GetAllChildren().OfType<Lnb>().SelectMany(l => l.GetLnbPositionsList())
                .Distinct().Select(p => (object)CTransponderListID.PositionToString(p)).ToArray();
        }

        /// <summary>One channel a transponder of the satellite, from the channel list of this device.</summary>
        void ShowTransponders(string satpos)
        {
            m_TransponderList.Clear();
            TransponderListComboBox.Items.Clear();
            foreach (Channel c in ChList.ChannelList._m.GetSubChannelListProc(ChList.Storage.ESubListType.All))
            {
                if (c.m_ID.m_DevID.All != m_DeviceID.All || CTransponderListID.PositionToString(c.m_ID.Position) != satpos) continue;
                if (m_TransponderList.Cast<Channel>().Any(t => t.IsSameTransponder(c))) continue;
                m_TransponderList.Add(c);
                TransponderListComboBox.Items.Add((c.m_Frequency / 1000) + (c.m_IsVertPol ? " V" : " H"));
            }
        }

        void TuneSelectedTransponder()
        {
            int i = TransponderListComboBox.SelectedIndex;
            if (i >= 0) UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(((Channel)m_TransponderList[i]).m_ID));
        }
    }
}

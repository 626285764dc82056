using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using CPC.Engines.Settings;

namespace CPC.Customization
{
    /// <summary>
    /// Engine-side defaults of a customization; the standard build uses this class as it is,
    /// editions override what they change.
    /// </summary>
    public class CpcEnginesBaseCustom
    {
        /// <summary>Only HidePositionForDisableProviders is on: the DVB tuner page shows its satellite
        /// or transponder-table selector (LnbPropertiesHelper hides it when off).</summary>
        public virtual bool GetDefault_BoolValue(ECpcBool v) { return v == ECpcBool.HidePositionForDisableProviders; }

        /// <summary> adds an enabled new source of kind m and gives its provider </summary>
        protected Providers.Provider AddProvider(Providers.Devices.NetProviders.MetaProvider m)
        {
            DeviceIDWT id = Providers.Devices.VirtualDevID.GetUniqDeviceID(m.m_BaseDeviceID);
            var t = Providers.Devices.NetProviders.CreateProviderTypeDeviceID(id);
            Providers.ProvidersManager.AddNewProviderTypeBeforeAction(t);
            return t.m_SingleProvider;
        }
        public virtual void AddCustomMetaProviders(List<Providers.Devices.NetProviders.MetaProvider> list) { }
        public virtual void GetForcedDevices(List<DeviceIDWT> forceEnabledList) { }
        public virtual void OnFirstTvSourcesInit(bool firstTimeForApp) { }
        public virtual EPlayerWay GetDefault_PlaybackWay(EChannelCodecClass id, ref string codec) { return EPlayerWay.Default; }
        public virtual EPlayerWay GetDefault_PlaybackWay_VOD() { return EPlayerWay.Default; }
        /// <summary>Codec ways of the engine: FFmpeg, and no MediaCodec codec name.</summary>
        public virtual PlaybackWay.EWay GetDefault_PlaybackWay_Mpeg2() { return PlaybackWay.EWay.FFmpeg; }
        public virtual PlaybackWay.EWay GetDefault_PlaybackWay_H264Low() { return PlaybackWay.EWay.FFmpeg; }
        public virtual PlaybackWay.EWay GetDefault_PlaybackWay_H264HiRes() { return PlaybackWay.EWay.FFmpeg; }
        public virtual PlaybackWay.EWay GetDefault_PlaybackWay_H265() { return PlaybackWay.EWay.FFmpeg; }
        public virtual string GetDefault_PlaybackWay_Mpeg2MediaCodec() { return ""; }
        public virtual string GetDefault_PlaybackWay_H264MediaCodec() { return ""; }
        public virtual string GetDefault_PlaybackWay_H265MediaCodec() { return ""; }
        public virtual EnginesSettings.EEngine GetDefault_Engine() { return EnginesSettings.EEngine.ProgDVB; }
        public virtual EnginesSettings.EDeinterlaceMode GetDefault_Deinterlace_Mpeg2() { return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i; }
        public virtual EnginesSettings.EDeinterlaceMode GetDefault_Deinterlace_H264() { return EnginesSettings.EDeinterlaceMode.RecommendedForBest1080i; }
        public virtual int GetDefault_BufferingMS() { return 3000; }
        /// <summary>Null: the record folder of the platform.</summary>
        public virtual string GetDefault_RecordPath() { return null; }
        /// <summary>int.MinValue: no order of its own.</summary>
        public virtual int GetSortNetProviderIndex(DeviceIDWT devID) { return int.MinValue; }
        public virtual ENetworkConnectionStatus FilterNetworkStatus(ENetworkConnectionStatus status) { return status; }
        public virtual BaseEngineCP.ELogMode GetDefault_LogMode() { return BaseEngineCP.ELogMode.Disabled; }
        /// <summary>Default ratio: nothing forced.</summary>
        public virtual Ratio GetForceRatio() { return default(Ratio); }
    }
}

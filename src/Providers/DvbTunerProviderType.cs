using System.Collections.Generic;
using System.Linq;
using BaseTypes;
using BaseEngine.DeviceInfo;
using Providers.Satellite;

namespace Providers
{
	/// <summary>A DVB tuner device of the engine. Satellite tuners hold LNBs (directly or through
	/// switches and positioners) on port 0; other tuners have one provider.</summary>
	public class DvbTunerProviderType : ProviderType
	{
		public DvbTunerProviderType(DeviceIDWT devID) : base(devID)
		{
			if (devID.m_TunerType != ETunerTypes.DVB_S) m_SingleProvider = new DvbTunerProvider(devID, this);
		}

		public override EObjID GetID() { return EObjID.Tuner; }
		public override string GetCaption() { return DeviceInfo != null && !string.IsNullOrEmpty(DeviceInfo.Name) ? DeviceInfo.Name : base.GetCaption(); }
		public string GetDescriptionForTVSources() { return GetCaption() + " (" + Devices.DeviceInfoWrapper.GetDeviceTypeCaption(GetTunerType()) + ")"; }

		public override List<Provider> GetProvidersOfTuner(EGetProvidersType t)
		{
			if (GetTunerType() == ETunerTypes.DVB_S)
			{
				// One provider a satellite position of the LNBs; kept while the position stays wired.
				var pos = GetAllChildren().OfType<Satellite.Objects.Lnb>().SelectMany(l => l.GetLnbPositionsList()).Distinct().ToList();
				m_Providers.RemoveAll(p => p is SatelliteTunerProvider && !pos.Contains(((SatelliteTunerProvider)p).SatPosition));
				foreach (var x in pos)
					if (!m_Providers.OfType<SatelliteTunerProvider>().Any(p => p.SatPosition == x)) m_Providers.Add(new SatelliteTunerProvider(m_ID, this, x));
			}
			return base.GetProvidersOfTuner(t);
		}

		public Provider GetSingleTunerProvider() { return m_SingleProvider; }

		/// <summary>The transponder list of a tuner that has a single provider (cable, terrestrial).</summary>
		public CTransponderListID GetSingleProviderTransponderID()
		{
			var p = m_SingleProvider as DvbTunerProvider;
			return p == null ? CTransponderListID.Empty : p.GetTransponderListID();
		}
	}
}

/*
 * A tuner provider tied to one satellite position. That position sets its transponder list id and
 * is added to its caption and short id.
 */
using BaseTypes;
using Providers.Satellite;

namespace Providers
{
	/// <summary>The channels of one satellite position received by a tuner.</summary>
	public class SatelliteTunerProvider : DvbTunerProvider
	{
		public int SatPosition;

		public SatelliteTunerProvider(DeviceIDWT devID, ProviderType type, int position) : base(devID, type)
		{
			SatPosition = position;
			SetTransponderID(new CTransponderListID(position));
		}

		public override string GetCaption() { return base.GetCaption() + " " + CTransponderListID.PositionToString(SatPosition); }
		public override ShortProviderID GetShortProviderID()
		{
			var id = base.GetShortProviderID();
			// A west position is stored as its 16-bit wrap, e.g. -50 becomes 65486.
			id.m_Position = (ushort)SatPosition;
			return id;
		}
	}
}

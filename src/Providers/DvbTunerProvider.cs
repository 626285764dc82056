/*
 * Stores the transponder list one tuner provider uses and reports which functions the tuner
 * offers. The list is kept as its url under the "Transponders" key, written and read after the
 * base settings.
 */
using System.Linq;
using BaseTypes;
using Providers.Satellite;

namespace Providers
{
	/// <summary>The channels of one tuner input with its transponder list.</summary>
	public class DvbTunerProvider : Provider
	{
		CTransponderListID m_TransponderID = CTransponderListID.Empty;

		public DvbTunerProvider(DeviceIDWT devID, ProviderType type) : base(devID, type) { }

		public new DvbTunerProviderType GetProviderType() { return m_ProviderType as DvbTunerProviderType; }
		public override CTransponderListID GetTransponderListID() { return m_TransponderID; }
		/// <summary>
		/// Null becomes Empty, so GetTransponderListID and Save never see null.
		/// </summary>
		public override void SetTransponderID(CTransponderListID id) { m_TransponderID = id ?? CTransponderListID.Empty; }

		/// <summary>Takes the caption from the tuner after the source tree was edited.</summary>
		public void UpdateProviderParamsFromTree()
		{
			// Only a caption the user did not set is cleared, so it can be made again later.
			if (!m_bProviderNameByUser) m_Caption = null;
		}

		public override AvailableFunctions GetAvailableFunctions()
		{
			var f = AvailableFunctions.EFlags.Scan | AvailableFunctions.EFlags.IsSigma | AvailableFunctions.EFlags.DVBMainProvider | AvailableFunctions.EFlags.Teletext | AvailableFunctions.EFlags.SubtitlesAvailable;
			// A tuner wired to a positioner offers the positioner dialog.
			if (m_ProviderType != null && m_ProviderType.GetAllChildren().OfType<Satellite.Objects.Positioner>().Any()) f |= AvailableFunctions.EFlags.DiseqPositioner;
			return f;
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "Transponders", m_TransponderID.Url);
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			var u = ini.ReadString(key, "Transponders", "");
			// An empty or missing key keeps the Empty list set at construction; the url is parsed
			// for this tuner's type.
			if (u.Length > 0) m_TransponderID = new CTransponderListID(GetTunerType(), u);
		}
	}
}

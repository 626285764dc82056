/*
 * Identifies a transponder list either by satellite position (DVB_S) or by tuner type plus url.
 * IsSame compares only the field that matters for the type, and the string helpers turn the id
 * into a caption.
 */
using BaseTypes;

namespace Providers.Satellite
{
	/// <summary>Names a list of transponders: a satellite position (tenths of a degree east,
	/// negative west) or, for cable and terrestrial, the tuner type and a list url.</summary>
	public class CTransponderListID
	{
		public static readonly CTransponderListID Empty = new CTransponderListID(ETunerTypes.UNKNOW, "");

		public ETunerTypes TunerType;
		public string Url;
		public int SatPosition;

		public CTransponderListID(ETunerTypes t, string url)
		{
			TunerType = t;
			Url = url ?? "";
		}
		public CTransponderListID(int satPosition)
		{
			TunerType = ETunerTypes.DVB_S;
			SatPosition = satPosition;
			Url = "";
		}

		public CTransponderListID(ETunerTypes t, int satPosition) : this(satPosition)
		{
			TunerType = t;
		}

		public bool IsSame(CTransponderListID o)
		{
			// For DVB_S only positions are compared, so two satellite ids with different Url still
			// match; for every other type only Url counts.
			return o != null && o.TunerType == TunerType && (TunerType == ETunerTypes.DVB_S ? o.SatPosition == SatPosition : o.Url == Url);
		}

		/// <summary>
		/// A DVB_S id is never empty, even at position 0.
		/// </summary>
		public bool IsEmpty() { return TunerType != ETunerTypes.DVB_S && Url.Length == 0; }

		public static string PositionToString(int pos)
		{
			// For example, -50 gives "5.0W", 192 gives "19.2E" and 0 gives "0.0E".
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0}{1}", System.Math.Abs(pos) / 10.0, pos < 0 ? "W" : "E");
		}

		public string GetShortName()
		{
			if (TunerType == ETunerTypes.DVB_S) return PositionToString(SatPosition);
			return Url.Length > 0 ? System.IO.Path.GetFileNameWithoutExtension(Url) : Devices.DeviceInfoWrapper.GetDeviceTypeCaption(TunerType);
		}
	}
}

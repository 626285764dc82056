using System;
using System.Collections.Generic;
using BaseTypes;

namespace Providers
{
	/// <summary>The kind of a network source; holds the guide time shift of its channels.</summary>
	public class BaseNetProviderType : ProviderType
	{
		public TimeSpan ProviderEpgShift;

		public BaseNetProviderType(DeviceIDWT devID) : base(devID) { }

		/// <summary>True while the caption is the default one (made from the host).</summary>
		public bool IsDefaultCaptionByHost() { return string.IsNullOrEmpty(m_Caption); }

		/// <summary>Sets the shift and applies it to the source's channels that the user did not change.</summary>
		public void SetProviderEpgShiftAndUpdateChannels(TimeSpan shift)
		{
			ProviderEpgShift = shift;
			var l = ChList.ChannelList._m;
			if (l == null) return;
			foreach (var ch in l.GetAll())
				if (ch.m_ID.m_DevID.All == GetDeviceID().All && !ch.IsUserChangedFlag(EUserChangedFlags.EpgShift)) ch.m_EpgShift = shift;
			l.Save();
		}

		public override void Save(ProvidersConfigFile ini, string key)
		{
			base.Save(ini, key);
			ini.WriteString(key, "EpgShift", ((long)ProviderEpgShift.TotalMinutes).ToString());
		}
		public override void Load(ProvidersConfigFile ini, string key)
		{
			base.Load(ini, key);
			long m;
			if (long.TryParse(ini.ReadString(key, "EpgShift", "0"), out m)) ProviderEpgShift = TimeSpan.FromMinutes(m);
		}
	}
}

/*
 * Four combo-box models for engine options. Each one shows a current value, fills the popup rows
 * and writes the picked value back in OnOK. BdaApiMode selects an index into the mode strings of a
 * BDAOptions object. NetworkInterface picks a local IPv4 address for a CustomListProvider,
 * IptvOrgMode picks a grouping mode of an IptvOrgM3uProvider, and ProviderLogoSourceType picks the
 * source of a provider's logos. The enum-based models keep a fixed array that sets the row order
 * and the values that OnOK maps captions back to; the first matching caption wins.
 */
using System;
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.Editors;
using BaseTypes;
using CPC.Loc;
using UIC.PlatformDepended.API;
using Providers;
using Providers.Satellite;
using Providers.Satellite.Objects;
using BaseEngine;
using CPC.PlatformDepended;
using Providers.Acquisition;

namespace UIC.UIElementModels.ComboBox
{   
	class BdaApiMode : BaseModel
	{
		BDAOptions _BDA;
		public BdaApiMode(BaseDlgPanel context,IGroup group, BDAOptions bda)
			: base(context)
		{
			_BDA = bda;
			CreateView(context, group);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		protected override string GetValue()
		{
			// A null options object or an empty mode list shows an empty value; otherwise
			// m_ModeIndex must be a valid index into m_Modes.
			if (_BDA == null || _BDA.m_Modes.Count <= 0)
				return "";
			return _BDA.m_Modes[_BDA.m_ModeIndex];
		}

		protected override string GetValueName()
		{
			return "BDA_Mode";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Additional API");
		}

		protected override string GetToolTip()
		{
			return CPC.Loc.g.GetString("AddAPI tooltip");
		}

		public override EApplyDialogResult OnOK()
		{
			// The mode is stored as the position of the shown text in m_Modes, and the result is
			// always Changed.
			_BDA.m_ModeIndex = _BDA.m_Modes.IndexOf(GetValueFromUI());
			return EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			if (_BDA != null)
			{
				list.AddRange(_BDA.m_Modes);
				// current is the mode's index in m_Modes, which equals its row only when list was
				// empty before AddRange.
				current = _BDA.m_Modes.IndexOf(currentValue);
			}
	
		}
	}



	class NetworkInterface : BaseModel
	{
		/// <summary>
		/// Runs parallel to m_NetworkInterfacesCaptions: the address at each index belongs to the
		/// caption at the same index.
		/// </summary>
		List<System.Net.IPAddress> m_NetworkInterfaces = new List<System.Net.IPAddress>();
		List<string> m_NetworkInterfacesCaptions = new List<string>();
		
		Providers.CustomListProvider _Provider;
		int _Current;
		public NetworkInterface(BaseDlgPanel context, Providers.CustomListProvider prov)
			:base(context)
		{
			_Provider = prov;
			GetList();
			CreateView(context, null);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		protected override string GetValue()
		{
			if (m_NetworkInterfacesCaptions.Count <= 0)
				return "";
			// _Current indexes both lists and is set in GetList.
			return m_NetworkInterfacesCaptions[_Current];
		}

		protected override string GetValueName()
		{
			return "NetworkInterface";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Network interface");
		}

		public override EApplyDialogResult OnOK()
		{
			string s = GetValueFromUI();
			// The caption's index selects the matching address, and the provider derives its
			// network ID from that address.
			int index = m_NetworkInterfacesCaptions.IndexOf(s);
			_Provider.ProviderParams.SetNetworkIDFromNetInterfaceIP(m_NetworkInterfaces[index]);
			return EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(m_NetworkInterfacesCaptions);
			// The row index comes from _Current, not from currentValue.
			current = _Current;				
		}

		private void GetList()
		{
			m_NetworkInterfaces.Clear();
			// Row 0 is the all-interfaces entry, paired with IPAddress.Any. It stays selected
			// unless an enumerated address matches the provider.
			m_NetworkInterfacesCaptions.Add(CPC.Loc.g.GetString("VOD_All"));
			m_NetworkInterfaces.Add(System.Net.IPAddress.Any);

			_Current = 0;
			try
			{
				System.Net.NetworkInformation.NetworkInterface[] aa = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
				foreach(System.Net.NetworkInformation.NetworkInterface ni in aa)
				{
					System.Net.NetworkInformation.UnicastIPAddressInformationCollection c =  ni.GetIPProperties().UnicastAddresses;
					foreach (System.Net.NetworkInformation.UnicastIPAddressInformation e in c)
					{
						// Only IPv4 addresses are listed. Loopback addresses show just the
						// address; the others also show the interface description.
						if (e.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
						{
							if (System.Net.IPAddress.IsLoopback(e.Address))
								m_NetworkInterfacesCaptions.Add(e.Address.ToString());
							else
								m_NetworkInterfacesCaptions.Add(string.Format("{0} - {1}", e.Address, ni.Description));
							m_NetworkInterfaces.Add(e.Address);
							// When several addresses match the provider's network ID, the last one
							// found becomes current.
							if (_Provider.ProviderParams.IsSameNetworkIDFromNetInterfaceIP(e.Address))
								_Current = m_NetworkInterfaces.Count - 1;
						}
					}
				}
			}
			catch (Exception c)
			{
				// An enumeration failure is logged, and the lists keep the rows added so far,
				// which always include the all-interfaces row.
				CPC.UILog.Log("enum nets crash " + c.ToString());
			}
		}
	}

	class IptvOrgMode : BaseModel
	{
		Providers.IptvOrgM3uProvider.EGroupMode _Current;
		Providers.IptvOrgM3uProvider _Provider;

		/// <summary>
		/// Sets the row order for the popup and the modes that GetArchiveType can recognise.
		/// </summary>
		Providers.IptvOrgM3uProvider.EGroupMode[] _Modes = { 
															   Providers.IptvOrgM3uProvider.EGroupMode.Country,
															   Providers.IptvOrgM3uProvider.EGroupMode.Codec,
															   Providers.IptvOrgM3uProvider.EGroupMode.Picture,
															   Providers.IptvOrgM3uProvider.EGroupMode.Provider,
															   Providers.IptvOrgM3uProvider.EGroupMode.All
															};
		
		public IptvOrgMode(BaseDlgPanel context, Providers.IptvOrgM3uProvider prov)
			: base(context)
		{
			_Provider = prov;
			_Current = prov.Mode;
            CreateView(context, null);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		protected override string GetValue()
		{
			return GetCaption(_Current);
		}

		protected override string GetValueName()
		{
			return "Mode";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("GroupBy");
		}

		private Providers.IptvOrgM3uProvider.EGroupMode GetArchiveType()
		{
			string uiV = GetValueFromUI();
			foreach (Providers.IptvOrgM3uProvider.EGroupMode t in _Modes)
			{
				if (uiV == GetCaption(t))
					return t;
			}
			// Unmatched text falls back to Country.
			return Providers.IptvOrgM3uProvider.EGroupMode.Country;
		}

		public override EApplyDialogResult OnOK()
		{
			Providers.IptvOrgM3uProvider.EGroupMode v = GetArchiveType();
			// Nothing is sent to the provider when the pick equals the mode read at construction.
			if (_Current == v)
				return EApplyDialogResult.NoChanged;


			_Provider.SetMode(v);

			return EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (Providers.IptvOrgM3uProvider.EGroupMode t in _Modes)
			{
				string v = GetCaption(t);
				if (v == currentValue)
					current = list.Count;
				list.Add(v);
			}
		}

		public static string GetCaption(Providers.IptvOrgM3uProvider.EGroupMode mode)
		{
			// The captions are the enum names themselves, with no lookup.
			return mode.ToString();
		}
	}


	class ProviderLogoSourceType : BaseModel
	{
		Providers.CustomListProvider _Provider;
		BaseTypes.ELogoSourceOfProvider _Current;
		BaseTypes.ELogoSourceOfProvider[] _Types = { BaseTypes.ELogoSourceOfProvider.None, 
													   BaseTypes.ELogoSourceOfProvider.File, 
													   BaseTypes.ELogoSourceOfProvider.ChannelList, 
													   BaseTypes.ELogoSourceOfProvider.Guide};
		public ProviderLogoSourceType(BaseDlgPanel context, Providers.CustomListProvider prov)
			: base(context)
		{
			_Provider = prov;
			_Current = prov.GetLogoSourceOfProvider();
            CreateView(context, null);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		protected override string GetValue()
		{
			return GetCaption(_Current);
		}

		protected override string GetValueName()
		{
			return "LogoSource";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Priority source of the logos");
		}

		private BaseTypes.ELogoSourceOfProvider GetArchiveType()
		{
			string uiV = GetValueFromUI();
			foreach (BaseTypes.ELogoSourceOfProvider t in _Types)
			{
				if (uiV == GetCaption(t))
					return t;
			}
			// Unmatched text falls back to None.
			return BaseTypes.ELogoSourceOfProvider.None;
		}

		public override EApplyDialogResult OnOK()
		{
			BaseTypes.ELogoSourceOfProvider v = GetArchiveType();
			if (_Current == v)
				return EApplyDialogResult.NoChanged;
			_Provider.SetLogoSourceOfProvider(v);
			 // After the provider is updated, the channel list's logo cache is reset. _Current
			 // then records the new source, so a repeated OnOK reports NoChanged.
			 ChList.ChannelList._m.ResetLogoCache();
			_Current = v;
			return EApplyDialogResult.Changed;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (BaseTypes.ELogoSourceOfProvider t in _Types)
			{
				string v = GetCaption(t);
				if (v == currentValue)
					current = list.Count;
				list.Add(v);
			}
		}

		public static string GetCaption(BaseTypes.ELogoSourceOfProvider type)
		{
			switch (type)
			{
				case BaseTypes.ELogoSourceOfProvider.None:
					return CPC.Loc.g.GetString("None");
				case BaseTypes.ELogoSourceOfProvider.File:
					return CPC.Loc.g.GetString("Local folder");
				case BaseTypes.ELogoSourceOfProvider.ChannelList:
					return CPC.Loc.g.GetString("Channel list");
				case BaseTypes.ELogoSourceOfProvider.Guide:
					return CPC.Loc.g.GetString("Guide");
				default:
					return "";
			}
		}
	}
	

}

/*
 * Provides two drop-down choice models for a provider: the server region and the video bitrate.
 * Each model keeps an array of the enum values it offers. OpenPopupMenuHelper turns that array
 * into display captions and marks the caption that matches the current value. OnOK maps the chosen
 * caption back to its enum value. It writes that value to the provider only when it differs from
 * the stored one, and then asks for a channel refresh. The text shown for the current setting
 * comes from the same caption mapping. A value with no caption is shown as the localized "None".
 */
using CPC.Loc;
using System.Collections.Generic;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using static Providers.PelroFenProvider;
using static UIC.DialogPanels.BaseDlgPanel;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen
{
	/// <summary>
	/// Сервер pelroFen
	/// </summary>
	class Server : BaseModel
	{
		Providers.PelroFenProvider _Provider;
		/// <summary>
		/// Fixes which servers the list offers and the order they appear in.
		/// </summary>
		EServers[] commands = new EServers[] {
            EServers.MS0_Default,
            EServers.MS1_Germany,
            EServers.MS2_Czech,
            EServers.MS3_Germany,
            EServers.MS4_Spain,
            EServers.MS5_Netherlands,
            EServers.MS6_France
        };


		public Server(BaseDlgPanel a, Providers.PelroFenProvider item) : base(a)
		{
			_Provider = item;
			CreateView(a);
		}

		protected override string GetValue()
		{
			return GetCaption(_Provider._Server);
		}

		protected override string GetValueName()
		{
			return "Prov_Server";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString(@"Server");
		}

		public override EApplyDialogResult OnOK()
		{
			string curval = GetValueFromUI();

			// Captions are compared against the UI text, so a caption that matches no entry in the
			// array leaves the provider untouched and yields NoChanged.
			foreach (EServers srv in commands)
			{
				if (curval == GetCaption(srv))
				{
					if (_Provider._Server != srv)
					{
						_Provider._Server = srv;
						// The loop returns on the first match. A match equal to the stored value
						// falls through to NoChanged.
						return EApplyDialogResult.ChangedNeedRefreshChannel;
					}
				}
			}
			// не изменилось
			return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (EServers srv in commands)
			{
				string s = GetCaption(srv);
				if (s == currentValue)
					current = list.Count;

				list.Add(s);
			}
		}

		string GetCaption(EServers cmd)
		{
			switch (cmd)
			{
				case EServers.MS0_Default:
					return "Default";
				case EServers.MS1_Germany:
					return "Germany(1)";
				case EServers.MS2_Czech:
					return "Czech";
				case EServers.MS3_Germany:
					return "Germany(2)";
				case EServers.MS4_Spain:
					return "Spain";
				case EServers.MS5_Netherlands:
					return "Netherlands";
				case EServers.MS6_France:
					return "France";
				default:
					break;
			}
			// Any value outside the cases above shows as the localized "None". That text never
			// appears in the list, so choosing nothing leaves the setting unchanged.
			return Loc.g.GetString(@"None");
		}
	}

	/// <summary>
	/// Качество видео pelroFen
	/// </summary>
	class Quality : BaseModel
	{
		Providers.PelroFenProvider _Provider;
		/// <summary>
		/// Only these two bitrates are offered. A stored quality outside this array has no list
		/// entry and displays as "None".
		/// </summary>
		EQuality[] commands = new EQuality[] {
		EQuality.Quality_1_400kbps,
            EQuality.Quality_3_1000kbps
		};


		public Quality(BaseDlgPanel a, Providers.PelroFenProvider item) : base(a)
		{
			_Provider = item;
			CreateView(a);
		}

		protected override string GetValue()
		{
			return GetCaption(_Provider._Quality);
		}

		protected override string GetValueName()
		{
			return "Prov_Quality";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString(@"Bitrate");
		}

		public override EApplyDialogResult OnOK()
		{
			string curval = GetValueFromUI();

			foreach (EQuality e in commands)
			{
				if (curval == GetCaption(e))
				{
					if (_Provider._Quality != e)
					{
						_Provider._Quality = e;
						// Writing a new bitrate returns ChangedNeedRefreshChannel, the same result
						// the server model returns for a new server.
						return EApplyDialogResult.ChangedNeedRefreshChannel;
					}
				}
			}
			// не изменилось
			return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (EQuality e in commands)
			{
				string s = GetCaption(e);
				if (s == currentValue)
					current = list.Count;

				list.Add(s);
			}
		}

		string GetCaption(EQuality cmd)
		{
			switch (cmd)
			{
				case EQuality.Quality_1_400kbps:
					return "Middle";
				case EQuality.Quality_3_1000kbps:
					return "Origenal";
				default:
					break;
			}
			return Loc.g.GetString(@"None");
		}
	}
}

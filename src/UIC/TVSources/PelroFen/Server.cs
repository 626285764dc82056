/*
 * Shows the PelroFen provider's server as a combo box and writes the chosen server into the
 * provider on OK. The choices and their order come from the commands array. GetValue shows the
 * current server's caption, OnOK maps the selected caption back to an enum value, and
 * OpenPopupMenuHelper fills the popup list and marks the current entry.
 */
namespace UIC.TVSources.PelroFen
{
	/// <summary>
	/// Combo box that lets the user pick the streaming server of a PelroFen source; the choice is
	/// written straight into the provider on OK.
	/// </summary>
	internal class Server : UIC.UIElementModels.ComboBox.BaseModel
	{
		private Providers.PelroFenProvider _Provider;

		/// <summary>
		/// The popup lists these seven servers in this order; a server missing here cannot be
		/// picked, and its caption falls back to the localized "None".
		/// </summary>
		private Providers.PelroFenProvider.EServers[] commands = new Providers.PelroFenProvider.EServers[]
		{
			Providers.PelroFenProvider.EServers.Default,
			Providers.PelroFenProvider.EServers.Germany1,
			Providers.PelroFenProvider.EServers.Czech,
			Providers.PelroFenProvider.EServers.Germany2,
			Providers.PelroFenProvider.EServers.Spain,
			Providers.PelroFenProvider.EServers.Netherlands,
			Providers.PelroFenProvider.EServers.France
		};

		public Server(UIC.LeftSide.LeftSideBasePage a, Providers.PelroFenProvider item) : base(a)
		{
			_Provider = item;
			CreateView(a, null);
		}

		protected
		override string GetValue()
		{
			return GetCaption(_Provider._Server);
		}

		protected
		override string GetValueName()
		{
			return "Prov_Server";
		}

		protected
		override string GetCaption()
		{
			return CPC.Loc.g.GetString("Server");
		}

		public
		override UIC.LeftSide.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();

			// If the user picks "Germany(2)" while the provider is on Default, _Server becomes
			// Germany2 and ChangedNeedRefreshChannel is returned. Picking the server already set
			// returns NoChanged, as does text that matches no caption.
			for (int i = 0; i < commands.Length; i++)
			{
				var a = commands[i];
				if (v == GetCaption(a))
				{
					if (_Provider._Server != a)
					{
						_Provider._Server = a;
						return UIC.LeftSide.EApplyDialogResult.ChangedNeedRefreshChannel;
					}
				}
			}
			return UIC.LeftSide.EApplyDialogResult.NoChanged;
		}

		public
		override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			for (int i = 0; i < commands.Length; i++)
			{
				var a = commands[i];
				// current is set to list.Count before the add, so it stays correct if the list
				// already holds entries: with an empty list, "Czech" gives 2.
				string c = GetCaption(a);
				if (c == currentValue)
					current = list.Count;

				list.Add(c);
			}
		}

		private string GetCaption(Providers.PelroFenProvider.EServers cmd)
		{
			// The captions are fixed, unlocalized strings, and OnOK compares against them, so
			// renaming one changes both the display and the matching; they must stay distinct.
			switch (cmd)
			{
				case Providers.PelroFenProvider.EServers.Default: return "Default";
				case Providers.PelroFenProvider.EServers.Germany1: return "Germany(1)";
				case Providers.PelroFenProvider.EServers.Czech: return "Czech";
				case Providers.PelroFenProvider.EServers.Germany2: return "Germany(2)";
				case Providers.PelroFenProvider.EServers.Spain: return "Spain";
				case Providers.PelroFenProvider.EServers.Netherlands: return "Netherlands";
				case Providers.PelroFenProvider.EServers.France: return "France";
			}
			return CPC.Loc.g.GetString("None");
		}
	}
}

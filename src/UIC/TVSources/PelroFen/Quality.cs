/*
 * Maps the PelroFen provider's quality enum to the captions shown in the combo box. The choices
 * and their order come from the commands array. GetValue shows the provider's current quality, and
 * OnOK matches the selected text back to an enum value.
 */
namespace UIC.TVSources.PelroFen
{
	/// <summary>
	/// Combo box for the picture quality of a PelroFen source, built the same way as the server
	/// picker.
	/// </summary>
	internal class Quality : UIC.UIElementModels.ComboBox.BaseModel
	{
		private Providers.PelroFenProvider _Provider;

		/// <summary>
		/// Defines the popup order; a quality missing here cannot be picked, and its caption falls
		/// back to the localized "None".
		/// </summary>
		private Providers.PelroFenProvider.EQuality[] commands = new Providers.PelroFenProvider.EQuality[]
		{
			Providers.PelroFenProvider.EQuality.Middle,
			Providers.PelroFenProvider.EQuality.Origenal
		};

		public Quality(UIC.LeftSide.LeftSideBasePage a, Providers.PelroFenProvider item) : base(a)
		{
			_Provider = item;
			CreateView(a, null);
		}

		protected
		override string GetValue()
		{
			return GetCaption(_Provider._Quality);
		}

		protected
		override string GetValueName()
		{
			return "Prov_Quality";
		}

		protected
		override string GetCaption()
		{
			return CPC.Loc.g.GetString("Bitrate");
		}

		public
		override UIC.LeftSide.EApplyDialogResult OnOK()
		{
			string v = GetValueFromUI();

			for (int i = 0; i < commands.Length; i++)
			{
				var a = commands[i];
				// Matching is by caption text, so captions must stay distinct; unmatched text
				// leads to NoChanged.
				if (v == GetCaption(a))
				{
					// Picking the quality already set continues the loop and ends in NoChanged;
					// only a real change asks for a channel refresh.
					if (_Provider._Quality != a)
					{
						_Provider._Quality = a;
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
				string c = GetCaption(a);
				// current is set to the index the item is about to take: with an empty list and
				// "Origenal" selected, current becomes 1.
				if (c == currentValue)
					current = list.Count;

				list.Add(c);
			}
		}

		private string GetCaption(Providers.PelroFenProvider.EQuality cmd)
		{
			// These captions are fixed, unlocalized strings, and OnOK compares against them, so
			// renaming one changes both the display and the matching.
			switch (cmd)
			{
				case Providers.PelroFenProvider.EQuality.Middle: return "Middle";
				case Providers.PelroFenProvider.EQuality.Origenal: return "Origenal";
			}
			return CPC.Loc.g.GetString("None");
		}
	}
}

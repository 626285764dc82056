/*
 * Lists external players by caption, keyed by package name. _ValueID follows the user's current
 * pick through OnChanged. _OrigenalID keeps the package that was set when the box opened. GetValue
 * shows the original, so OnOK compares the original caption with the UI caption and saves _ValueID
 * only when they differ.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// Compobox with list of external players
	///
	internal class ExternalPlayers : BaseModel
	{
		Dictionary<string, string> _PkgToCaption = new Dictionary<string, string>();
		string _ValueID; 
		string _OrigenalID;

		public ExternalPlayers(LeftMenuPageModelContext context)
		: base(context)
		{
			// The platform call returns the package-to-caption map and, through the out parameter,
			// the current package.
			_PkgToCaption = CPC.PlatformDepended.PlatformDeviceInfo.GetExtPlayersListPkgToCaption(out _ValueID);
			_OrigenalID = _ValueID;
			
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		public override EApplyDialogResult OnOK()
		{
			if (GetValue() == GetValueFromUI())
				return EApplyDialogResult.NoChanged;
			CPC.Engines.Settings.EnginesSettings.ExternalPlayerPackageName = _ValueID;
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}

		/// <summary>
		/// Reverse lookup from caption to package; a caption that matches nothing leaves _ValueID
		/// unchanged.
		/// </summary>
		public override void OnChanged(string cur)
		{
			foreach (string name in _PkgToCaption.Keys)
			{
				if (_PkgToCaption[name] == cur)
				{
					_ValueID = name;
					return;
				}
			}
		}

		protected override string GetValue()
		{
			// Empty when the original package is not in the map.
			if (_PkgToCaption.ContainsKey(_OrigenalID))
				return _PkgToCaption[_OrigenalID];
			else return "";
		}
		protected override string GetValueName()
		{
			return "Options_EP";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("External player");
		}

		public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			try
			{
				// Selection follows _ValueID rather than currentValue. Exceptions are ignored, so
				// the popup shows whatever was added before one happened.
				foreach (string name in _PkgToCaption.Keys)
				{
					if (name == _ValueID)
						current = list.Count;
					list.Add(_PkgToCaption[name]);
				}
			}
			catch
			{ }
		}
	}
}

/*
 * Lists the SMB shares discovered on a server as checkboxes and returns the checked ones through
 * OnAdd, or calls OnCancel. As in the credentials panel, _bProcessed makes sure only one callback
 * fires. With no shares, only the status text or a default message is shown, so OK always finds
 * nothing selected.
 */
using System;
using System.Collections.Generic;
using CPC;
using static CPC.Loc;
using UIC.AppWindows;
using static UIC.PlatformDepended.API;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.List;
using static UIC.UIElementModels.UIElementModelsViewCreator;
using VOD.VodSources.VodSources.VodSMB;

namespace UIC.DialogPanels.Scanner
{
	public class SmbSharesDlgPanel : BaseDlgPanel
	{
		public class Params
		{
			public string? Server;
			public string? Login;
			public string? Password;
			public string? Status;
			public IList<SmbDiscoveredShare>? Shares;
			public Action<IList<SmbDiscoveredShare>>? OnAdd;
			public Action? OnCancel;
		}

		private readonly Params _Params;
		private bool _bProcessed;
		private readonly string _Caption;
		/// <summary>
		/// Pairs each offered share with its checkbox, in display order.
		/// </summary>
		private readonly List<KeyValuePair<SmbDiscoveredShare, BaseModel2>> _ShareChecks = new();

		public SmbSharesDlgPanel(ContextParams cr, DlgPanelInitParams pip) : base(cr)
		{
			_Params = pip?.ObjectParam as Params;
			string server = _Params?.Server ?? string.Empty;
			_Caption = "SMB " + g.GetString("Server") + ": " + server;

			var shares = _Params?.Shares;
			if (shares == null || shares.Count == 0)
			{
				string? st = _Params?.Status;
				_ = new LabelModel(this, cr.Creator.RootGroup, string.IsNullOrWhiteSpace(st) ? g.GetString("NetworkSearch_NoShares") : st, /*multiLine*/ false, false, false);
				return;
			}

			foreach (var s in shares)
			{
				// A share whose UNC path ends in '$' is not offered; for example, "\\host\C$" is
				// skipped and "\\host\Media" is shown. A share with an empty path is shown under
				// its Name.
				if (string.IsNullOrEmpty(s.UncPath) || s.UncPath[s.UncPath.Length - 1] != '$')
				{
					string caption = !string.IsNullOrEmpty(s.UncPath) ? s.UncPath : (s.Name ?? string.Empty);
					var cb = new BaseModel2(this, caption, false, null, null);
					_ShareChecks.Add(new KeyValuePair<SmbDiscoveredShare, BaseModel2>(s, cb));
				}
			}
		}

		public override string GetCaption()
		{
			return _Caption;
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (_bProcessed)
				return EResult.Normal;

			var selected = new List<SmbDiscoveredShare>();
			foreach (var kv in _ShareChecks)
			{
				if (kv.Value.GetValueFromUI())
					selected.Add(kv.Key);
			}

			// An empty selection plays an error sound and keeps the dialog open without setting
			// _bProcessed, so the user can pick shares or cancel.
			if (selected.Count == 0)
			{
				UiSounds.PlayError();
				return EResult.NoClose;
			}

			_bProcessed = true;
			_Params?.OnAdd?.Invoke(selected);
			return EResult.Normal;
		}

		public override bool OnCancel()
		{
			if (!_bProcessed)
			{
				_bProcessed = true;
				_Params?.OnCancel?.Invoke();
			}
			return base.OnCancel();
		}

		/// <summary>
		/// Closing without Add or Cancel is reported as a cancel.
		/// </summary>
		public override void BeforeDestroy()
		{
			if (!_bProcessed)
			{
				_bProcessed = true;
				_Params?.OnCancel?.Invoke();
			}
			base.BeforeDestroy();
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return Loc.g.GetString("Add");
		}

		public override string GetCancelCaption()
		{
			return Loc.g.GetString("Button_Cancel");
		}
	}
}

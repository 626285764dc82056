/*
 * Keeps a provider's caption text box in step with its URL until the user names the provider.
 * Create must run first: it takes the first initialized provider of the type and shows its
 * caption. OnUrlChanged rewrites the box from the URL while the name is not user-set and the type
 * derives its caption from the host. ApplyProviderParams pushes the box text to every initialized
 * provider of the type.
 */
using System;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;
using Providers;
using CPC.Loc;
using Tools;
using System.IO;

namespace UIC.TVSources.Helpers
{
	internal class ProviderCaptionHelper
	{
		private TextBoxModel _CaptionTextBox;
		private BaseNetProviderType _ProviderType;
		private BaseNetProvider _Provider;
		/// <summary>
		/// The text last filled in automatically; on apply, a box value that differs from it counts
		/// as a user-chosen name.
		/// </summary>
		private string _LastAutoValue = "";

		public void Create(LeftSide.LeftSideBasePage cxt, BaseNetProviderType pt)
		{
			_ProviderType = pt;

			_Provider = _ProviderType.GetProvidersOfTuner(EGetProvidersType.InitializedOnly)[0] as BaseNetProvider;

			_LastAutoValue = _Provider.GetCaption();

			_CaptionTextBox = new UIElementModels.TextBox.CaptionTextBox(cxt, cxt.Creator.RootGroup, _LastAutoValue);
			_CaptionTextBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		public void AfterCreateLeftPanel()
		{
			if (_CaptionTextBox != null)
				_CaptionTextBox.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		private String GenCaption(String url, bool isUrl)
		{
			// A strict URL gives its host for the caption, and a strict local path gives its file
			// name without extension, so "list.m3u" becomes "list". Any other text is returned as
			// is, and null gives an empty string.
			if (url == null)
				return "";
			
			if (isUrl && MyUrl.IsUrlStrict(url))
				return MyUrl.GetHostForUiCaption(url);
			if (isUrl && MyUrl.IsLocalStrict(url))
				return Path.GetFileNameWithoutExtension(url);

			return url;
		}

		public void OnUrlChanged(String url, bool isUrl)
		{
			try
			{
				if (_Provider != null)
				{
					if (!_Provider.m_bProviderNameByUser && _CaptionTextBox != null)
					{
						if (url != null && _ProviderType.IsDefaultCaptionByHost())
						{
							String guideName = GenCaption(url, isUrl);
							// The box is written only when its text differs, and _LastAutoValue is
							// kept in step with what was written.
							if (_CaptionTextBox.GetValueFromUI() != guideName)
							{
								_LastAutoValue = guideName;
								_CaptionTextBox.SetUIText(_LastAutoValue);
							}
						}
					}
				}
			}
			catch (Exception ex) { CPC.UILog.Log("OnUrlChanged Error! " + ex.ToString()); }
		}

		public bool ApplyProviderParams()
		{
			if (_CaptionTextBox != null && _ProviderType.IsDefaultCaptionByHost())
			{
				var pc = _ProviderType.GetCaption();
				var name = _CaptionTextBox.GetValueFromUI().TrimEnd();
				foreach (BaseNetProvider prv in _ProviderType.GetProvidersOfTuner(EGetProvidersType.InitializedOnly))
				{
					// Uses |= so a provider once marked as user-named stays marked, even if a
					// later name matches the auto value again.
					prv.m_bProviderNameByUser |= _LastAutoValue != name;
					prv.SetUserCaption(name, true);
				}
				// Returns true when the trimmed box text differs from the type's current caption.
				return pc != name;
			}
			return false;
		}
	}
}

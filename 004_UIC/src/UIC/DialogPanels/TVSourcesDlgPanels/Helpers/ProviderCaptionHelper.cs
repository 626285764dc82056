/*
 * Keeps a provider caption text box that follows the list URL until the user gives the provider a
 * name. Create must run before the other methods; it takes the first provider of the type and
 * fills the box with that provider's caption. OnUrlChanged rewrites the box from the URL's host or
 * local file name, but only for types with host-based captions and providers not named by the
 * user. ApplyProviderParams writes the trimmed caption to all providers of the type and marks them
 * user-named when the text differs from the last automatic value.
 */
using ProvidersEngine;
using System;
using UIC.UIElementModels;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{	
	internal class ProviderCaptionHelper
	{
		private TextBoxModel _CaptionTextBox;
		private Providers.BaseNetProviderType _ProviderType;
		private Providers.BaseNetProvider _Provider;
		private string _LastAutoValue = "";
		private AppWindows.AppWindow OwnerAppWindow;

		public void Create(BaseDlgPanel cxt, Providers.BaseNetProviderType pt)
		{
			OwnerAppWindow = cxt.OwnerAppWindow;

			_ProviderType = pt;
			// Indexing with [0] requires the type to return at least one provider.
			_Provider = pt.GetProvidersOfTuner(Providers.EGetProvidersType._All_For_Clone_ForProperties)[0] as Providers.BaseNetProvider;

			_LastAutoValue = _Provider.GetCaption();

			_CaptionTextBox = new TextBox.CaptionTextBox(cxt, cxt.Creator.RootGroup, _LastAutoValue);
			_CaptionTextBox.SetMinWidthID(GetMinWidthValue());
		}

		public ESetMinWidthIDParam GetMinWidthValue()
		{
			// Screens wider than 400 device-independent pixels get the extra-long box.
			if (OwnerAppWindow.DisplayState.ScreenWidthDip > 400)
			{
				return UIC.UIElementModels.ESetMinWidthIDParam.TextBoxExtraLongWidth;
			}
			else
			{
				return ESetMinWidthIDParam.TextBoxWidth;
			}
		}

		/// <summary>
		/// Reapplies the width choice, which depends on the current screen width.
		/// </summary>
		public void AfterCreateLeftPanel()
		{
			if (_CaptionTextBox != null)
			{
				_CaptionTextBox.SetMinWidthID(GetMinWidthValue());
			}
		}

		/// <summary>
		/// For isUrl true, a strict URL yields its caption host, a local path such as
		/// C:\lists\tv.m3u yields "tv", and any other text is returned unchanged.
		/// </summary>
		private string GenCaption(string url, bool isUrl)
		{
			if (url == null)
			{
				return "";
			}

			if (Tools.MyUrl.IsUrlStrict(url) && isUrl)
			{
				return Tools.MyUrl.GetHostForUiCaption(url);
			}
			else if (Tools.MyUrl.IsLocalStrict(url) && isUrl)
			{
				return System.IO.Path.GetFileNameWithoutExtension(url);
			}
			else
			{
				return url;
			}
		}

		public void OnUrlChanged(string url, bool isUrl)
		{
			try
			{
				if (_Provider != null && !_Provider.m_bProviderNameByUser && _CaptionTextBox != null && url != null)
				{
					if (_ProviderType.IsDefaultCaptionByHost())
					{
						string newAutoValue = GenCaption(url, isUrl);
						// _LastAutoValue is updated only when the box actually changes, so it
						// always matches the last text written automatically.
						if (_CaptionTextBox.GetValueFromUI() != newAutoValue)
						{
							_LastAutoValue = newAutoValue;
							_CaptionTextBox.SetUIText(_LastAutoValue);
						}
					}
				}
			}
			catch (Exception E)
			{
				// Errors are logged and not passed to the caller.
				CPC.UILog.Log("OnUrlChanged Error! " + E.ToString());
			}
		}

		public bool ApplyProviderParams()
		{
			if (_CaptionTextBox != null && _ProviderType.IsDefaultCaptionByHost())
			{
				string oldCaption = _ProviderType.GetCaption();
				// A null char array makes TrimEnd remove trailing white space.
				string newCaption = _CaptionTextBox.GetValueFromUI().TrimEnd((char[])null);

				foreach (Providers.BaseNetProvider provider in _ProviderType.GetProvidersOfTuner(Providers.EGetProvidersType._All_For_Clone_ForProperties))
				{
					// Once set, the user-named flag stays set. It becomes set when the caption
					// differs from the automatic value, for example when "My list" replaces an
					// automatic host caption.
					provider.m_bProviderNameByUser = provider.m_bProviderNameByUser || _LastAutoValue != newCaption;
					provider.SetUserCaption(newCaption, true);
				}

				// Returns true only when the caption differs from the type's caption before the
				// write.
				return oldCaption != newCaption;
			}
			return false;
		}
	}
}

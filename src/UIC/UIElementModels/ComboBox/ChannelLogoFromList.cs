/*
 * Combo box model for choosing a channel's logo. _LogoBase maps the value stored on the channel to
 * the text shown. Its entries are an empty value shown as None, the clipboard text, the image
 * files found, and the channel's current logo URL. SetToChannelIfNeed maps the picked text back to
 * its stored value. When that value differs, it updates the channel, clears the cached logo file
 * name and notifies the channel list.
 */
using System.Collections.Generic;
using System.IO;
using BaseTypes;
using ChList;
using ChList.Storage;
using CPC.PlatformDepended;
using UIC.DialogPanels;
using UIC.PlatformDepended.API;
using CPC;
using CPC.Customization;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChannelLogoFromList : BaseModel
	{
		public Channel _Channel;

		private string _CurrentValue;

		/// <summary>
		/// The key is the stored logo value and the value is the text shown. A later entry with the
		/// same key overwrites the earlier one.
		/// </summary>
		public Dictionary<string, string> _LogoBase = new Dictionary<string, string>();

		public ChannelLogoFromList(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			_Channel = ch;
			_CurrentValue = GetChannelLogoUrl();
			_LogoBase[""] = Loc.g.GetString("None");
			string clipboardLine = Clipboard.GetClipboardLine();
			clipboardLine = clipboardLine.Trim();
			if (!string.IsNullOrEmpty(clipboardLine))
			{
				// Non-empty clipboard text becomes a choice that is stored and shown as itself.
				_LogoBase[clipboardLine] = clipboardLine;
			}
			GetBaseLogosList();
			if (!_LogoBase.ContainsKey(_CurrentValue))
			{
				// Added last so the current logo is always a choice, even when it is not among the
				// images found above.
				_LogoBase[_CurrentValue] = _CurrentValue;
			}
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
		}

		public override void OnChanged(string v)
		{
			base.OnChanged(v);
		}

		private void GetBaseLogosList()
		{
			// Any exception while listing ends the scan but keeps the entries added so far.
			try
			{
				if (GlobalCPC.IsMediaStoreRecordingPossible)
				{
					Dictionary<string, string> mediaStoreLogoFiles = FileSystem.GetMediaStoreLogoFiles();
					foreach (KeyValuePair<string, string> item in mediaStoreLogoFiles)
					{
						string text = Path.GetExtension(item.Value).ToLower();
						// The extension check ignores case, so "LOGO.PNG" passes.
						if (text == ".jpg" || text == ".jpeg" || text == ".png" || text == ".gif")
						{
							_LogoBase[item.Key] = item.Value;
						}
					}
				}
				else if (Directory.Exists(ChListOptions.UserLogosPath))
				{
					string[] files = Directory.GetFiles(ChListOptions.UserLogosPath);
					foreach (string text3 in files)
					{
						string fileName = Path.GetFileName(text3);
						string text2 = Path.GetExtension(fileName).ToLower();
						if (text2 == ".jpg" || text2 == ".jpeg" || text2 == ".png" || text2 == ".gif")
						{
							_LogoBase[fileName] = fileName;
						}
					}
				}
			}
			catch
			{
			}
		}

		protected override string GetValue()
		{
			return _CurrentValue;
		}

		private string GetChannelLogoUrl()
		{
			string logoUrl = _Channel.m_LogoUrl;
			if (logoUrl != null)
			{
				return logoUrl;
			}
			return "";
		}

		protected override string GetValueName()
		{
			return "Logo";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("Channel logo");
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_LogoBase.Values);
			current = list.IndexOf(currentValue);
		}

		public void OnSelectChannel(Channel ch)
		{
			_Channel = ch;
			_CurrentValue = GetChannelLogoUrl();
			UpdateValue();
		}

		public bool SetToChannelIfNeed()
		{
			string valueFromUI = GetValueFromUI();
			string text = GetChannelLogoUrl();
			// The first entry whose shown text matches wins. With no match the current URL is
			// kept, so nothing changes.
			foreach (KeyValuePair<string, string> item in _LogoBase)
			{
				if (item.Value == valueFromUI)
				{
					text = item.Key;
					break;
				}
			}
			if (text != GetChannelLogoUrl())
			{
				_Channel.SetLogoUrl(EChangesSourceType.ListME, text);
				_Channel.m_LogoFileNameCache = null;
				ChList.ChannelList._m.OnLogoUpdate(_Channel.m_ID);
				return true;
			}
			return false;
		}
	}
}

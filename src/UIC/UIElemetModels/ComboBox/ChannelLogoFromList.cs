/*
 * Combo-box model for choosing a channel logo. It fills a dictionary from stored key to shown
 * text: an empty key captioned "None", the trimmed clipboard line if any, image files from the
 * media store or the user logo folder, and the channel's current URL if not already present. The
 * popup lists the shown texts; SetToChannelIfNeed maps the selected text back to its key and, on
 * change, stores it on the channel, clears the cached logo file name and notifies the channel
 * list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseTypes;
using ChList;
using PlatformDepended;
using Tools;
using UIC.LeftMenuPages;
using CPC.Loc;
using CPC.Customization;
using Tools.ChLogos;
using CPC.PlatformDepended;

namespace UIC.UIElemetModels.ComboBox
{
	class ChannelLogoFromList : BaseModel
	{
		public Channel _Channel;
		string _CurrentValue;
		/// <summary>
		/// Key is what SetLogoUrl receives, value is the text shown in the popup; for folder files
		/// and clipboard text both are equal.
		/// </summary>
		public Dictionary<string, string> _LogoBase = new Dictionary<string, string>();

		public ChannelLogoFromList(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			_Channel = ch;
			_CurrentValue = GetChannelLogoUrl();

			// The empty key means no logo; its caption is localized.
			_LogoBase[""] = g.GetString("None");
			var s = Clipboard.GetClipboardLine().Trim();
			if(!string.IsNullOrEmpty(s))
				_LogoBase[s] = s;

			GetBaseLogosList();
			// Keeps the channel's current URL selectable even when it is not among the files
			// found; a null URL became "" and is already present.
			if(!_LogoBase.ContainsKey(_CurrentValue))
				_LogoBase[_CurrentValue] = _CurrentValue;


			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
		}

		public override void OnChanged(string v)
		{
			base.OnChanged(v);
		}


		/// <summary>
		/// Only .jpg, .jpeg, .png and .gif files, compared in lower case, are added; any exception
		/// while listing is swallowed and keeps the entries collected so far.
		/// </summary>
		void GetBaseLogosList()
		{
			try
			{
				// When media-store recording is possible the media store is the only source; the
				// folder is read only otherwise.
				if(GlobalCPC.IsMediaStoreRecordingPossible)
				{
					var list = FileSystem.GetMediaStoreLogoFiles();
					foreach(var kp in list)
					{
						var ext = Path.GetExtension(kp.Value).ToLower();
						if(ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif")
						{
							_LogoBase[kp.Key] = kp.Value;
						}
					}
				}
				else
				if(Directory.Exists(ChListOptions.UserLogosPath))
				{
					foreach(var kp in Directory.GetFiles(ChListOptions.UserLogosPath))
					{
						var f = Path.GetFileName(kp);
						var ext = Path.GetExtension(f).ToLower();
						if(ext == ".jpg" || ext == ".jpeg" || ext == ".png" || ext == ".gif")
						{
							// Folder files are keyed and shown by bare file name, not full path.
							_LogoBase[f] = f;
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
			var url = _Channel.m_LogoUrl;
			if(url != null)
				return url;
			return "";
		}

		protected override string GetValueName()
		{
			return "Logo";
		}
		protected override string GetCaption()
		{
			return g.GetString("Channel logo");
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_LogoBase.Values);
			// IndexOf returns the first match in the whole list, or -1 when the value is absent.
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
			var v = GetValueFromUI();
			var val2 = GetChannelLogoUrl();
			// The first entry in enumeration order whose shown text equals the selection wins;
			// with no match val2 stays the current URL and nothing is changed.
			foreach(var kp in _LogoBase)
			{
				if(kp.Value == v)
				{
					val2 = kp.Key;
					break;
				}
			}
			if(val2 != GetChannelLogoUrl())
			{
				_Channel.SetLogoUrl(EChangesSourceType.ChannelsListEdit2, val2);
				_Channel.m_LogoFileNameCache = null;
				ChannelList._m.OnLogoUpdate(_Channel.m_ID);
				return true;
			}
			return false;
		}
	}
}

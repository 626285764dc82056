/*
 * Keeps the teletext code page chosen for the current channel and converts between code page
 * values and the captions shown in a picker. OnChannel sets the current page from the channel, or
 * None when there is no channel. The caption list and its selected index are read from the name
 * table. SetByCaption maps a picked caption back to its page and stores it as current.
 */
using System.Collections.Generic;
using CPC;
using static BaseEngine.TeletextApi;

namespace UIC.Teletext
{
	internal class TeletextCodepages
	{
		private ECodePage _Current;

		/// <summary>
		/// Maps each code page to its caption. None uses a localized caption and the rest use fixed
		/// text. Captions are matched back by text in SetByCaption, so they must stay distinct.
		/// </summary>
		private Dictionary<ECodePage, string> _CodepageNames = new Dictionary<ECodePage, string>();

		public TeletextCodepages()
		{
			_CodepageNames = new Dictionary<ECodePage, string>();
			_CodepageNames.Add(ECodePage.None, Loc.g.GetString("None"));
			_CodepageNames.Add(ECodePage.Arabic, "Arabic");
			_CodepageNames.Add(ECodePage.Czech, "Czech");
			_CodepageNames.Add(ECodePage.Danish, "Danish");
			_CodepageNames.Add(ECodePage.Estonian, "Estonian");
			_CodepageNames.Add(ECodePage.Swedish, "Swedish");
			_CodepageNames.Add(ECodePage.French, "French");
			_CodepageNames.Add(ECodePage.German, "German");
			_CodepageNames.Add(ECodePage.Italian, "Italian");
			_CodepageNames.Add(ECodePage.Lithuanian, "Lithuanian");
			_CodepageNames.Add(ECodePage.Polish, "Polish");
			_CodepageNames.Add(ECodePage.Portuguese, "Portuguese");
			_CodepageNames.Add(ECodePage.Romanian, "Romaian");
			_CodepageNames.Add(ECodePage.Russian, "Russian");
			_CodepageNames.Add(ECodePage.Slovak, "Slovak");
			_CodepageNames.Add(ECodePage.Turkish, "Turkish");
		}

		public void OnChannel(BaseTypes.Channel ch)
		{
			_Current = ((ch == null) ? ECodePage.None : TeletextFunctions.GetCodePageByChannel(ch));
		}

		public string GetCurrentCaption()
		{
			if (_Current == ECodePage.None || !_CodepageNames.ContainsKey(_Current))
			{
				// None, or a page without an entry, is shown with a localized placeholder instead
				// of the None entry's caption.
				return Loc.g.GetString("M3u Codepage");
			}
			return _CodepageNames[_Current];
		}

		public List<string> GetCaptionsList(out int currentIndex)
		{
			List<string> list = new List<string>();
			currentIndex = 0;
			// The index follows the dictionary's enumeration order. If the current page has no
			// entry, the index stays 0.
			foreach (ECodePage key in _CodepageNames.Keys)
			{
				list.Add(_CodepageNames[key]);
				if (_Current == key)
				{
					currentIndex = list.Count - 1;
				}
			}
			return list;
		}

		public ECodePage SetByCaption(string caption)
		{
			foreach (ECodePage key in _CodepageNames.Keys)
			{
				if (_CodepageNames[key] == caption)
				{
					_Current = key;
					return key;
				}
			}
			// An unknown caption resets the current page to None rather than keeping the old page.
			_Current = ECodePage.None;
			return _Current;
		}
	}
}

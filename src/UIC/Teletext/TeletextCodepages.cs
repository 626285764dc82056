/*
 * Keeps the list of teletext codepage captions and the codepage currently chosen. OnChannel takes
 * the codepage from a channel, and SetByCaption takes it from a caption picked from the list.
 * GetCaptionsList builds that list and finds the index of the current codepage, and
 * GetCurrentCaption gives the text for a button.
 */
using System.Collections.Generic;
using static BaseEngine.TeletextApi;

namespace UIC.Teletext
{
    class TeletextCodepages
    {
        private Dictionary<ECodePage, string> _CodepageNames = new Dictionary<ECodePage, string>();
        /// <summary>
        /// Starts as Unknow, so GetCurrentCaption returns the M3u caption until OnChannel or
        /// SetByCaption changes it.
        /// </summary>
        ECodePage _Current = ECodePage.Unknow;

        /// <summary>
        /// Dictionary order gives the caption list order, so None is index 0.
        /// </summary>
        public TeletextCodepages()
        {
            _CodepageNames = new Dictionary<ECodePage, string>();
            // Only the None caption is localized. SetByCaption compares exact strings, so None is
            // matched by its translated text and the other entries by their fixed English names.
            _CodepageNames.Add(ECodePage.Unknow, CPC.Loc.g.GetString("None"));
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
            _CodepageNames.Add(ECodePage.Romaian, "Romaian");
            _CodepageNames.Add(ECodePage.Russian, "Russian");
            _CodepageNames.Add(ECodePage.Slovak, "Slovak");
            _CodepageNames.Add(ECodePage.Turkish, "Turkish");
        }

        public void OnChannel(BaseTypes.Channel ch)
        {
            // A null channel resets the codepage to Unknow, so the button shows the M3u caption.
            this._Current = ch == null ? ECodePage.Unknow : TeletextFunctions.GetCodePageByChannel(ch);
        }
        public string GetCurrentCaption()
        {
            // With no codepage chosen, the button shows the M3u caption instead of "None".
            if (_Current == ECodePage.Unknow) return CPC.Loc.g.GetString("M3u Codepage");
            // The indexer throws KeyNotFoundException if _Current is a codepage that was never
            // added to the dictionary.
            return _CodepageNames[_Current];
        }

        public List<string> GetCaptionsList(out int currentIndex)
        {
            var items = new List<string>();
            // Stays 0 when the current codepage is not among the keys. For example, Czech is the
            // third key added, so it gives index 2.
            currentIndex = 0;
            foreach (var codepage in this._CodepageNames.Keys)
            {
                items.Add(this._CodepageNames[codepage]);
                if (this._Current == codepage) currentIndex = items.Count - 1;
            }

            return items;
        }

        /// <summary>
        /// An unknown caption resets the codepage to None.
        /// </summary>
        public ECodePage SetByCaption(string caption)
        {
            // Scans the keys in order and takes the first one whose caption matches.
            foreach (var codepage in this._CodepageNames.Keys)
            {
                if (this._CodepageNames[codepage] == caption)
                {
                    this._Current = codepage;
                    return codepage;
                }
            }
            this._Current = ECodePage.Unknow;
            return this._Current;
        }
    }
}

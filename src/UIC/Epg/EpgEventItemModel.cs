/*
 * Supplies one EPG list row: a caption built from start time, duration and event title, a
 * description with an age mark, and a flag saying whether that description is shown. The owning
 * list model's search-filter mode picks the caption format. Day-header rows are fake events whose
 * caption is only the header text. Localized text is resolved once, in the constructor, from the
 * language passed in the construction parameters.
 */
using System;
using UIC.UIElementModels.List;
using EPG.Data;
using Tools;
using System.Xml.Serialization;
using UIC.Settings;
using UIC.GraphicsFramework;
using CPC.Graphics;
using UIC.GraphicsFramework.FSkin;
using UIC.GraphicsFramework.Addons;
using BaseTypes;

namespace UIC.Epg
{
    public class EpgEventItemModel : ListItemBaseModel
    {
        /// <summary>
        /// Global switch shared by every row; when false, DescrVisible is false for all items.
        /// </summary>
        public static bool			g_bNeedDescription = true;		
        public static int g_MaxDescriptionLines = 2;
        protected EpgEvent _Event;
        protected EpgEventText _EventText;

        /// <summary>
        /// Bundles what every row in one list shares, so a factory can build many rows from one
        /// instance; EpgChannel is set later by the list, not by this constructor.
        /// </summary>
        public class EpgEventItemModelParams
        {
            public ListStateAndBackground Owner;
            public EpgListModel ListModel;
            public LanguageID LanguageID;
            public IListItemBaseModelClickReceiver ClickReceiver;
            public EpgChannel EpgChannel;
            public EpgEventItemModelParams
            (
                ListStateAndBackground own, EpgListModel listModel,
                LanguageID lng,
                IListItemBaseModelClickReceiver clickReceiver
            )
            { Owner = own; ListModel = listModel; LanguageID = lng; ClickReceiver = clickReceiver; }
        }
        public EpgListModel _ListModel;
        public EpgChannel EpgChannel = null;


        public override string GetTextForWidth()
        {
            return Caption;
        }

        /// <summary>
        /// Raises a change notice only, so bound views re-read RightMarkColor.
        /// </summary>
        public virtual void UpdateRightMarkColor()
        {
            OnPropertyChanged("RightMarkColor");
        }
		
        #region Item Texts

        /// <summary>
        /// In search filter mode rows come from several days, so the caption gains a local date
        /// prefix.
        /// </summary>
        public string Caption
        {
            get 
            {
                if (_ListModel.IsSearchInFilterMode)
                    return GetEventCaptionForMultiChannelList(_Event, _EventText);
				else
                return GetEventCaptionForList(_Event, _EventText);
            }
        }

        
        public static string GetEventCaptionForList(EpgEvent ev, EpgEventText text)
        {
            if (ev.IsFakeEventForDayHeader)
            {
                return text.Caption;
            }

            // Archive placeholders show only a space-padded start time, with no duration or title.
            if (ev.IsGeneredForArchive)
            {
                return 
                    "            " 
                    + TimeFormat.ShortTimeStringUtc(ev.UtcTimeAsDT);
            }
			
            // Example: a 90-minute event yields the start time, then "  (01:30)  ", then the
            // caption; only Hours and Minutes are read, so any whole days of a duration are not
            // shown.
            string time = TimeFormat.ShortTimeStringUtcFixedSize(ev.UtcTimeAsDT);
            TimeSpan ts = ev.DurationAsTS;

            return
                string.Format
                (
                    "{0}  ({1:d2}:{2:d2})"
                    , time, ts.Hours, ts.Minutes
                )
                + "  " + text.Caption;

        }

        public static string GetEventCaptionForMultiChannelList(EpgEvent ev, EpgEventText text)
        {
            if (ev.IsFakeEventForDayHeader)
            {
                return text.Caption;
            }

            DateTime utc = ev.UtcTimeAsDT;
            string time = DateForEpg(utc) + " " + TimeFormat.ShortTimeStringUtcFixedSize(utc);
            TimeSpan ts = ev.DurationAsTS;

            return
                string.Format
                (
                    "{0}  ({1:d2}:{2:d2})"
                    , time, ts.Hours, ts.Minutes
                )
                + "  " + text.Caption;
        }


        /// <summary>
        /// Converts the UTC time to the machine's local zone before formatting it as a short date
        /// in the current culture.
        /// </summary>
        public static string DateForEpg(DateTime t)
        {
            t = t.ToLocalTime();
            return t.ToShortDateString();
        }
		

        public EpgEvent Event
        {
            get { return _Event; }
        }

        public string Description
        {
            get
            {
                return GetEventDescriptionForList(_Event, _EventText);
            }
        }

        public static string GetEventDescriptionForList(EpgEvent ev, EpgEventText text)
        {
            // Example: with ParentControl 16 the trimmed text gets " (16+)" appended; zero or less
            // adds nothing.
            string ret = text.Description.Trim();
            if (ev.ParentControl > 0)
            {
                ret += string.Format(" ({0}+)", ev.ParentControl);
            }
            return ret;
        }

        #endregion

        #region ctor

        public EpgEventItemModel(
            EpgEventItemModelParams p,
            EpgEvent ev)
            : base(p.Owner, p.ClickReceiver)
        {
            _ListModel = p.ListModel;
            EpgChannel = p.EpgChannel;
            
            _Event = ev;
            // Text is taken once for the given language; later language changes do not reach this
            // item.
            _EventText = ev.GetDefaultEpgText(p.LanguageID);
        }

        #endregion

        #region Description

        public bool DescrVisible
        {
            // Hidden for day headers and when the global switch is off, even if text exists.
            get { return !string.IsNullOrEmpty(Description) && g_bNeedDescription && !_Event.IsFakeEventForDayHeader; }
        }
        #endregion
		
        #region Method of base class


        /// <summary>
        /// Two rows match when they wrap the very same event object.
        /// </summary>
        public override bool IsSame(ListItemBaseModel p)
        {
            return _Event == (p as EpgEventItemModel)._Event;
        }

        #endregion
    }
}

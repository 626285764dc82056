/*
 * Lets the user pick a provider's catchup archive format from a fixed list and writes the choice
 * back to the provider. The constructor copies the provider's m_CatchupType into _Current,
 * GetValue shows that value's caption, and OpenPopupMenuHelper builds the entries from _Types
 * through the static GetCaption. On OK, GetArchiveType turns the chosen text back into an enum
 * value by comparing it with each caption in turn. Captions must stay distinct for this round trip
 * to work.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System.Collections.Generic;
using System.Text;
using Providers;
using UIC.UIElementModels;
using ChList;
using BaseTypes;

namespace UIC.UIElementModels.ComboBox
{
    class ArchiveApiType : BaseModel
    {
        CustomListProvider _Provider;
        ECatchupType _Current;

        /// <summary>
        /// The order of this array is the order of the popup entries. Only values listed here can
        /// be chosen, because GetArchiveType searches just this array.
        /// </summary>
        ECatchupType[] _Types = { 
            ECatchupType.eUnknown,
            ECatchupType.eTimeShift,
            ECatchupType.ePlanetaMaster,
            ECatchupType.eUtc,
            ECatchupType.eXComKod,
            ECatchupType.eFlussonic,
        };

        public ArchiveApiType(BaseDlgPanel context, CustomListProvider prov)
            :base(context)
        {
            _Provider = prov;

            // Values that have a case here are kept as they are. Any other value read from the
            // provider is shown and tracked as eUnknown.
            switch (prov.m_CatchupType)
            {
                case ECatchupType.eTimeShift: _Current = ECatchupType.eTimeShift; break;
                case ECatchupType.ePlanetaMaster: _Current = ECatchupType.ePlanetaMaster; break;
                case ECatchupType.eXComKod: _Current = ECatchupType.eXComKod; break;
                case ECatchupType.eFlussonic: _Current = ECatchupType.eFlussonic; break;
                case ECatchupType.eUtc: _Current = ECatchupType.eUtc; break;
                default: _Current = ECatchupType.eUnknown; break;
            }

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        protected override string GetValue()
        {
            return GetCaption(_Current);
        }

        protected override string GetValueName()
        {
            return "ArchiveType";
        }

        protected override string GetCaption()
        {
            return g.GetString("Archive API");
        }

        /// <summary>
        /// Text that matches no caption, such as an empty selection, is read as eUnknown.
        /// </summary>
        ECatchupType GetArchiveType()
        {
            string s = GetValueFromUI();
            foreach (ECatchupType f in _Types)
            {
                if (s == GetCaption(f))
                    return f;
            }
            return ECatchupType.eUnknown;
        }

        public override EApplyDialogResult OnOK()
        {
            ECatchupType f = GetArchiveType();
            if (_Current == f)
                return EApplyDialogResult.NoChanged;

            // The channel storage update runs only when the archive is switched on or off, that is
            // when exactly one of the old and new values is eUnknown. Moving from eUtc to
            // eFlussonic skips the update but still stores the new type below.
            if ((_Provider.m_CatchupType == ECatchupType.eUnknown) != (f == ECatchupType.eUnknown))
                ((ChList.Storage.ChannelsStorage)ChannelList._m).ApplyUpdateProviderArchiveAPI(_Provider.GetDeviceID(), f);

            _Provider.m_CatchupType = f;
            _Current = f;

            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ECatchupType f in _Types)
            {
                string s = GetCaption(f);
                if (s == currentValue)
                    current = list.Count;

                list.Add(s);
            }
        }

        /// <summary>
        /// Any value without a case gets an empty string.
        /// </summary>
        public static string GetCaption(ECatchupType type)
        {
            switch (type)
            {
                case ECatchupType.eUnknown: return g.GetString("None");
                case ECatchupType.eTimeShift: return "?utc=xxxx&lutc=yyyy";
                case ECatchupType.ePlanetaMaster: return "planeta.tc (-${offset}-master.m3u8)";
                case ECatchupType.eUtc: return "?utc=xxxx (clubtv,siptv)";
                case ECatchupType.eXComKod: return "XtreamCodes";
                case ECatchupType.eFlussonic: return "Flussonic";
                case ECatchupType.eFlussonicTS: return "Flussonic-TS";
            }
            return "";
        }
    }
}

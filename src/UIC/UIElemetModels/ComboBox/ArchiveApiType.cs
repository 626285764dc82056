/*
 * Shows the provider's catch-up (archive) URL scheme as a drop-down of fixed captions and writes
 * the chosen scheme back to the provider. The constructor copies the provider's type into _Current
 * and GetValue shows its caption. OpenPopupMenuHelper lists the captions of _Types, and OnOK maps
 * the selected caption back to a type through GetArchiveType. Captions are the only link between
 * the UI text and the enum, so GetCaption must return a distinct string for each entry of _Types.
 */
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers;


namespace UIC.UIElemetModels.ComboBox
{
    class ArchiveApiType : BaseModel
    {
        private BaseTypes.ECatchupType _Current;
        /// <summary>
        /// These are the choices offered in the popup and accepted by GetArchiveType, in display
        /// order. Flussonic_TS has a caption in GetCaption but is not listed here, so it cannot be
        /// picked.
        /// </summary>
        private BaseTypes.ECatchupType[] _Types = new BaseTypes.ECatchupType[] 
        {
            BaseTypes.ECatchupType.None
            , BaseTypes.ECatchupType.Shift
            , BaseTypes.ECatchupType.Module_planeta_tc
            , BaseTypes.ECatchupType.shift_with_client_time_clupTv
            , BaseTypes.ECatchupType.xtream_codes
            , BaseTypes.ECatchupType.Flussonic
        };

        private Providers.CustomListProvider _Provider;

        public ArchiveApiType(LeftMenuPageModelContext context, Providers.CustomListProvider prov)
            : base(context)
        {
            _Provider = prov;
            // Only the five listed non-None types are copied. Anything else, Flussonic_TS
            // included, becomes None, so the combo shows the None caption for it.
            switch (prov.m_CatchupType)
            {
                case BaseTypes.ECatchupType.Shift:
                    _Current = BaseTypes.ECatchupType.Shift;
                    break;
                case BaseTypes.ECatchupType.Module_planeta_tc:
                    _Current = BaseTypes.ECatchupType.Module_planeta_tc;
                    break;
                case BaseTypes.ECatchupType.xtream_codes:
                    _Current = BaseTypes.ECatchupType.xtream_codes;
                    break;
                case BaseTypes.ECatchupType.Flussonic:
                    _Current = BaseTypes.ECatchupType.Flussonic;
                    break;
                case BaseTypes.ECatchupType.shift_with_client_time_clupTv:
                    _Current = BaseTypes.ECatchupType.shift_with_client_time_clupTv;
                    break;
                default:
                    _Current = BaseTypes.ECatchupType.None;
                    break;
            }
            CreateView(context, null);

            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        protected override string GetValue()
        {
            return GetCaption(_Current);
        }
        protected override string GetValueName() { return "ArchiveType"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Archive API"); }
        private BaseTypes.ECatchupType GetArchiveType()
        {
            // This is a reverse lookup by caption; text that matches no entry of _Types gives
            // None.
            string name = GetValueFromUI();
            foreach (BaseTypes.ECatchupType type in _Types)
            {
                if (name == GetCaption(type))
                {
                    return type;
                }
            }
            return BaseTypes.ECatchupType.None;
        }
        public override EApplyDialogResult OnOK()
        {
            BaseTypes.ECatchupType newType = GetArchiveType();
            if (_Current == newType)
            {
                return EApplyDialogResult.NoChanged;
            }
            // The channel list is updated only when archive support is switched on or off: None to
            // Shift triggers the call, Shift to Flussonic does not. The test reads the provider's
            // stored type rather than _Current.
            if ((_Provider.m_CatchupType == BaseTypes.ECatchupType.None) != (newType == BaseTypes.ECatchupType.None))
            {
                ChList.ChannelList._m.ApplyUpdateProviderArchiveAPI(_Provider.GetDeviceID(), newType);
            }
            _Provider.m_CatchupType = newType;
            _Current = newType;

            return EApplyDialogResult.ChangedNeedRefreshChannel;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (BaseTypes.ECatchupType type in _Types)
            {
                string s = GetCaption(type);
                // current is set to the position the caption is about to take, so it is correct
                // even when the list already holds entries. Without a match it is left as passed
                // in.
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }
        public static string GetCaption(BaseTypes.ECatchupType type)
        {
            switch (type)
            {
                case BaseTypes.ECatchupType.None: return CPC.Loc.g.GetString("None");
                case BaseTypes.ECatchupType.Shift: return "?utc=xxxx&lutc=yyyy";
                case BaseTypes.ECatchupType.Module_planeta_tc: return "planeta.tc (-${offset}-master.m3u8)";
                case BaseTypes.ECatchupType.shift_with_client_time_clupTv: return "?utc=xxxx (clubtv,siptv)";
                case BaseTypes.ECatchupType.xtream_codes: return "XtreamCodes";
                case BaseTypes.ECatchupType.Flussonic: return "Flussonic";
                case BaseTypes.ECatchupType.Flussonic_TS: return "Flussonic-TS";
            }
            return "";
        }
    }
}

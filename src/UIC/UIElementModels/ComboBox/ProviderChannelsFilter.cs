/*
 * Lets the user restrict a provider's import to all items, TV channels or VOD. The constructor
 * copies the provider's m_Filter into _Current, and the popup lists the captions of _Filters. OnOK
 * turns the chosen caption back into a filter through GetFilterTypeFromUI and writes it to the
 * provider only if it differs from _Current.
 */
using ChList;
using CPC.Loc;
using UIC.DialogPanels;
using System.Collections.Generic;
using System.Text;
using UIC.UIElementModels;
using Providers;

namespace UIC.UIElementModels.ComboBox
{
    class ProviderChannelsFilter : BaseModel
    {
        CustomListProvider _Provider;
        ChList.Import.ImportParams.EFilter _Current;

        /// <summary>
        /// The order of this array is the order of the popup entries and of the caption search.
        /// </summary>
        ChList.Import.ImportParams.EFilter[] _Filters = {
            ChList.Import.ImportParams.EFilter.All,
            ChList.Import.ImportParams.EFilter.TV,
            ChList.Import.ImportParams.EFilter.VOD
        };

        public ProviderChannelsFilter(BaseDlgPanel context, CustomListProvider prov)
            :base(context)
        {
            _Provider = prov;
            _Current = prov.m_Filter;
            
            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        protected override string GetValue()
        {
            return GetCaption(_Current);
        }

        protected override string GetValueName()
        {
            return "Filter";
        }

        protected override string GetCaption()
        {
            return g.GetString("Filter");
        }

        /// <summary>
        /// Text that matches no caption falls back to All.
        /// </summary>
        ChList.Import.ImportParams.EFilter GetFilterTypeFromUI()
        {
            string s = GetValueFromUI();
            foreach (ChList.Import.ImportParams.EFilter f in _Filters)
            {
                if (s == GetCaption(f))
                    return f;
            }
            return ChList.Import.ImportParams.EFilter.All;
        }

        /// <summary>
        /// Picking the filter already in force returns NoChanged without touching the provider.
        /// Otherwise both the provider and _Current take the new value.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            ChList.Import.ImportParams.EFilter f = GetFilterTypeFromUI();
            if (_Current == f)
                return EApplyDialogResult.NoChanged;

            _Provider.m_Filter = f;
            _Current = f;

            return EApplyDialogResult.Changed;
        }

        /// <summary>
        /// current gets the index the matching caption will have once it is added. With no match,
        /// current keeps the value passed in.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ChList.Import.ImportParams.EFilter f in _Filters)
            {
                string s = GetCaption(f);
                if (s == currentValue)
                    current = list.Count;

                list.Add(s);
            }
        }

        /// <summary>
        /// A value outside these cases gets an empty caption, which no popup entry carries.
        /// </summary>
        public static string GetCaption(ChList.Import.ImportParams.EFilter f)
        {
            switch (f)
            {
                case ChList.Import.ImportParams.EFilter.TV:
                    return g.GetString("Channels");
                case ChList.Import.ImportParams.EFilter.VOD:
                    return g.GetString("VOD");
                case ChList.Import.ImportParams.EFilter.All:
                    return g.GetString("VOD_All");
            }
            return "";
        }
    }
}

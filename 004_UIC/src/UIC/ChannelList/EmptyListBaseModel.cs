/*
 * Provides the caption and font size shown for an empty channel list. The caption is localized
 * once, at construction, from a resource key that defaults to VOD_Empty.
 */
namespace UIC.ChannelList
{
    using AppData;
    using BaseTypes;
    using CPC;
    using CPC.ChList;
    using CPC.Customization;
    using CPC.Drawings;
    using CPC.Loc;
    using static UIC.Options;

    using static CPC.Loc.g;

    public class EmptyListBaseModel
    {
        public EmptyListBaseModel(string cap = "VOD_Empty") => _Caption = g.GetString(cap);

        private string _Caption;
        public string Caption => _Caption;
        public double FontSize => Dimentions.ChList_CaptionFont;
    }
}

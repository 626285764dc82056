/*
 * Model for an empty-list message whose caption is looked up by key once at construction, with
 * VOD_Empty as the default key.
 */
namespace UIC.ChannelList
{
    using GUILanguage = CPC.Loc.g;


 
    public class EmptyListBaseModel
    {
        string _Caption;
        public string Caption { get => _Caption; }

        public EmptyListBaseModel(string cap="VOD_Empty")
        {
            _Caption = GUILanguage.GetString(cap);
        }

        public double FontSize => Dimentions.ChList_CaptionFont;
    }
}

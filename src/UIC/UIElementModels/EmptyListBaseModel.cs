/*
 * Placeholder model for an empty list: a caption localized by key, defaulting to "VOD_Empty",
 * shown at the channel-list caption font size.
 */
using System.Text;
using BaseTypes;
using ChList;
using UIC.UIElementModels.LongList;
using CPC;
using UIC.UIChList;

namespace UIC.UIElementModels
{
    public class EmptyListBaseModel
    {
        #region Construction

        string _Caption;
        public string Caption => _Caption;

        /// <summary>
        /// The lookup runs once here, so Caption does not change if the language changes later.
        /// </summary>
        public EmptyListBaseModel(string cap = "VOD_Empty")
        {
            _Caption = CPC.Loc.g.GetString(cap);
        }

        #endregion

        #region Properties

        public double FontSize
        {
            get
            {
                return Dimentions.ChList_CaptionFont;
            }
        }

        #endregion

    }
}

/*
 * Keeps an ordered list of indicator buttons for a channel caption window and paints their icons
 * as a row. The constructor hands this object and the list to the base Init. CreateIndicatorButton
 * and RemoveButton keep the list in order. Each button only asks the caption window to redraw when
 * its image or visibility changes. DrawTo reads the list at paint time and loads each indicator's
 * resource image fresh.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using ProgDvbNet.OSD;
using DaldeRix.Skins;

namespace ElmeVex.OSD2
{
    class ProgDVBIndicatorsManager : UIC.OSD.ChannelInfo.UICIndicatorsManager, UIC.OSD.ChannelInfo.IIndicatorButtonFactory
    {
        OSD2ChannelCaptionWindow _OSD2ChannelCaptionWindow;

        List<IndicatorButton> _IndicatorButtons = new List<IndicatorButton>();

        public ProgDVBIndicatorsManager(bool phoneMode
            , UIC.OSD.ChannelInfo.MediaPropertiesState st
            , OSD2ChannelCaptionWindow oSD2ChannelCaptionWindow)
        {
            _OSD2ChannelCaptionWindow = oSD2ChannelCaptionWindow;
            // Passes this object as the button factory, together with the shared list that DrawTo
            // later reads.
            Init(this, _IndicatorButtons, null, phoneMode, st);
        }



        public void DrawTo(System.Drawing.Graphics g, float right, float top)
        {
            // Icons are square: the large font size minus padding on both sides, converted from
            // dips to pixels.
            int w = CPC.UI.DisplayState.DipToPixels(PriroRel.Dimentions.Font_Large - PriroRel.Dimentions.ImageButtonPadding * 2);
            int h = CPC.UI.DisplayState.DipToPixels(PriroRel.Dimentions.Font_Large - PriroRel.Dimentions.ImageButtonPadding * 2);
            // Walks from the last button to the first, so the last icon sits at the right edge and
            // each earlier one is placed to its left.
            for (int i = _IndicatorButtons.Count - 1; i >= 0; --i)
            {
                string ResourceImageId = _IndicatorButtons[i]._IndicatorBase.GetResourceID();
                // An indicator with no resource ID takes no slot, so no gap is left for it.
                if (!string.IsNullOrEmpty(ResourceImageId))
                {
                    System.Drawing.Image img = HelperFunctions.LoadImageFromResourceID(ResourceImageId);
                    g.DrawImage(img, new System.Drawing.RectangleF(right - w, top, w, h));
                    right -= w + CPC.UI.DisplayState.DipToPixels(PriroRel.Dimentions.ToolBarButtonDiv + PriroRel.Dimentions.ImageButtonPadding);
                }
            }
        }


        #region IIndicatorButtonFactory Members
        public UIC.OSD.ChannelInfo.IIndicatorButton CreateIndicatorButton(int index, object parent, UIC.OSD.ChannelInfo.IndicatorBase ib)
        {
            IndicatorButton retValue = new IndicatorButton(ib, _OSD2ChannelCaptionWindow);
            // An index at or past the end appends. A smaller index inserts the button there and
            // moves later buttons one slot further right.
            if (index >= _IndicatorButtons.Count)
            {
                _IndicatorButtons.Add(retValue);
            }
            else
            {
                _IndicatorButtons.Insert(index, retValue);
            }
            return retValue;
        }

        public void RemoveButton(object parent, UIC.OSD.ChannelInfo.IIndicatorButton b)
        {
            _IndicatorButtons.Remove(b as IndicatorButton);
        }
        #endregion



        class IndicatorButton : UIC.OSD.ChannelInfo.IIndicatorButton
        {
            public UIC.OSD.ChannelInfo.IndicatorBase _IndicatorBase;
            OSD2ChannelCaptionWindow _OSD2ChannelCaptionWindow;

            public IndicatorButton(UIC.OSD.ChannelInfo.IndicatorBase indicatorBase, OSD2ChannelCaptionWindow owner)
            {
                _IndicatorBase = indicatorBase;
                _OSD2ChannelCaptionWindow = owner;
            }

            #region IIndicatorButton Members

            /// <summary>
            /// Both callbacks only repaint the window, because DrawTo reads each indicator's
            /// current state on every paint.
            /// </summary>
            public void UpdateLogoImage()
            {
                _OSD2ChannelCaptionWindow.DoRedraw();
            }

            public void UpdateLogoVisible()
            {
                _OSD2ChannelCaptionWindow.DoRedraw();
            }
            #endregion
        }
    }
}

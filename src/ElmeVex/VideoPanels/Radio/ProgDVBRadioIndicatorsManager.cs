/*
 * Supplies the indicator framework with buttons drawn on a radio channel info panel. The base
 * class is initialised with this object as the button factory and with the shared button list.
 * Each new button places itself as a square SkinButton at the right end of the panel's indicator
 * row and passes its clicks on to its indicator. Removal takes the button out of the list and off
 * the panel, then disposes it. Reported widths are constant and resize calls do nothing, so the
 * row layout is fixed when each button is made.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo;
using UIC.OSD.ChannelInfo.Indicators;
using DaldeRix.Skins;
using ElmeVex.OSD2;

namespace ElmeVex.VideoPanels.Radio
{
    class ProgDVBRadioIndicatorsManager : UICIndicatorsManager, IIndicatorButtonFactory
    {
        private RadioChannelInfoPanel _RadioChannelInfoPanel;
        private List<IndicatorButton> _IndicatorButtons = new List<IndicatorButton>();
        public ProgDVBRadioIndicatorsManager(bool phoneMode, UICChannelInfoModel model, RadioChannelInfoPanel сhannelInfoPanel)
        {
            _RadioChannelInfoPanel = сhannelInfoPanel;
            Init(this, _IndicatorButtons, null, model, true, true, 0d, EButtons.Top | EButtons.Bottom);
        }
        public IIndicatorButton CreateIndicatorButton(object parent, IndicatorBase ib)
        {
            var r = new IndicatorButton(ib, _RadioChannelInfoPanel);
            // The list was passed to Init, so adding the button here makes it visible to the base
            // manager.
            _IndicatorButtons.Add(r);
            return r;
        }
        public void RemoveButton(object parent, IIndicatorButton b)
        {
            var ib = b as IndicatorButton;
            // Removing from the list does no harm when the cast gave null; only real
            // IndicatorButtons are taken off the panel.
            _IndicatorButtons.Remove(ib);
            if (ib != null)
            {
                ib.RemoveFromPanel();
            }
        }
        public AppWindow GetOwnerUicWindow()
        {
            // Returns whichever application window is current, not one tied to the radio panel.
            return AppWindowsManager.CurrentWindow;
        }
        public IButtonsDiv CreateButtonsDiv(object parent)
        {
            return new IButtonsDiv2();
        }
        private class IndicatorButton : IIndicatorButton
        {
            public IndicatorBase _IndicatorBase;
            private RadioChannelInfoPanel _RadioChannelInfoPanel;
            private SkinButton _Button;
            public IndicatorButton(IndicatorBase indicatorBase, RadioChannelInfoPanel owner)
            {
                _IndicatorBase = indicatorBase;
                _RadioChannelInfoPanel = owner;
                // Buttons are squares sized to the row's client height and placed 4 px after the
                // right edge of the last control. With a height of 32, the first button sits at
                // x=4 and the second at x=40. Positions are set only here, so removing a button
                // leaves the rest where they are.
                int owH = owner.IndicatorsButtonsPanel.ClientSize.Height;
                int pad = 4;
                _Button = new SkinButton();
                _Button.BackgroundImageLayout = ImageLayout.Stretch;
                _Button.FlatAppearance.BorderSize = 0;
                _Button.FlatStyle = FlatStyle.Flat;
                _Button.UseVisualStyleBackColor = true;
                _Button.Click += (s, e) => _IndicatorBase.OnClick();
                int x = pad;
                int ct = owner.IndicatorsButtonsPanel.Controls.Count;
                if (ct > 0)
                {
                    x = owner.IndicatorsButtonsPanel.Controls[ct - 1].Right + pad;
                }
                _Button.Bounds = new Rectangle(x, 0, owH, owH);
                // TabIndex follows creation order, counting the controls already in the row.
                _Button.TabIndex = ct;
                owner.IndicatorsButtonsPanel.Controls.Add(_Button);
            }
            public void RemoveFromPanel()
            {
                _RadioChannelInfoPanel.IndicatorsButtonsPanel.Controls.Remove(_Button);
                _Button.Dispose();
            }
            public double GetWidth()
            {
                return 1;
            }
            public void UpdateLogoImageAndVisible()
            {
                // Visibility is set from IsVisible2 inside the condition itself. The image is
                // refreshed only for visible buttons, and an empty resource id clears it.
                if ((_Button.Visible = _IndicatorBase.IsVisible2) == true)
                {
                    Image img = null;
                    var rid = _IndicatorBase.GetResourceID();
                    if (!string.IsNullOrEmpty(rid))
                    {
                        img = HelperFunctions.LoadImageFromResourceID(rid);
                    }
                    _Button.BackgroundImage = img;
                }
            }
            public void OnResize(bool smallButtonMode, bool needDiv)
            {
            }
        }
        private class IButtonsDiv2 : IButtonsDiv
        {
            /// <summary>
            /// Like the buttons, the divider reports a constant width and ignores visibility and
            /// resize calls.
            /// </summary>
            public override double GetWidth()
            {
                return 1;
            }
            public override void SetVisible(bool v)
            {
            }
            public override void OnResize(bool smallButtonMode, bool needDiv)
            {
            }
        }
    }
}

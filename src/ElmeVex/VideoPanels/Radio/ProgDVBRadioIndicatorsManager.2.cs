/*
 * Builds and removes skin buttons for the channel indicators of a radio channel info panel. The
 * manager hands itself to Init as the button factory, together with the list that
 * CreateIndicatorButton fills and RemoveButton empties. Each button is a flat square the height of
 * the indicators panel, placed to the right of the panel's last control, and it forwards its
 * clicks to its indicator. The button divider reports a width of 1 and does nothing when asked to
 * show, hide or resize.
 */
using DaldeRix.ControlSet;
using DaldeRix.Skins;
using IPTV.CrossUI.Tools;
using ElmeVex.OSD2;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.OSD.ChannelInfo;
using UIC.OSD.ChannelInfo.Indicators;

namespace ElmeVex.VideoPanels.Radio
{
    class ProgDVBRadioIndicatorsManager : UICIndicatorsManager, IIndicatorButtonFactory
    {
        RadioChannelInfoPanel _RadioChannelInfoPanel;
        List<IndicatorButton> _IndicatorButtons = new List<IndicatorButton>();

        public ProgDVBRadioIndicatorsManager(bool phoneMode, UICChannelInfoModel model, RadioChannelInfoPanel сhannelInfoPanel)
        {
            _RadioChannelInfoPanel = сhannelInfoPanel;
            // The list passed here is the same one that CreateIndicatorButton and RemoveButton
            // change, so Init and the factory share one list of buttons.
            Init(this, _IndicatorButtons, null, model, true, true, 0, EButtons.All);
        }

        public IIndicatorButton CreateIndicatorButton(object parent, IndicatorBase ib)
        {
            IndicatorButton button = new IndicatorButton(ib, _RadioChannelInfoPanel);
            _IndicatorButtons.Add(button);
            return button;
        }

        public void RemoveButton(object parent, IIndicatorButton b)
        {
            // The as-cast gives null for any other IIndicatorButton type; the Remove call then
            // changes nothing and no control is detached.
            var ib = b as IndicatorButton;
            _IndicatorButtons.Remove(ib);
            if (ib != null)
            {
                ib.RemoveFromPanel();
            }
        }

        public AppWindow GetOwnerUicWindow()
        {
            return AppWindowsManager.CurrentWindow;
        }

        public IButtonsDiv CreateButtonsDiv(object parent)
        {
            return new IButtonsDiv2();
        }

        #region nested spec classes
        class IndicatorButton : IIndicatorButton
        {
            public IndicatorBase _IndicatorBase;
            RadioChannelInfoPanel _RadioChannelInfoPanel;
            SkinButton _Button;
            public IndicatorButton(IndicatorBase indicatorBase, RadioChannelInfoPanel owner)
            {
                _IndicatorBase = indicatorBase;
                _RadioChannelInfoPanel = owner;

                // The panel's client height is used as both width and height, so each button is
                // square.
                int s = owner.IndicatorsButtonsPanel.ClientSize.Height;
                int pad = 4;


                _Button = new SkinButton();
                _Button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                _Button.FlatAppearance.BorderSize = 0;
                _Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                _Button.UseVisualStyleBackColor = true;
                _Button.Click += (sender, e) => _IndicatorBase.OnClick();

                int x = pad;
                int cnt = owner.IndicatorsButtonsPanel.Controls.Count;
                // With pad 4 the first button starts at x = 4; if the last control's Right is 28,
                // the next one starts at 32.
                if (cnt > 0)
                {
                    x = owner.IndicatorsButtonsPanel.Controls[cnt - 1].Right + pad;
                }
                _Button.Bounds = new System.Drawing.Rectangle(x, 0, s, s);
                // The tab index equals the number of controls already in the panel, so buttons tab
                // in the order they were added.
                _Button.TabIndex = cnt;
                owner.IndicatorsButtonsPanel.Controls.Add(_Button);

            }
            public void RemoveFromPanel()
            {
                _RadioChannelInfoPanel.IndicatorsButtonsPanel.Controls.Remove(_Button);
                // The button is disposed after it leaves the panel, so this IndicatorButton must
                // not be used again.
                _Button.Dispose();
            }
            public double GetWidth()
            {
                // A fixed width of 1 is reported, whatever the button's size in pixels.
                return 1;
            }

            public void UpdateLogoImageAndVisible()
            {
                // The assignment sets Visible to IsVisible2 and then tests that value; a hidden
                // button keeps its old background image.
                if (_Button.Visible = _IndicatorBase.IsVisible2)
                {
                    System.Drawing.Image image = null;
                    string resourceID = _IndicatorBase.GetResourceID();
                    // A null or empty resource ID leaves image null, which clears the button's
                    // background.
                    if (!string.IsNullOrEmpty(resourceID))
                    {
                        image = HelperFunctions.LoadImageFromResourceID(resourceID);
                    }
                    _Button.BackgroundImage = image;
                }
            }

            /// <summary>
            /// Resizing is ignored, so buttons keep the bounds set when they were created.
            /// </summary>
            public void OnResize(bool smallButtonMode, bool needDiv)
            {

            }
        }
        class IButtonsDiv2 : IButtonsDiv
        {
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
        #endregion

    }
}

/*
 * Shows a combo box for the cast target device. It fills its list and current index from the
 * platform Chromecast helper and builds a caption for the current device. Opening the popup hands
 * control to the platform cast dialog instead of showing a list.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CPC.Engines;
using static CPC.PlatformDepended;
using static CPC.Loc;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    class ChromecastDevice : BaseModel
    {
        List<ChromecastDeviceInfo> _List = new List<ChromecastDeviceInfo>();
        int _CurrentIndex;

        public ChromecastDevice(BaseDlgPanel context)
            : base(context)
        {
            // GetDevicesList fills _List and returns the current index. A negative index means no
            // device is selected, and GetValue then shows an empty string.
            _CurrentIndex = CPC.PlatformDepended.Chromecast.GetDevicesList(_List);

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        private string GetRCaption(ChromecastDeviceInfo r)
        {
            // The caption is the name alone when there is no description, otherwise "Name -
            // Description".
            return string.IsNullOrEmpty(r.Description) ?
                r.Name :
                r.Name + " - " + r.Description;
        }

        public override void OnChanged(string v)
        {
        }

        protected override string GetValue()
        {
            if (_CurrentIndex < 0) return "";
            else return GetRCaption(_List[_CurrentIndex]);
        }

        protected override string GetValueName()
        {
            return "Options_Chromecast";
        }

        protected override string GetCaption()
        {
            return g.GetString(@"Device for cast");
        }

        public override void OnShowPopupDialog()
        {
            CPC.PlatformDepended.Chromecast.CastClick(true);
        }

        /// <summary>
        /// Reloads the device list and current index, then pushes the refreshed caption into the
        /// view.
        /// </summary>
        void AfterDialog(object sender, EventArgs ar)
        {
            _CurrentIndex = CPC.PlatformDepended.Chromecast.GetDevicesList(_List);
            SetValue(GetValue());
        }
    }
}

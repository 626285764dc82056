/*
 * Combo box model showing the cast device. GetDevicesList fills _List and returns the selected
 * index, and GetValue turns that index into a caption, or an empty string when it is negative.
 * Opening the popup calls the platform cast dialog instead of showing a local list, and
 * AfterDialog reads the list again and refreshes the shown value.
 */
using CPC.Loc;
using System.Collections.Generic;

namespace UIC.UIElementModels.ComboBox
{
    class ChromecastDevice : BaseModel
    {
        private int _CurrentIndex;
        private List<CPC.Engines.ChromecastDeviceInfo> _List = new List<CPC.Engines.ChromecastDeviceInfo>();

        #region Constructor
        public ChromecastDevice(UIC.DialogPanels.BaseDlgPanel context)
            : base(context)
        {
            // The returned index points into _List; a negative value means no device is current.
            _CurrentIndex = CPC.PlatformDepended.Chromecast.GetDevicesList(_List);

            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }
        #endregion

        private string GetRCaption(CPC.Engines.ChromecastDeviceInfo r)
        {
            // For example, name "Living room" with description "TV" gives "Living room - TV"; an
            // empty or null description shows the name alone.
            if (!string.IsNullOrEmpty(r.Description))
            {
                return r.Name + " - " + r.Description;
            }
            return r.Name;
        }

        public override void OnChanged(string v)
        {
        }

        protected override string GetValue()
        {
            if (_CurrentIndex < 0)
            {
                return "";
            }
            return GetRCaption(_List[_CurrentIndex]);
        }

        protected override string GetValueName()
        {
            return "Options_Chromecast";
        }

        protected override string GetCaption()
        {
            return g.GetString("Device for cast");
        }

        public override void OnShowPopupDialog()
        {
            CPC.PlatformDepended.Chromecast.CastClick(true);
        }

        private void AfterDialog(object sender, System.EventArgs ar)
        {
            _CurrentIndex = CPC.PlatformDepended.Chromecast.GetDevicesList(_List);
            SetValue(GetValue());
        }
    }
}

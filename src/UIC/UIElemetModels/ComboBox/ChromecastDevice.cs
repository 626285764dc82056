/*
 * Shows the chosen cast device as text: "Name - Description", or just the name when the
 * description is empty. The device list and the selected index both come from the platform
 * Chromecast helper. Opening the popup hands over to the platform cast picker instead of showing a
 * list.
 */
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.PopupDialogs;
using UIC.UIElements.LeftMenuWidgets;

namespace UIC.UIElemetModels.ComboBox
{
	internal class ChromecastDevice : BaseModel
	{
		private List<CPC.Engines.ChromecastDeviceInfo> _List = new List<CPC.Engines.ChromecastDeviceInfo>();
		private int _CurrentIndex;
		
		public ChromecastDevice(LeftMenuPageModelContext context)
		: base(context)
		{
			// The returned value is used as an index into _List; a negative index is shown as an
			// empty value in GetValue.
			_CurrentIndex = CPC.PlatformDepended.Chromecast.GetDevicesList(_List);
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}

		private String GetRCaption(CPC.Engines.ChromecastDeviceInfo r)
		{
			if (!String.IsNullOrEmpty(r.Description))
				return r.Name + " - " + r.Description;
			else
				return r.Name;
		}

		public override void OnChanged(string v)
		{
		}

		protected override string GetValue()
		{
			if (_CurrentIndex < 0)
				return "";
			else
				return GetRCaption(_List[_CurrentIndex]);
		}
		protected override string GetValueName()
		{
			return "Options_Chromecast";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Device for cast");
		}

		public override void OnShowPopupDialog()
		{
			// Passes true to the platform cast action instead of opening a list popup.
			CPC.PlatformDepended.Chromecast.CastClick(true);
		}


		private void AfterDialog(object sender, EventArgs ar)
		{
			_CurrentIndex = CPC.PlatformDepended.Chromecast.GetDevicesList(_List);
			SetValue(GetValue());
		}
	}
}

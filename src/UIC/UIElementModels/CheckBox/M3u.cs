/*
 * Holds two checkbox models for M3U settings. M3uEnableProxy mirrors the provider's m_bProxyEnable
 * and shows or hides a host and port text box pair as the box toggles. UseHLS2 only displays a
 * boolean passed to its constructor. Host and port visibility follows the checkbox only after
 * SetHostPort has been called; before that, toggling touches no other controls.
 */
using System.Text;

using static CPC.Loc;

namespace UIC.UIElementModels.CheckBox
{
	class M3uEnableProxy : BaseModel
	{
		private TextBoxModel _Host;
		private TextBoxModel _Port;
		private UIElementModelsViewCreator _Creator;

		private Providers.CustomListProvider _Prov;
		public M3uEnableProxy(UIC.DialogPanels.BaseDlgPanel context, Providers.CustomListProvider prov)
			: base(context, null)
		{
			_Creator = context.Creator;
			_Prov = prov;
			UpdateValue();
		}

		protected override bool GetValue()
		{
			return (_Prov != null) ? _Prov.m_bProxyEnable : false;
		}
		protected override string GetValueName()
		{
			return "Options_ProxyEnabled";
		}
		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("Enable UDP to HTTP Proxy");
		}

		public void SetHostPort(TextBoxModel host, TextBoxModel port)
		{
			_Host = host;
			_Port = port;

			// Both fields are hidden when the box starts unchecked. _Port is not null-checked, so
			// host and port are expected to be supplied together.
			if (GetValueFromUI() == false && _Host != null)
			{
				_Host.SetVisible(false);
				_Port.SetVisible(false);
			}
		}

		public override void OnChanged2(bool v)
		{
			base.OnChanged2(v);

			if (_Host != null)
			{
				_Host.SetVisible(v);
				_Port.SetVisible(v);
				// After the visibility change, the left menu page is updated through the creator
				// captured in the constructor.
				_Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			}
		}
	}

	class UseHLS2 : BaseModel
	{
		bool _HLS;

		public UseHLS2(UIC.DialogPanels.BaseDlgPanel context, bool v)
			: base(context, null)
		{
			_HLS = v;
			UpdateValue();
		}

		protected override bool GetValue()
		{
			return _HLS;
		}
		protected override string GetValueName()
		{
			return "Options_UseHLS";
		}
		protected override string GetCaption()
		{
			return "HLS";
		}
	}
}

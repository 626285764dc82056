/*
 * Builds the 3D video options page from three ProgDVB factory elements (method, parallax, eye
 * swap) and a status line with a request hint. The three elements are enabled only when the
 * current video renderer reports support for a separate image per eye. That check runs at
 * construction and again each time the page is shown. Simple mode hides nothing here and only asks
 * the page owner to relayout.
 */
using CPC.Engines.Settings;
using UIC.DialogPanels.OptionsDlgPanels.Helpers;
using UIC.UIElementModels;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	public class Video3DOptions : BaseDlgPanel
	{
		UIElementBaseModel? _D3Method = null;
		UIElementBaseModel? _D3Parallax = null;
		UIElementBaseModel? _D3Swap = null;
		bool _bSimpleMode = false;

		public Video3DOptions(ContextParams cp)
			: base(cp)
		{
			_D3Method            = UIElementModelsViewCreator.Factory.CreateProgDVBElement( this, EProgDVBElements.D3Method);
			_D3Parallax          = UIElementModelsViewCreator.Factory.CreateProgDVBElement( this, EProgDVBElements.D3Parallax);
			_D3Swap              = UIElementModelsViewCreator.Factory.CreateProgDVBElement( this, EProgDVBElements.D3Swap);
			new StatusLineModel(this, Creator.RootGroup).SetNormalText(CPC.Loc.g.GetString("3D function request"));
			// Called here so the controls start with the correct enabled state before the page is
			// first shown.
			SwitchToThisPage();
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("3D");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			if (_bSimpleMode == simple) return;
			_bSimpleMode = simple;
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}

		public override void UpdateSettingsOnUI(AllSettings s)
		{}

		public override void SwitchToThisPage()
		{
			if (_D3Method != null)
			{
				bool v = false;
				// If no renderer-ID source is registered, v stays false and all three controls are
				// disabled.
				if (VideoRendererIDSource.g_IGetVideoRendererID != null)
				{
					var videoRendererID = VideoRendererIDSource.g_IGetVideoRendererID.IGetVideoRendererID_Get();
					// Masks the renderer's capability flags with ImageForEachEye; the controls are
					// enabled only if that bit is set.
					v = ( CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.
						EnAPI_Video_GetRenderSupportedCaps(videoRendererID) & BaseEngine.EVideoRenderCaps.ImageForEachEye) ==
							BaseEngine.EVideoRenderCaps.ImageForEachEye;
				}
				_D3Method.SetEnabled(v);
				_D3Parallax.SetEnabled(v);
				_D3Swap.SetEnabled(v);
			}
		}
	}
}

/*
 * Wraps the zoom form for the OSD window base with a literal name, a new OSDZoomForm stored in
 * m_Form, and a filter on the picture-in-picture keys.
 */
using DaldeRix.Skins;
using ElmeVex.bc;
using EngineApiWrapper;
using ProgDvbNet.Win;

namespace ElmeVex
{
	class OSDWindowHelper_OSDZoomForm: OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDZoomForm";
		}

		public override bool CreateForm()
		{
			m_Form = new OSDZoomForm();
			return true;
		}

		public override bool IsNeedThisKey(DaldeRix.Skins.HotKeysBase.EKeys key)
		{
			// Returns true only for the PIP position, size and toggle keys.
			return (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_POSITION_PLUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_POSITION_MINUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_SIZE_MINUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_SIZE_PLUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_TOGGLE);
		}
	}
}

/*
 * Connects the EPG grid form to the OSDWindowHelper base. It supplies a localized display name,
 * builds the form into the inherited m_Form field and claims the five picture-in-picture keys.
 */
using System.Text;
using DaldeRix.Skins;
using ElmeVex.bc;
using EngineApiWrapper;

namespace ElmeVex
{
	public class OSDWindowHelper_OSDEpgGridForm : OSDWindowHelper
	{
		public override string GetName()
		{
			// The name is looked up in the localized string table by the "EPGForm" key, not
			// returned as a literal.
			return Strings.GetString("EPGForm");
		}

		public override bool CreateForm()
		{
			m_Form = new OSDEpgGridForm();
			return true;
		}

		public override bool IsNeedThisKey(DaldeRix.Skins.HotKeysBase.EKeys key)
		{
			return (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_POSITION_PLUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_POSITION_MINUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_SIZE_MINUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_SIZE_PLUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_TOGGLE);
		}
	}
}

/*
 * Registers the record statistics form with the OSDWindowHelper base: a fixed name, a new form
 * stored in m_Form, and the same five picture-in-picture keys.
 */
using DaldeRix.Skins;
using ElmeVex.bc;
using EngineApiWrapper;

namespace ElmeVex
{
	class OSDWindowHelper_OSDRecordStatisticForm : OSDWindowHelper
	{
		public override string GetName()
		{
			return "RecordStatisticForm";
		}

		public override bool CreateForm()
		{
			// Each call replaces m_Form with a new instance, and true is returned once
			// construction completes.
			m_Form = new OSDRecordStatisticForm();
			return true;
		}
		
		public override bool IsNeedThisKey(DaldeRix.Skins.HotKeysBase.EKeys key)
		{
			// Any key other than these five yields false.
			return (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_POSITION_PLUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_POSITION_MINUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_SIZE_MINUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_SIZE_PLUS) ||
				 (key == DaldeRix.Skins.HotKeysBase.EKeys.PIP_TOGGLE);
		}
	}
}

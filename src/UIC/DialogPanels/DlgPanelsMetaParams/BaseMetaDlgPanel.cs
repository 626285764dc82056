/*
 * Default dialog metadata: reports that no wide dialog is needed, and subclasses may override
 * this.
 */
namespace UIC.DialogPanels.DlgPanelsMetaParams
{
	public class BaseMetaDlgPanel
	{
		public virtual bool IsNeedWideDialog()
		{
			return false;
		}
	}
}

/*
 * Menu entry; CreateForm places a new subtitle form in m_Form, returning true.
 */
namespace OsdMenus
{
	class SubtitleMenuItem : MenuCore.MenuItemBase
	{
		public override string GetName() { return (string)Labels.qb(); }
		public override bool CreateForm() 
		{ 
			m_Form = new ElmeVex.OSDSubtitleForm();
			return true; 
		}
	}
}

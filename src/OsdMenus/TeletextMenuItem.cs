/*
 * Menu entry; CreateForm places a new teletext form in m_Form, returning true.
 */
namespace OsdMenus
{
	class TeletextMenuItem : MenuCore.MenuItemBase
	{
		public override string GetName() { return (string)Labels.ta(); }
		public override bool CreateForm() 
		{ 
			m_Form = new ElmeVex.OSDTeletextForm();
			return true; 
		}
	}
}

using System.Windows.Forms;

namespace IxroTor.Tools
{
	/// <summary>
	/// MessageBox drawn as one of the program's dialogs (scaled and themed).
	/// </summary>
	public static class MyMessageBox
	{
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
		{
			using (MyMessageBoxForm f = new MyMessageBoxForm(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1,
				0, null, null, null, null, false, owner))
			{
				return f.ShowDialog(owner);
			}
		}
	}
}

using System.Windows.Forms;

namespace IxroTor
{
	/// <summary>
	/// The running desktop program as dialogs see it.
	/// </summary>
	public static class PritaRioLifeCycle
	{
		public interface IOwner
		{
			/// <summary>
			/// Window that owns new dialogs, null when there is none.
			/// </summary>
			Form GetDialogParent();
		}

		/// <summary>
		/// Owner of dialogs: the active window of the program, else its first window.
		/// </summary>
		class AppOwner : IOwner
		{
			public Form GetDialogParent()
			{
				if (Form.ActiveForm != null)
					return Form.ActiveForm;
				return Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
			}
		}

		public static IOwner Owner = new AppOwner();
	}
}

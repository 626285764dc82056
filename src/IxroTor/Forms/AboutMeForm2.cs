/*
 * Builds a fixed-size about dialog in code, with the program's name and version in a centred label
 * and an OK button as the accept button, then hands the form to the base class for scaling and
 * theme.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxroTor.Forms
{
	/// <summary>
	/// About box: the program's name and version.
	/// </summary>
	public class AboutMeForm2 : NotMainBaseForm
	{
		public AboutMeForm2()
		{
			string name = CPC.Customization.GlobalCPC.ApplicationName;
			Text = name;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(320, 120);

			Label l = new Label();
			l.AutoSize = false;
			l.TextAlign = ContentAlignment.MiddleCenter;
			l.SetBounds(10, 10, 300, 60);
			l.Text = name + "\n" + UIC.Helpers.AppVersion.Get();
			Controls.Add(l);

			Button ok = new Button();
			ok.Text = CPC.Loc.g.GetString("Button_OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(120, 80, 80, 28);
			Controls.Add(ok);
			AcceptButton = ok;

			// Comes after all controls are added: the scaler measures the client size now and the
			// dark theme colours only the controls that exist.
			AfterInitializeComponent();
		}

		public static void ShowAboutDialog()
		{
			// The using block disposes the form once the modal dialog closes; the owner may be
			// null when no window is open.
			using (AboutMeForm2 f = new AboutMeForm2())
				f.ShowDialog(PritaRioLifeCycle.Owner.GetDialogParent());
		}
	}
}

using System.Drawing;
using System.Windows.Forms;

namespace IxroTor
{
	/// <summary>
	/// Base of the program's dialogs (every window but the main one): after InitializeComponent
	/// the dialog is scaled with the interface and coloured with the current theme.
	/// </summary>
	public class NotMainBaseForm : Form
	{
		/// <summary>
		/// Whether dialogs are drawn dark; set from the dark mode option.
		/// </summary>
		public static bool IsDarkThemeActive = false;

		static readonly Color DarkBack = Color.FromArgb(32, 32, 32);
		static readonly Color DarkFore = Color.FromArgb(230, 230, 230);

		/// <summary>
		/// Called by each dialog's constructor after InitializeComponent.
		/// </summary>
		protected void AfterInitializeComponent()
		{
			Tools.DialogScaler.Register(this);
			if (UseDialogPositionStore)
				ElmeVex.bc.DialogPositionStore.Registration(this);
			if (IsDarkThemeActive)
				ApplyDark(this);
			OnThemeApplied();
		}

		/// <summary>
		/// Gives controls added after start-up the current theme.
		/// </summary>
		protected void ApplyThemeToControl(Control c)
		{
			if (IsDarkThemeActive)
				ApplyDark(c);
		}

		protected void ApplyThemeNow()
		{
			ApplyThemeToControl(this);
			OnThemeApplied();
		}

		/// <summary>
		/// Scale the dialog scaler has applied to this form; controls made later at design size need it too.
		/// </summary>
		protected double UiScaleApplied
		{
			get { return Tools.DialogScaler.GetAppliedScale(this); }
		}

		/// <summary>
		/// Whether the dialog's position and size are stored and restored.
		/// </summary>
		protected virtual bool UseDialogPositionStore
		{
			get { return true; }
		}

		/// <summary>
		/// Runs after the theme colours were set, for controls that need more.
		/// </summary>
		protected virtual void OnThemeApplied()
		{
		}

		static void ApplyDark(Control c)
		{
			if (!(c is Button))
			{
				c.BackColor = DarkBack;
				c.ForeColor = DarkFore;
			}
			foreach (Control ch in c.Controls)
				ApplyDark(ch);
		}
	}
}

/*
 * Builds a Windows Forms row for a satellite position item: a checkbox carrying the caption and a
 * 0..99 number box that is visible only while the box is checked. Alias values pass through the
 * ISatPositionItemView methods, with a negative alias meaning unchecked and -1 returned when
 * unchecked. The layout panel's Tag points back to this view.
 */
using System.Windows.Forms;
using UIC.UIElementModels;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
	class SatPositionItemWFView : ISatPositionItemView, IWfUiElementSize
	{
		private Panel _MainLayout = new Panel();
		private CheckBox _CheckBox = new CheckBox();
		private NumericUpDown _NumericUpDown = new NumericUpDown();
		SatPositionItemModel _SatPositionItemModel;

		public SatPositionItemWFView(Control parentFrame, SatPositionItemModel m)
		{
			_SatPositionItemModel = m;
			// Width of the number box; the checkbox takes the rest of the row's width.
			int w = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.TextBox2NumberWidth);
			// The checkbox width on the next line is taken from the panel's client width, so this
			// call comes first.
			HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
			_CheckBox.Width = _MainLayout.ClientSize.Width - w;
			_MainLayout.Controls.Add(_CheckBox);
			_CheckBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			_CheckBox.CheckedChanged += _CheckBox_CheckedChanged;

			// The number box sits right after the checkbox and is anchored right, so on resize the
			// checkbox stretches while the number box stays at the right edge.
			_NumericUpDown.Left = _CheckBox.Width;
			_NumericUpDown.Width = w;
			_NumericUpDown.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			_NumericUpDown.Minimum = 0;
			_NumericUpDown.Maximum = 99;
			_NumericUpDown.Visible = false;
			_MainLayout.Controls.Add(_NumericUpDown);
			_MainLayout.Tag = this;
			IWfUiElementSize_UpdateSize(-1);
		}
		
		void _CheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			_NumericUpDown.Visible = _CheckBox.Checked;
		}

		#region ISatPositionItemView Members

		public void ISatPositionItemView_SetText(int alias, string caption)
		{
			_CheckBox.Text = caption;
			// The number box minimum is 0, so a negative alias is shown as 0; for example, alias
			// -1 gives value 0 and an unchecked box.
			_NumericUpDown.Value = System.Math.Max(0, alias);
			// Setting Checked raises CheckedChanged, which shows or hides the number box to match.
			_CheckBox.Checked = alias >= 0;
		}
		public int ISatPositionItemView_GetAliasValue()
		{
			return _CheckBox.Checked ? (int)_NumericUpDown.Value : -1;
		}

		public void ISatPositionItemView_SetAliasValue(int v)
		{
			// WinForms throws if v is outside 0..99.
			_NumericUpDown.Value = v;
		}

		#endregion

		#region IWfUiElementSize_UpdateSize Members

		/// <summary>
		/// A negative top keeps the current position and only sets the height.
		/// </summary>
		public int IWfUiElementSize_UpdateSize(int top)
		{
			// The row is as tall as its taller control.
			int h = System.Math.Max(_NumericUpDown.Height, _CheckBox.Height);
			_MainLayout.Height = h;
			if (top >= 0)
				_MainLayout.Top = top;
			return h;
		}

		#endregion

	}
}

/*
 * Builds a Windows Forms slider row: a caption at the left, a track bar after it and an image at
 * the right edge, all in one panel whose Tag points back to this view. User moves are forwarded to
 * the model through OnChange. ITrackBarView_SetValue updates the bar from outside.
 * IWfUiElementSize_UpdateSize sizes the row from the caption height.
 */
using UIC.UIElementModels;
using System.Windows.Forms;
using ElmeVex.OSD2;

namespace ElmeVex.CD.UICWrapper.UIElements
{
	class TrackBarWFView : UIC.UIElementModels.TrackBar.ITrackBarView, IWfUiElementSize
	{
		private Panel _MainLayout = new Panel();
		private System.Windows.Forms.TrackBar _TrackBar = new System.Windows.Forms.TrackBar();
		private Label _Caption = new Label();
		private PictureBox _PictureBox = new PictureBox();
		UIC.UIElementModels.TrackBar.TrackBarBaseModel _Model;

		public TrackBarWFView(Control parentFrame, UIC.UIElementModels.TrackBar.TrackBarBaseModel model, string caption, int min, int max, int current)
		{
			_Model = model;
			HelperFunctions.SetTopOfControl(parentFrame, _MainLayout);
			_MainLayout.Tag = this;

			_Caption.Text = caption;
			_Caption.AutoSize = true;
			_Caption.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
			_MainLayout.Controls.Add(_Caption);
			int captionWidth = _Caption.Width;

			_TrackBar.Left = CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.TextBoxWidth);
			// The bar fills the parent width left after its left offset, the caption width and the
			// label margin; captionWidth is read after AutoSize has sized the label.
			_TrackBar.Width = parentFrame.Width - _TrackBar.Left - captionWidth - CPC.UI.DisplayState.DipToPixels(UIC.Dimentions.LabelLeft);
			_TrackBar.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			_TrackBar.Minimum = min;
			_TrackBar.Maximum = max;
			// current must lie within min..max, or the TrackBar setter throws.
			_TrackBar.Value = current;
			_TrackBar.TickFrequency = 20;
			_TrackBar.AutoSize = false;
			_TrackBar.LargeChange = 10;
			_MainLayout.Controls.Add(_TrackBar);

			// The image is placed flush right and made square, using the caption width as its
			// side.
			_PictureBox.Left = parentFrame.Width - captionWidth;
			_PictureBox.Width = captionWidth;
			_PictureBox.Height = captionWidth;
			_PictureBox.Image = ElmeVex.Properties.Resources.toolbar_menu;
			_PictureBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
			_MainLayout.Controls.Add(_PictureBox);

			IWfUiElementSize_UpdateSize(-1);
			// The handler is attached only after Value is set, so the initial value is not
			// reported to the model.
			_TrackBar.ValueChanged += new System.EventHandler(_TrackBar_ValueChanged);

		}
		void UpdateHeight()
		{
			// For example, a caption 16 px high gives a bar 24 px high and a panel 26 px high.
			int h = _Caption.Height * 3 / 2;
			_TrackBar.Height = h;
			_MainLayout.Height = h+2;
		}

		void _TrackBar_ValueChanged(object sender, System.EventArgs e)
		{
			_Model.OnChange(_TrackBar.Value);
		}

		#region ITrackBarView Members

		public void ITrackBarView_SetValue(int v)
		{
			// A changed value raises ValueChanged, so this also calls the model's OnChange.
			_TrackBar.Value = v;
		}

		#endregion

		#region IWfUiElementSize_UpdateSize Members

		public int IWfUiElementSize_UpdateSize(int top)
		{
			UpdateHeight();
			if (top >= 0)
				_MainLayout.Top = top;
			return _MainLayout.Height;
		}

		#endregion
	}
}

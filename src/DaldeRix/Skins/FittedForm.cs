using System.Drawing;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>A skinned main window whose size can be locked or left to follow the video.</summary>
	public class FittedForm : SkinForm
	{
		Size _minSize, _maxSize;

		public FittedFormMode FittedMode { get; private set; }

		public void SetFittedFormMode(FittedFormMode mode, FormBorderStyle borderStyle)
		{
			if (FittedMode == FittedFormMode.LockSize && mode != FittedFormMode.LockSize) {
				MinimumSize = _minSize;
				MaximumSize = _maxSize;
			}
			FormBorderStyle = borderStyle;
			if (mode == FittedFormMode.LockSize && FittedMode != FittedFormMode.LockSize) {
				_minSize = MinimumSize;
				_maxSize = MaximumSize;
				MinimumSize = Size;
				MaximumSize = Size;
			}
			FittedMode = mode;
		}
	}
}

using System.Windows.Forms;
using UIC.PlatformDepended;

namespace ElmeVex.CD.UICWrapper
{
	/// <summary>
	/// The desktop clipboard for the UIC layer (the clipboard line offered as a logo or URL).
	/// </summary>
	class WinFormsClipboard : IClipboard
	{
		public override string GetText()
		{
			return Clipboard.ContainsText() ? Clipboard.GetText() : "";
		}
	}
}

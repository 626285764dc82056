/*
 * Ties the channel-list on-screen form to the OSDWindowHelper base by giving it a fixed name,
 * building it on request and claiming arrow, OK and digit keys.
 */
using CPC.Actions;
using System.Windows.Forms;

namespace ElmeVex
{
	/// <summary>
	/// OSDWindowHelper for
	/// class OSDNewChannelListForm
	/// </summary>
	class OSDWindowHelper_OSDNewChannelListForm : OSDWindowHelper
	{
		public override string GetName()
		{
			return "OSDChannelList";
		}

		public override bool CreateForm()
		{
			// Stores the new form in the inherited m_Form and always reports success.
			m_Form = new OSDNewChannelListForm();

			return true;
		}

		/// <summary>
		/// Claims fifteen keys: four arrows, OK and digits 0 to 9.
		/// </summary>
		public override bool IsNeedThisKey(BaseAction.EOsdKeys key)
		{
			switch (key)
			{
				case BaseAction.EOsdKeys.Right:
				case BaseAction.EOsdKeys.Left:
				case BaseAction.EOsdKeys.Down:
				case BaseAction.EOsdKeys.Up:
				case BaseAction.EOsdKeys.OK:
				case BaseAction.EOsdKeys.Num0:
				case BaseAction.EOsdKeys.Num1:
				case BaseAction.EOsdKeys.Num2:
				case BaseAction.EOsdKeys.Num3:
				case BaseAction.EOsdKeys.Num4:
				case BaseAction.EOsdKeys.Num5:
				case BaseAction.EOsdKeys.Num6:
				case BaseAction.EOsdKeys.Num7:
				case BaseAction.EOsdKeys.Num8:
				case BaseAction.EOsdKeys.Num9:
				return true;
			}
			// Any other key gets false, so this form does not claim it.
			return false;
		}
	}
}

/*
 * Three helpers derive from OSDWindowHelper, one per OSD form type. Each returns a name, creates
 * its form into the inherited m_Form field, and reports which keys it wants. All three accept the
 * same keys: the four arrows and RETURN.
 */
using IPTVPlayer;
using System.Text;

namespace ElmeVex
{
	/// <summary>
	/// OSDZoomForm helper
	/// </summary>
	class OSDWindowHelper_OSDZoomForm : OSDWindowHelper
	{
		#region Implementation OSDWindowHelper
		public override string GetName() { return "OSDZoomForm"; }
		public override bool CreateForm()
		{
			// The new form is kept in the inherited m_Form, and the method returns true with no
			// failure path.
			m_Form = new OSDZoomForm();
			return true;
		}
		public override bool IsNeedThisKey(EKeys key)
		{
			// Any key other than UP, RIGHT, DOWN, LEFT or RETURN gives false.
			return key == EKeys.UP || key == EKeys.RIGHT || key == EKeys.DOWN || key == EKeys.LEFT || key == EKeys.RETURN;
		}
		#endregion
	}
	
	/// <summary>
	/// OSDRecordStatisticForm helper
	/// </summary>
	class OSDWindowHelper_OSDRecordStatisticForm : OSDWindowHelper
	{
		#region Implementation OSDWindowHelper
		public override string GetName() { return "OSDRecordStatisticForm"; }
		public override bool CreateForm()
		{
			m_Form = new OSDRecordStatisticForm();
			return true;
		}
		public override bool IsNeedThisKey(IPTVPlayer.EKeys key)
		{
			return key == IPTVPlayer.EKeys.UP || key == IPTVPlayer.EKeys.RIGHT || key == IPTVPlayer.EKeys.DOWN || key == IPTVPlayer.EKeys.LEFT || key == IPTVPlayer.EKeys.RETURN;
		}
		#endregion
	}
	
	/// <summary>
	/// OSDEPGGridForm helper
	/// </summary>
	public class OSDWindowHelper_OSDEpgGridForm : OSDWindowHelper
	{
		#region Implementation OSDWindowHelper
		/// <summary>
		/// Unlike the other two helpers' literal names, this name is looked up through
		/// Strings.GetString.
		/// </summary>
		public override string GetName() { return Strings.GetString("OSDEpgGridForm"); }
		public override bool CreateForm()
		{
			m_Form = new OSDEpgGridForm();
			return true;
		}
		public override bool IsNeedThisKey(IPTVPlayer.EKeys key)
		{
			return key == IPTVPlayer.EKeys.UP || key == IPTVPlayer.EKeys.RIGHT || key == IPTVPlayer.EKeys.DOWN || key == IPTVPlayer.EKeys.LEFT || key == IPTVPlayer.EKeys.RETURN;
		}
		#endregion
	}
}

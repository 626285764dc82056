/*
 * Steps the current graph's video window to the next aspect ratio and shows the new ratio's
 * caption as an on-screen info message.
 */
using UIC;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.MenuPanels;
using UIC.OSD;

namespace ElmeVex.Actions
{
	internal class CRatioAction : SwitchRatio
	{
		#region Implementation

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		public override void Execute(ExecuteParam prm)
		{
			// The next ratio is computed from what the window reports now, so each press advances
			// one step from the current ratio.
			BaseTypes.Ratio stepped = Tools.RatioFunctions.GetNextRatio(UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetRatio());
			ActionsHelperFunctions.SetVideoWindowRatio(UIApi._m.ActionList_GetCurrentGraph(), stepped);

			string info = CPC.Loc.g.GetString("Ratio") + " " + GenChannelContextMenu.GetRationCaption(stepped, true);
			OSDManager._m.ShowMsgInfoTextIfPossible(info, false);
		}


		#endregion Implementation
	}
}

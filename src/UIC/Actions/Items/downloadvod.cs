/*
 * Runs the whole StartRecord flow in download mode. The only change is that IsDownloadMode returns
 * true, and StartRecord passes that value into its record call.
 */
using System.Text;
using static CPC.Loc;

namespace  UIC.Actions.Items
{
	public class DownloadVOD:StartRecord
	{

		public DownloadVOD ()
		{
		}

		protected override bool IsDownloadMode(){
			return true;
		}

		public override string GetCaption ()
		{
			return  g.GetString("Download");
		}

		public override EAction GetID ()
		{
			return EAction.DownloadVOD;
		}

		public override EActionType GetActionType ()
		{
			return EActionType.Record;
		}

		public override string GetECommandString ()
		{
			return "Download";
		}
	}
}

/*
 * Video action bound to the D key that toggles 3D on the current graph's video window. Execute
 * picks the next format and calls Set3DFormat, which applies it to the window and then records and
 * saves it on the matching channel in the channel list. UI control state is refreshed last.
 */
using BaseEngine;
using BaseSettings;
using BaseTypes;
using ChList;
using CPC;
using IxroTor;
using IxroTor.Tools;
using UIC;
using UIC.Actions;
using UIC.OSD;
using UIC.PlatformDepended.API;

namespace ElmeVex.Actions
{
	class C3DAction : BaseAction
	{
		public C3DAction ()
			: base ()
		{
			_RcKey = "3D";
			_BindKey_User = MyKeycode.D;
		}

		public override UIC.Actions.EAction GetID () { return UIC.Actions.EAction.Switch3D; }
		public override UIC.Actions.EActionType GetActionType ()
		{
		   return UIC.Actions.EActionType.Video;
		}

		public override string GetECommandString ()
		{
			return "3D";
		}

		public override string GetCaption ()
		{
			return IxroTor.Tools.PLoc.P.GetString ("Action3D");
		}

		public override void Execute (ExecuteParam prm)
		{
			Graph gr = Engines.Main.GetCurrentGraph ();

			// Without a graph there is no video window to change, so the action reports failure.
			if (gr == null) {
				prm.BoolResult = false;
				return;
			}
			
			E3DFormat cur3D = gr.VideoWindow_Get3DFormat ();

			E3DFormat new3D=E3DFormat.Off;

			// Only Off turns 3D on, as SBS. Both side-by-side values, and any unlisted format,
			// keep the Off default.
			switch (cur3D) {
				case E3DFormat.Off:
				    new3D = E3DFormat.SBS;
				    break;
				case E3DFormat.Side_by_Side:
				    new3D = E3DFormat.Off;
				    break;
				case E3DFormat.SBS:
				    new3D = E3DFormat.Off;
				    break;
			}
			
				
			Set3DFormat (gr,new3D);
			ProgDVB.ProgDVB_UpdateControlsState ();
		}

		/// <summary>
		/// Установить 3Д-формат для видеоокна. Синхронизировать новое состояние с Channel
		/// </summary>
		public static void Set3DFormat (Graph gr, E3DFormat v)
		{
			gr.VideoWindow_Set3DFormat (v);
			Channel curCh = Engines.CurrentChannelStore.UI_GetCurrent_Channel ();
			
			if (curCh != null) {
				Channel ch = ChannelList._m.FindChannel (curCh.m_ID);
				if (ch != null) {
					// The window gets the format as passed, but the channel stores Side_by_Side as
					// SBS; for example, passing Side_by_Side saves SBS.
					if (v == E3DFormat.Side_by_Side) {
						v = E3DFormat.SBS;
					}
					ch.m_3DFormat = v;
					ch.SetUserChangedFlag (EUserChangedFlags.EUCF_3DFormat, true);
					ChannelList._m.TrySaveSingleChannelFromBase (ch, ChList.Storage.ChannelsStorage.EQickSaveFields.EQSF_3DFormat, true);
				}
			}
		}
	}
}

/*
 * Lowers the zoom level of the current graph's video window by one step and shows the zoom info
 * panel. The action is bound to F5 and the OS zoom-out key, and it maps to OSD key Q.
 */
using UIC;
using UIC.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	internal class CZoomOutAction : BaseAction
	{
		#region Constructors

        public CZoomOutAction()
        {
          _RcKey = "Zoom out";
          _BindKey_User = MyKeycode.F5;
           _BindKey_OS = MyKeycode.OS_ZoomOut;
        }

		#endregion


		#region CActionBase Members

	  public override EAction GetID()
        {
            return EAction.ekZoomOut;
        }

      public override EActionType GetActionType()
      {
        return EActionType.ActP3ZOOM;
      }

        public override string GetECommandString()
        {
            return "ZoomOut";
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Action_ZoomOut");
        }

        public override void Execute(ExecuteParam prm)
        {
            int zoom;

            // Reads the current level and requests one less, so level 0 becomes a request for -1,
            // since this method does no clamping of its own.
            zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            ActionsHelperFunctions.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(), zoom - 1);

            OSDManager._m.ShowZoomInfoPanel(true);
        }

        public override EOsdKeys GetOsdKeyCode()
        {
            return EOsdKeys.VK_KEY_Q;
        }
        #endregion
    }
}

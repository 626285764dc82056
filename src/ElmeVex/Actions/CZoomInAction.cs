/*
 * Raises the zoom level of the current graph's video window by one step and shows the zoom info
 * panel. The action is bound to F6 and the OS zoom-in key, and it maps to OSD key R.
 */
using UIC;
using UIC.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	internal class CZoomInAction : BaseAction
	{
		#region Constructors

        public CZoomInAction()
        {
          _RcKey = "Zoom In";
          _BindKey_User = MyKeycode.F6;
          _BindKey_OS = MyKeycode.OS_ZoomIn;
        }

		#endregion


		#region CActionBase Members

	  public override EAction GetID()
        {
            return EAction.ekZoomIn;
        }

      public override EActionType GetActionType()
      {
        return EActionType.ActP3ZOOM;
      }

        public override string GetECommandString()
        {
            return "ZoomIn";
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Action_ZoomIn");
        }

        public override void Execute(ExecuteParam prm)
        {
            int zoom;

            // Reads the current level and requests one more, so level 2 becomes a request for 3.
            // This method does no clamping of its own.
            zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            ActionsHelperFunctions.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(), zoom + 1);

            OSDManager._m.ShowZoomInfoPanel(true);
        }

        public override EOsdKeys GetOsdKeyCode()
        {
            return EOsdKeys.VK_KEY_R;
        }
        #endregion
    }
}

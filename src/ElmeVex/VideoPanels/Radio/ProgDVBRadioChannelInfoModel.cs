/*
 * Channel-info model for the radio panel, bound to the main window. After base initialization it
 * subscribes to the multichannel manager's graph-update event and re-runs OnSetChannel on each
 * update, so the shown channel follows the current graph. OnDestroy removes the handler before
 * base teardown.
 */
using System.Windows.Forms;

using BaseEngine;
using UIC.AppWindows;
using UIC.Actions;
using IxroTor.Tools;
using UIC.OSD;
using UIC.OSD.GuideInfo;
using UIC.OSD.ChannelInfo;

namespace ElmeVex.VideoPanels.Radio
{
    class ProgDVBRadioChannelInfoModel : UICChannelInfoModel
    {
        public ProgDVBRadioChannelInfoModel(IUICChannelInfoView views)
          : base(views, AppWindowsManager.MainWindow)
        {
        }

        public override void AfterInit()
        {
            base.AfterInit();
            // Paired with the removal in OnDestroy; otherwise the manager's event would keep this
            // model alive and keep calling it.
            UIC.MultiChannel.MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0 += G_MultiChannelManagerBase_OnUpdateCurrentGraph;
        }

        public override void OnDestroy()
        {
            UIC.MultiChannel.MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0 -= G_MultiChannelManagerBase_OnUpdateCurrentGraph;
            base.OnDestroy();
        }


        void G_MultiChannelManagerBase_OnUpdateCurrentGraph(BaseEngine.GraphDescription graphDescr)
        {
            this.OnSetChannel();
        }
    }
}

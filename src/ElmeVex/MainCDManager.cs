using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// Desktop side of the playback engines: the window they start in, and their stop before exit or power off.
    /// </summary>
    public class MainCDManager : PritaRio.EngineFunctions.IChannelInformationFromStreamOwner
    {
        public static readonly MainCDManager _m = new MainCDManager();

        // menus are exported with their designer texts instead of being localized (command line mode)
        public bool bExportMainFormMode;
        // the main window; the engine is started with its handle
        public Control Parent;

        public void Stop()
        {
            CPC.Engines.Main.Stop(true);
        }

        // names, genres etc. found in a stream are already copied into the channel; only the caption shows them
        public void IChannelInformationFromStreamOwner_UpdateChannelParameters(BaseEngine.GraphID grID, BaseTypes.Channel ch) { }
        public void IChannelInformationFromStreamOwner_UpdateAppCaptionIfSameGraph(BaseEngine.GraphID gr, BaseTypes.Channel ch)
        {
            if (UIApi._m != null && CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel() == ch)
                UIApi._m.ActionList_UpdateApplicationCaption(ch, null);
        }
        public void IChannelInformationFromStreamOwner_ShowDialog(BaseTypes.Channel channel) { }
        public void IChannelInformationFromStreamOwner_UploadClipIfNeed(BaseTypes.Channel channel) { }
    }
}

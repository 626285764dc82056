/*
 * Magazine-list EPG renderer that turns on the inherited external description mode and reports the
 * captions-list render type.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElmeVex.UiEpg.EpgRenderers
{
    /// <summary>
    /// Рендер списка программ
    /// </summary>
    public class MagazineListDesctiptionEpgRender : MagazineListEpgRender
    {
        public MagazineListDesctiptionEpgRender()
        {
            // Set in the constructor, so it is already true whenever Init runs.
            bExternalDesctiptionMode = true;
        }
        public override ERender GetRenderType()
        {
            return ERender.EpgCaptionsList;
        }

        public override void Init(EPGChannelListHelperParams p)
        {
            base.Init(p);
        }

    }
}

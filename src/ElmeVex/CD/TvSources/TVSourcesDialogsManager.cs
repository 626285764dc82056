/*
 * Shows the TV sources dialog and loops until the user leaves it with every tuner complete or
 * cancels. On request it switches between the simple and advanced dialogs and remembers the choice
 * in the ini file. The device and DiSEqC state is saved beforehand so that a cancel after changes
 * can put it back. Otherwise, after the advanced dialog, a DiSEqC tree check runs.
 */
using System.Text;
using PritaRio;
using System.Windows.Forms;
using DaldeRix.Skins;
using ElmeVex.TvSources;
using BaseTypes;
using CPC;
using UIC.DialogPanels.TVSourcesDlgPanel;

namespace ElmeVex.CD.TvSources
{
    public class TVSourcesDialogsManager
    {
        /// <summary>
        /// Cleared at the start of each ShowDiseqDialog; if it is true when the dialogs end with
        /// Cancel, the saved state is restored.
        /// </summary>
        internal static bool m_bChanged;
        /// <summary>
        /// With if_need, returns false without showing anything when every tuner is complete. A
        /// customization handler can take over and supply the result; otherwise the method returns
        /// true once the dialogs close.
        /// </summary>
        public static bool ShowDiseqDialog(IWin32Window owner, bool if_need)
        {
            DiseqTreeComparer comparer = new DiseqTreeComparer();
            if (if_need)
            {
                if (Providers.TvSourcesManager._m.GetNotCompletedTuners().Count == 0)
                {
                    return false;
                }
            }

            bool res;
            if (Customization._m.OnCustomTvSourcesDialog(owner, out res)) return res;

            SaveDeviceAndDiseqState initialState = new SaveDeviceAndDiseqState();
            initialState.Save(CMyOptions.GetApplicationDataPathFolder());

            // With no saved mode (Unknow) or Simple, the simple dialog opens if the tuner setup
            // suits it; Advanced always opens the advanced one.
            EMode mode = (EMode)CMyOptions.ProgDVB_Ini.ReadInt(@"NewDeviceList", "Mode", (int)EMode.Unknow);

            m_bChanged = false;

            bool bSimple = (mode != EMode.Advanced && Providers.TvSourcesManager._m.IsGoodForSimple());

            bool again = false;

            DialogResult dr;
            do
            {
                if (again)
                {
                    MessageBox.Show(UIApi._m.ActionList_GetDialogParent(), Loc.GetString("TvSourcesSomeAdditionSettinsNeeded"), Loc.GetString("MessageBoxCaption_Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // Main-line TV sources dialogs: the simple one (its advanced-mode button answers Retry) and the advanced one.
                var dlgw = !bSimple ? (Form)new ElmeVex.CD.ProgDVBTvSourcesForm() : new ElmeVex.CD.TvSourcesForm();
                dr = dlgw.ShowDialog(owner);
                dlgw.Dispose();
                
                // Retry swaps the dialog and saves the new mode; e.g. Retry from the simple dialog
                // stores Advanced and opens the advanced dialog on the next pass.
                if (dr == DialogResult.Retry)
                {
                    bSimple = !bSimple;
                    CMyOptions.ProgDVB_Ini.WriteInt(@"NewDeviceList", "Mode", bSimple ? (int)EMode.Simple : (int)EMode.Advanced);
                }

                // OK with tuners still incomplete shows the error and reopens the same dialog.
                again = dr == DialogResult.OK && Providers.TvSourcesManager._m.GetNotCompletedTuners().Count > 0;
            } while (dr == DialogResult.Retry || again);

            if (dr == DialogResult.Cancel)
            {
                if (m_bChanged)
                {
                    // The current channel is taken before the restore so that it can be tuned
                    // again afterwards.
                    BaseTypes.Channel channel = BaseEngine.CurrentGraph.GetCurrentChannel();
                    initialState.Restore(CMyOptions.GetApplicationDataPathFolder());
                    if (channel != null)
                    {
                        UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(channel.m_ID));
                    }
                }
            }
            else if (!bSimple)
            {
                // Any result other than Cancel runs the DiSEqC tree check; the simple dialog
                // (TvSourcesForm) has run its own on OK.
                comparer.Check(new NetDiseqTreeComparerDialogs(UIApi._m.ActionList_GetDialogParent()), null);
            }
            return true;
        }

        /// <summary>
        /// Stored in the ini as ints: Unknow 0, Advanced 1, Simple 2.
        /// </summary>
        public enum EMode
        {
            Unknow,
            Advanced,
            Simple,
        }
    }
}

/*
 * Implements the tree comparer's dialog callbacks with WinForms. Each confirmation puts a
 * localized heading in front of the caller's message and shows a Yes/No box owned by the window
 * passed to the constructor. The AddOrUpdate2 variant chains that confirmation into the scanner
 * action, so the provider list reaches the scanner only after a Yes. The progress form and scanner
 * calls only forward their lists.
 */
using System.Collections.Generic;
using System.Text;
using PritaRio;
using System.Windows.Forms;
using CPC;
using UIC.DialogPanels.TVSourcesDlgPanel;
using ElmeVex.CD;


namespace ElmeVex.TvSources
{
    /// <summary>
    /// WinForms dialogs for the source tree comparer. Both confirmations default to No.
    /// </summary>
    public class NetDiseqTreeComparerDialogs : IDiseqTreeComparerDialogs
    {
        /// <summary>
        /// Parent window for every message box and the progress form; set once by the constructor.
        /// </summary>
        private IWin32Window Owner;
        public NetDiseqTreeComparerDialogs(IWin32Window owner)
        {
            Owner = owner;
        }
        #region IDiseqTreeComparerDialogs Members
        
        public bool IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(string msg)
        {
            msg = Loc.GetString("TvSourcesSomeSourcesRemoved") + "\n" + msg;
            // Only an explicit Yes returns true; No, the default button, gives false.
            return DialogResult.Yes == MessageBox.Show(Owner , msg, Loc.GetString("Confirmation"),
                               MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }
        public bool IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate(string msg)
        {
            msg = Loc.GetString("TvSourcesSomeSourcesAddOrUpdate") + "\n" + msg;
            return DialogResult.Yes == MessageBox.Show(Owner, msg, Loc.GetString("Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
        }
        public void IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(string msg, List<Providers.Provider> list)
        {
            if (IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate(msg))
                IDiseqTreeComparerDialogs_ActionList_Scanner(list);
        }
        public void IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(List<global::ExchangeHub.Task> list)
        {
            DownloadingProgressForm.MyShowDialog(Owner, list, false);
        }
        public void IDiseqTreeComparerDialogs_ActionList_Scanner(List<Providers.Provider> list)
        {
            UIApi._m.ActionList_Scanner(list);
        }

        #endregion
    }
}

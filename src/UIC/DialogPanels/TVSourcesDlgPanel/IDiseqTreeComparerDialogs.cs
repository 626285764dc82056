/*
 * Dialog callbacks used by a tree comparer. They are a channel-removal confirmation that returns a
 * bool, a notice carrying the providers to scan, and a progress display for a list of exchange
 * tasks.
 */
using System.Collections.Generic;
using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanel
{
    public interface IDiseqTreeComparerDialogs
    {
        bool IDiseqTreeComparerDialogs_RemoveChannelsConfirmation(string msg);
        void IDiseqTreeComparerDialogs_TvSourcesSomeSourcesAddOrUpdate2(string msg, List<Provider> listForScanner);
        void IDiseqTreeComparerDialogs_ShowDownloadingProgressForm(List<ExchangeHub.Task> list);
    }
}

using System.Collections.Generic;

namespace ExchangeHub.AppUpdate
{
    /// <summary>
    /// Makes the version check tasks. A customization may replace _m with its own creator.
    /// </summary>
    public class VersionCheckerCreator
    {
        public static VersionCheckerCreator _m = new VersionCheckerCreator();

        /// <summary>One check task; without a history url from the customization it finds nothing.</summary>
        public virtual void Create2(List<Task> list, Task.EForceMode mode, HistoryBaseDownloaderTask.NewVersionEventHandler ev)
        {
            string url = CPC.Customization.Manager.Current.GetDefault_Update_HistoryUrlOrNull();
            list.Add(new HistoryBaseDownloaderTask(mode, url ?? "", ev));
        }
    }
}

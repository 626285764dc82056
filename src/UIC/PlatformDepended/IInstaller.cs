namespace UIC.PlatformDepended
{
    /// <summary>
    /// In mobile versions has platform depended code.
    /// </summary>
    public class IInstaller
    {
        /// <summary>
        /// Отобразить системный диалог обновления
        /// </summary>
        /// <param name="fname"></param>
        public virtual void InstallApk(string fname)
        {

        }
        /// <summary>
        /// в uicappreources  = паттерн для скачивания
        /// </summary>
        /// <param name="basename"></param>
        /// <returns></returns>
        public virtual string? GetFileNameForDownload(string basename)
        {
            return null;
        }
        public virtual void DeleteDownloadedFilesOnAppStart()
        { }

    }
}

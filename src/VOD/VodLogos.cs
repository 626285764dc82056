using System.Collections.Generic;

namespace VOD
{
    /// <summary>Pictures of catalogue items: from the cache, or downloaded and announced to the receiver.</summary>
    public static class VodLogos
    {
        public const string RESULT_ERROR = "<error>";
        public const string RESULT_WAITING = "<waiting>";

        /// <summary>
        /// Local file of the picture; RESULT_WAITING when a download was started (the receiver gets
        /// OnAsyncImageUpdate), RESULT_ERROR when there is no picture.
        /// </summary>
        public static string GetOrRequestImage2(string url, bool small, object item, IVodeBaseItemImageReceiver receiver)
        {
            if (string.IsNullOrEmpty(url))
                return RESULT_ERROR;
            if (VodThumbnailHelper.IsThumbnailUrl(url))
                return VodThumbnailHelper.GetOrCreateThumbnailFile(url, small);
            var type = small ? ExchangeHub.LogosDownloader.EType.ThumbnailSmall : ExchangeHub.LogosDownloader.EType.Thumbnail;
            var f = ExchangeHub.LogosDownloader.GetLocalFileNameForHttp(type, url);
            if (f.IsExists())
                return f.GetLongFileName();
            var t = new ExchangeHub.LogosDownloader(type, url, default(BaseTypes.ChannelID), receiver ?? item);
            return ExchangeHub.TaskManager._m.AddTasks(new List<ExchangeHub.Task> { t }) ? RESULT_WAITING : RESULT_ERROR;
        }
    }
}

using CPC;
using ExchangeHub;
using System;
using System.Globalization;
using NoPCL;

namespace VOD
{
  internal static class VodThumbnailHelper
  {
    public const string UrlPrefix = "thumb://";
    private const int ThumbnailWidth = 320;
    private const int ThumbnailHeight = 240;
    private const char VersionSeparator = '?';

    public static string MakeUrl(string fileName)
    {
      return MakeUrl(fileName, DateTime.MinValue);
    }

    public static string MakeUrl(string fileName, DateTime sourceWriteTimeUtc)
    {
      if (string.IsNullOrEmpty(fileName))
        return null;
      string url = UrlPrefix + fileName;
      if (sourceWriteTimeUtc != DateTime.MinValue)
        url += VersionSeparator + sourceWriteTimeUtc.Ticks.ToString(CultureInfo.InvariantCulture);
      return url;
    }

    public static bool IsThumbnailUrl(string url)
    {
      return !string.IsNullOrEmpty(url) && url.StartsWith(UrlPrefix, StringComparison.OrdinalIgnoreCase);
    }

    public static string GetOrCreateThumbnailFile(string url, bool isSmall)
    {
      if (!IsThumbnailUrl(url))
        return VodLogos.RESULT_ERROR;

      var type = isSmall ? LogosDownloader.EType.ThumbnailSmall : LogosDownloader.EType.Thumbnail;
      try
      {
        // The whole URL, version suffix included, is what LogosDownloader uses to pick the local
        // cache file.
        PclFile destinationFile = LogosDownloader.GetLocalFileNameForHttp(type, url);
        if (destinationFile == null)
          return VodLogos.RESULT_ERROR;

        // A cached file is reused only when it has content; an empty one is regenerated.
        if (destinationFile.IsExists() && destinationFile.GetFileSize() > 0)
          return destinationFile.GetLongFileName();

        byte[] data = TryGetThumbnail(url);
        if (data == null || data.Length == 0)
          return VodLogos.RESULT_ERROR;

        destinationFile.WriteAllBytes(data);
        return destinationFile.GetLongFileName();
      }
      catch
      {
        return VodLogos.RESULT_ERROR;
      }
    }

    public static byte[] TryGetThumbnail(string url)
    {
      if (!IsThumbnailUrl(url))
        return null;

      string fileName = GetFileName(url);
      if (string.IsNullOrEmpty(fileName))
        return null;

      try
      {
        return PlatformDepended.FileThumbnails.TryGetThumbnail(fileName, ThumbnailWidth, ThumbnailHeight);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Drops the prefix and anything from the first '?' on, turning a versioned URL back into the
    /// plain file name.
    /// </summary>
    private static string GetFileName(string url)
    {
      string fileName = url.Substring(UrlPrefix.Length);
      int versionIndex = fileName.IndexOf(VersionSeparator);
      if (versionIndex >= 0)
        fileName = fileName.Substring(0, versionIndex);
      return fileName;
    }
  }
}

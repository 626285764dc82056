/*
 * Lists the contents of a DLNA/UPnP ContentDirectory server as VOD folders and films. RequestList
 * picks the URL to browse, either the last folder in the request path or the configured folder. It
 * builds the nodes on a thread-pool task and blocks until they are ready, then sorts them and
 * hands them to the owner, or hands back the exception message on failure. Browsing posts a SOAP
 * Browse request, pulls the DIDL-Lite text out of the response and turns containers into folders
 * and items into films. A folder's URL carries the control URL plus its object id, so the next
 * request browses that object directly. All HTTP goes synchronously through one shared client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using ElmeVex;
using VOD.VodSources;
using VOD.VodSources.VodFilesFolder;
using Providers.LocalFiles;
using System.Net.Http;
using System.Xml;
using System.Threading.Tasks;

namespace VOD.VodSources.VodSources.VodDLNA
{
  internal class VodDlnaVodSource : VodFilesFolderVodSource
  {
    private const string ContentDirectoryServiceType = "urn:schemas-upnp-org:service:ContentDirectory:1";
    private const string ContentDirectoryServicePrefix = "urn:schemas-upnp-org:service:ContentDirectory:";
    private const string DidlNamespace = "urn:schemas-upnp-org:metadata-1-0/DIDL-Lite/";
    private const string DcNamespace = "http://purl.org/dc/elements/1.1/";
    private const string UpnpNamespace = "urn:schemas-upnp-org:metadata-1-0/upnp/";
    private const string DlnaNamespace = "urn:schemas-dlna-org:metadata-1-0/";
    /// <summary>
    /// Query parameter that carries a ContentDirectory object id inside a folder URL;
    /// BuildObjectUrl appends it and TryParseObjectUrl strips it off again to recover the control
    /// URL.
    /// </summary>
    private const string ObjectIdQueryName = "dlnaObjectId";

    /// <summary>
    /// One client shared by every instance and thread; each request made through it fails after 20
    /// seconds.
    /// </summary>
    private static readonly HttpClient _HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

    public VodDlnaVodSource(VodDlnaProviderType providerType)
      : base(providerType)
    {
    }

    /// <summary>
    /// Runs synchronously on the caller's thread and reports through _Owner in every case, either
    /// with a sorted list or with an error message.
    /// </summary>
    public override void RequestList(VodRequestParams req)
    {
      string root = _ProviderType.Folder;
      try
      {
        VodNode last = req.LastItemInPathOrNull;
        if (last != null && last.Item is VodSimpleFolder)
        {
          // Subfolder URLs are the ones BuildObjectUrl produced for containers, so browsing below
          // the top level reuses the control URL and object id stored in them.
          root = (last.Item as VodSimpleFolder).Url;
        }

        if (string.IsNullOrWhiteSpace(root))
        {
          throw new InvalidOperationException("DLNA server URL is not configured");
        }

        // GetAwaiter().GetResult() blocks until browsing finishes and rethrows the original
        // exception rather than an AggregateException, so the catch below sees the real message.
        List<VodNode> list = Task.Run(() => BuildNodes(root, _ProviderType.HideExt, _ProviderType.UseCaptionFromTags)).GetAwaiter().GetResult();

        SortNodes(list, req.SortType);

        _Owner.IVodSourceOwner_FilesReceived(
          new FilmsReceiverParams(req.VodPath, list, FilmsReceiverParams.EListStep.LastItemsAppended2));
      }
      catch (Exception ex)
      {
        // Any failure, including HTTP errors, SOAP faults and malformed XML, reaches the owner
        // only as a message for this path.
        _Owner.IVodSourceOwner_FilesReceived(new FilmsReceiverParams(req.VodPath, ex.Message));
      }
    }

    /// <summary>
    /// Tries three ways to reach the server in order: an object URL made by BuildObjectUrl, then
    /// the URL as a control URL browsed from the root object "0", then the URL as a device
    /// description that names the control URL.
    /// </summary>
    private static List<VodNode> BuildNodes(string folder, bool hideExt = true, bool useTags = true)
    {
      string controlUrl;
      string objectId;

      // A URL carrying the object-id parameter is browsed as is, with no fallback if that fails.
      if (TryParseObjectUrl(folder, out controlUrl, out objectId))
      {
        return Browse(controlUrl, objectId, hideExt, useTags);
      }

      // The bare catch means any failure of the direct attempt (HTTP status, non-XML body, missing
      // Result) falls through to the description lookup.
      try
      {
        return Browse(folder, "0", hideExt, useTags);
      }
      catch
      {
        // If the description fetch or the second browse fails, that exception propagates to
        // RequestList.
        string resolvedControlUrl = ResolveControlUrlFromDescription(folder);
        return Browse(resolvedControlUrl, "0", hideExt, useTags);
      }
    }

    /// <summary>
    /// Lets other code browse a folder URL with the same rules as RequestList, without sorting or
    /// owner callbacks.
    /// </summary>
    internal static List<VodNode> BrowseChildren(string folder, bool hideExt, bool useTags)
    {
      return BuildNodes(folder, hideExt, useTags);
    }

    /// <summary>
    /// Builds the request, sends it, unwraps Result, then parses; a failure at any step throws and
    /// nothing partial is returned.
    /// </summary>
    private static List<VodNode> Browse(string controlUrl, string objectId, bool hideExt, bool useTags)
    {
      string envelope = BuildBrowseEnvelope(objectId);
      string responseBody = HttpPostSoap(controlUrl, envelope);
      string didl = ExtractBrowseResult(responseBody);
      return ParseDidl(didl, controlUrl, hideExt, useTags);
    }

    /// <summary>
    /// Turns DIDL-Lite into nodes in server order; a blank document yields an empty list.
    /// </summary>
    private static List<VodNode> ParseDidl(string didl, string controlUrl, bool hideExt, bool useTags)
    {
      List<VodNode> list = new List<VodNode>();

      if (string.IsNullOrWhiteSpace(didl))
      {
        return list;
      }

      XmlDocument xml = new XmlDocument();
      // With no resolver, loading fetches no external DTDs or entities.
      xml.XmlResolver = null;
      xml.LoadXml(didl);
      XmlNamespaceManager ns = new XmlNamespaceManager(xml.NameTable);
      ns.AddNamespace("didl", DidlNamespace);
      ns.AddNamespace("dc", DcNamespace);
      ns.AddNamespace("upnp", UpnpNamespace);

      // Only direct children of the DIDL-Lite root are read; nested elements are not treated as
      // entries.
      XmlNodeList nodes = xml.DocumentElement.SelectNodes("didl:container | didl:item", ns);
      if (nodes == null)
      {
        return list;
      }

      foreach (XmlElement element in nodes)
      {
        string objectId = element.GetAttribute("id");
        string caption = GetText(element, "dc:title", ns);
        if (string.IsNullOrEmpty(caption))
        {
          // An entry without dc:title is shown under its object id.
          caption = objectId;
        }

        // A container captioned "#--transcode--#" (case and surrounding spaces ignored) is
        // skipped, while an item with that caption is still kept.
        if (element.LocalName == "container" && IsTranscodeVirtualFolder(caption))
        {
          continue;
        }

        if (element.LocalName == "container")
        {
          // The folder URL encodes the control URL and this container's id, e.g. a control URL
          // ending in "/ctl" and id "64$1" give ".../ctl?dlnaObjectId=64%241".
          var folder = new VodSimpleFolder(caption, BuildObjectUrl(controlUrl, objectId));
          string icon = GetAlbumArt(element, ns, controlUrl, big: false);
          if (!string.IsNullOrEmpty(icon))
          {
            folder.LogoUrl = icon;
          }

          folder.PresentFlags = VodBaseItem.EPresentFlags.SmallLogoUrl | VodBaseItem.EPresentFlags.Caption;
          list.Add(new VodNode(caption, folder));
          continue;
        }

        // Items with no usable resource or URL come back as null and are dropped silently.
        VodFilm film = CreateFilm(element, ns, controlUrl, caption, hideExt, useTags);
        if (film != null)
        {
          list.Add(new VodNode(caption, film));
        }
      }

      return list;
    }

    private static bool IsTranscodeVirtualFolder(string caption)
    {
      if (string.IsNullOrWhiteSpace(caption))
      {
        return false;
      }

      return caption.Trim().Equals("#--transcode--#", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Builds one playable film from a DIDL item, or returns null when it has no suitable res
    /// element or the URL cannot be normalised.
    /// </summary>
    private static VodFilm CreateFilm(
      XmlElement element,
      XmlNamespaceManager ns,
      string controlUrl,
      string caption,
      bool hideExt,
      bool useTags)
    {
      string upnpClass = GetText(element, "upnp:class", ns);
      XmlElement resource = ChooseBestResource(element, ns, upnpClass);
      if (resource == null)
      {
        return null;
      }

      // Resource URLs are normalised against the control URL by the provider; an empty result
      // drops the item.
      string url = VodDlnaProvider.NormalizePlaybackUrl(resource.InnerText, controlUrl);
      if (string.IsNullOrEmpty(url))
      {
        return null;
      }

      string mime = ExtractMimeType(resource.GetAttribute("protocolInfo"));
      string resolution = resource.GetAttribute("resolution");
      long size;
      // An unparsable or absent size leaves size at 0, which triggers the estimate below.
      long.TryParse(resource.GetAttribute("size"), NumberStyles.Integer, CultureInfo.InvariantCulture, out size);
      int duration = ParseDuration(resource.GetAttribute("duration"));
      bool estimatedSize = false;
      // When the server gives no size, it is estimated from bitrate times duration, e.g. bitrate
      // 500000 and duration 3600 give 1,800,000,000 bytes, marked approximate.
      if (size <= 0)
      {
        long estimatedBySize = EstimateFileSize(ParseLong(resource.GetAttribute("bitrate")), duration);
        if (estimatedBySize > 0)
        {
          size = estimatedBySize;
          estimatedSize = true;
        }
      }

      string description = GetText(element, "dc:description", ns);
      string longDescription = GetText(element, "upnp:longDescription", ns);
      string date = GetText(element, "dc:date", ns);
      string year = GetText(element, "upnp:year", ns);
      string rating = GetText(element, "upnp:rating", ns);
      string directors = JoinTexts(element, "upnp:director", ns);
      string actors = JoinTexts(element, "upnp:actor", ns);
      string writers = JoinTexts(element, "upnp:writer", ns);
      string authors = JoinTexts(element, "upnp:author", ns);
      string studios = JoinTexts(element, "upnp:studio", ns);
      string producers = JoinTexts(element, "upnp:producer", ns);
      string publisher = GetText(element, "dc:publisher", ns);
      string album = GetText(element, "upnp:album", ns);
      string artist = JoinTexts(element, "upnp:artist", ns);
      string creator = GetText(element, "dc:creator", ns);
      string country = JoinTexts(element, "upnp:country", ns);
      // dc:coverage serves as the country only when no upnp:country entries exist.
      if (string.IsNullOrEmpty(country))
      {
        country = GetText(element, "dc:coverage", ns);
      }

      string awards = JoinTexts(element, "upnp:award", ns);
      string languages = JoinTexts(element, "dc:language", ns);
      string genres = JoinTexts(element, "upnp:genre", ns);
      // The class test is a case-insensitive substring match, so every subclass such as
      // "object.item.audioItem.musicTrack" counts as audio.
      bool audioItem = !string.IsNullOrEmpty(upnpClass) && upnpClass.IndexOf("audioItem", StringComparison.OrdinalIgnoreCase) >= 0;

      VodFilm film = new VodFilm();
      film.SubStreams.Add(new VodFilmFile(url)
      {
        Format = GetFormat(url, mime)
      });

      string filmCaption = caption;
      // With tags off, the caption comes from the URL's file name when one can be taken from it;
      // otherwise the DIDL title stays.
      if (!useTags)
      {
        string fileName = VodCaptionHelper.GetFileNameFromUrl(url);
        if (!string.IsNullOrEmpty(fileName)) filmCaption = fileName;
      }
      if (hideExt) filmCaption = VodCaptionHelper.ApplyHideExt(filmCaption);

      film.FilmInfo._Caption = filmCaption;
      // OriginalCaption always keeps the server title, even when the displayed caption came from
      // the file name or lost its extension.
      film.FilmInfo.OriginalCaption = caption;
      film.FilmInfo.FileSize = size;
      film.FilmInfo.FileSizeIsApproximate = estimatedSize;
      film.FilmInfo.DurationSec = duration;

      string shortDesc = description;
      // A missing description, or one over 200 characters, is replaced by mime type and
      // resolution, e.g. "video/mp4 1920x1080".
      if (string.IsNullOrEmpty(shortDesc) || shortDesc.Length > 200)
      {
        shortDesc = BuildShortDescription(mime, resolution);
      }
      film.FilmInfo.ShortDescription = shortDesc;
      film.FilmInfo.LongDescription = CombineDescriptions(longDescription, description);
      film.FilmInfo.DateInProviderBase = ParseDate(date);
      int filmYear = ParseYear(year, date);
      // Year is left as an empty string when ParseYear finds no year between 1900 and 2100.
      film.FilmInfo.Year = filmYear > 0 ? filmYear.ToString(CultureInfo.InvariantCulture) : "";
      film.FilmInfo.TextGenres = genres;
      // dc:creator is treated as the director for video but as a performer for audio, where it is
      // tried after actors and artists.
      film.FilmInfo.Director = FirstNonEmpty(directors, audioItem ? null : creator);
      film.FilmInfo.Actors = FirstNonEmpty(actors, artist, audioItem ? creator : null);
      film.FilmInfo.Scenario = FirstNonEmpty(writers, authors);
      // Studio takes the first non-blank of studios, publisher, producers and album, in that
      // order.
      film.FilmInfo.Studio = FirstNonEmpty(studios, publisher, producers, album);
      film.FilmInfo.Country = country ?? "";
      film.FilmInfo.Languages = languages ?? "";
      film.FilmInfo.Awards = awards;
      string normalizedRating = rating == null ? null : rating.Trim();
      // Ratings are skipped for audio items; for others a numeric part from 0 to 10 becomes the
      // IMDb rate and anything else the MPAA rate.
      if (!audioItem && !string.IsNullOrEmpty(normalizedRating))
      {
        string normalizedNumeric = normalizedRating;
        int slash = normalizedNumeric.IndexOf('/');
        if (slash > 0)
        {
          // Only the part before a slash is kept as the number, so "7.5/10" stores "7.5" as the
          // IMDb rate.
          normalizedNumeric = normalizedNumeric.Substring(0, slash).Trim();
        }

        double imdb;
        if (double.TryParse(normalizedNumeric, NumberStyles.Float, CultureInfo.InvariantCulture, out imdb) && imdb >= 0 && imdb <= 10)
        {
          film.FilmInfo.ImdbRate = normalizedNumeric;
        }
        else
        {
          // Text such as "PG-13", or a number above 10 such as "12", is kept whole as an MPAA
          // rate.
          film.FilmInfo.MpaaRate = normalizedRating;
        }
      }

      string smallLogo = GetAlbumArt(element, ns, controlUrl, big: false);
      if (!string.IsNullOrEmpty(smallLogo))
      {
        film.FilmInfo.SmallLogoUrl = smallLogo;
      }

      string bigLogo = GetAlbumArt(element, ns, controlUrl, big: true);
      if (!string.IsNullOrEmpty(bigLogo))
      {
        film.FilmInfo.BigLogoUrl = bigLogo;
      }

      // Flags are computed last because they depend on the fields filled in above.
      film.PresentFlags = BuildPresentFlags(film);
      return film;
    }

    /// <summary>
    /// ReadyForOpen and Caption are always set; the description and logo flags appear only when the
    /// matching data exists.
    /// </summary>
    private static VodBaseItem.EPresentFlags BuildPresentFlags(VodFilm film)
    {
      VodBaseItem.EPresentFlags flags = VodBaseItem.EPresentFlags.ReadyForOpen | VodBaseItem.EPresentFlags.Caption;
      if (HasDescriptionData(film.FilmInfo))
      {
        flags |= VodBaseItem.EPresentFlags.Description;
      }

      if (!string.IsNullOrEmpty(film.FilmInfo.SmallLogoUrl))
      {
        flags |= VodBaseItem.EPresentFlags.SmallLogoUrl;
      }

      if (!string.IsNullOrEmpty(film.FilmInfo.BigLogoUrl))
      {
        flags |= VodBaseItem.EPresentFlags.BigLogoUrl;
      }

      return flags;
    }

    /// <summary>
    /// True when any detail field is filled, including a positive duration or a parsed date
    /// (ParseDate returns DateTime.MinValue for missing ones).
    /// </summary>
    private static bool HasDescriptionData(FilmInfo info)
    {
      return !string.IsNullOrEmpty(info.ShortDescription) ||
        !string.IsNullOrEmpty(info.LongDescription) ||
        !string.IsNullOrEmpty(info.Director) ||
        !string.IsNullOrEmpty(info.Actors) ||
        !string.IsNullOrEmpty(info.Scenario) ||
        !string.IsNullOrEmpty(info.Studio) ||
        !string.IsNullOrEmpty(info.Country) ||
        !string.IsNullOrEmpty(info.TextGenres) ||
        !string.IsNullOrEmpty(info.Awards) ||
        !string.IsNullOrEmpty(info.Languages) ||
        !string.IsNullOrEmpty(info.ImdbRate) ||
        !string.IsNullOrEmpty(info.MpaaRate) ||
        !string.IsNullOrEmpty(info.Year) ||
        info.DurationSec > 0 ||
        info.DateInProviderBase != DateTime.MinValue;
    }

    /// <summary>
    /// Keeps two candidates over all non-image resources: a fallback chosen from any of them and a
    /// best chosen only from playback resources. Each is picked by higher rank, then larger size.
    /// The best wins when one exists.
    /// </summary>
    private static XmlElement ChooseBestResource(XmlElement element, XmlNamespaceManager ns, string upnpClass)
    {
      XmlNodeList resources = element.SelectNodes("didl:res", ns);
      if (resources == null || resources.Count == 0)
      {
        return null;
      }

      bool audioItem = !string.IsNullOrEmpty(upnpClass) && upnpClass.IndexOf("audioItem", StringComparison.OrdinalIgnoreCase) >= 0;
      string mimePrefix = audioItem ? "audio/" : "video/";

      XmlElement best = null;
      XmlElement fallback = null;
      int bestRank = -1;
      long bestSize = -1;
      int fallbackRank = -1;
      long fallbackSize = -1;
      foreach (XmlElement res in resources)
      {
        string url = res.InnerText;
        if (string.IsNullOrWhiteSpace(url))
        {
          continue;
        }

        string mime = ExtractMimeType(res.GetAttribute("protocolInfo"));
        // Thumbnails and cover images are never chosen, not even as the fallback.
        if (IsPreviewImageResource(url, mime))
        {
          continue;
        }
        long size;
        // An unparsable size counts as -1, so any resource with a known size beats it at equal
        // rank.
        long resourceSize = long.TryParse(res.GetAttribute("size"), NumberStyles.Integer, CultureInfo.InvariantCulture, out size)
          ? size
          : -1;
        string extension = FilesExt.GetExtensionFromFileName(url);
        // Because && binds tighter than ||, a resource counts as playback when its mime starts
        // with "audio/" or "video/" as the class requires, or when its URL extension matches that
        // kind.
        bool isPlaybackResource = !string.IsNullOrEmpty(mime) && mime.StartsWith(mimePrefix, StringComparison.OrdinalIgnoreCase) ||
          (audioItem ? FilesExt.IsAudioExt(extension) : FilesExt.IsVideoExt(extension));
        int rank = GetPlaybackResourceRank(url);

        // Ties in both rank and size keep the earlier resource.
        if (fallback == null || rank > fallbackRank || (rank == fallbackRank && resourceSize > fallbackSize))
        {
          fallback = res;
          fallbackRank = rank;
          fallbackSize = resourceSize;
        }

        if (!isPlaybackResource)
        {
          continue;
        }

        if (best == null || rank > bestRank || (rank == bestRank && resourceSize > bestSize))
        {
          best = res;
          bestRank = rank;
          bestSize = resourceSize;
        }
      }

      // Only when no playback resource exists does the fallback stand in, e.g. a stream with an
      // unknown mime and extension.
      return best ?? fallback;
    }

    /// <summary>
    /// Ranks resources by URL: untranscoded 3, transcoded to other formats 2, transcoded to an
    /// MPEG-family container 1, e.g. an original ".mkv" beats "movie_transcoded_to.mpg".
    /// </summary>
    private static int GetPlaybackResourceRank(string url)
    {
      if (!IsUmsTranscodedResource(url))
      {
        return 3;
      }

      string extension = FilesExt.GetExtensionFromFileName(url);
      if (extension == ".mpg" || extension == ".mpeg" || extension == ".vob" || extension == ".divx")
      {
        return 1;
      }

      return 2;
    }

    /// <summary>
    /// A transcoded resource is recognised only by "_transcoded_to." appearing in its URL, in any
    /// case.
    /// </summary>
    private static bool IsUmsTranscodedResource(string url)
    {
      return !string.IsNullOrEmpty(url) && url.IndexOf("_transcoded_to.", StringComparison.OrdinalIgnoreCase) >= 0;
    }

    private static bool IsPreviewImageResource(string url, string mime)
    {
      if (!string.IsNullOrEmpty(mime) && mime.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      if (string.IsNullOrEmpty(url))
      {
        return false;
      }

      if (url.IndexOf("/thumbnail/", StringComparison.OrdinalIgnoreCase) >= 0)
      {
        return true;
      }

      switch (FilesExt.GetExtensionFromFileName(url))
      {
        case ".jpg":
        case ".png":
        case ".bmp":
        case ".gif":
        case ".tif":
        case ".jpeg":
        case ".webp":
        case ".tiff":
          return true;
      }

      return false;
    }

    /// <summary>
    /// Picks the albumArtURI whose DLNA profile best fits the wanted size. When no entry has a
    /// recognised profile, it takes the first URI for small and the last for big instead.
    /// </summary>
    private static string GetAlbumArt(XmlElement element, XmlNamespaceManager ns, string baseUrl, bool big)
    {
      XmlNodeList list = element.SelectNodes("upnp:albumArtURI", ns);
      if (list == null || list.Count == 0)
      {
        return null;
      }

      string selected = null;
      int selectedRank = -1;
      bool hasProfileInfo = false;

      foreach (XmlNode node in list)
      {
        XmlElement xml = node as XmlElement;
        if (xml == null)
        {
          continue;
        }

        // The profileID attribute is looked for in the DLNA namespace first, then without a
        // namespace.
        string profile = xml.GetAttribute("profileID", DlnaNamespace);
        if (string.IsNullOrEmpty(profile))
        {
          profile = xml.GetAttribute("profileID");
        }

        string url = ResolveUrl(baseUrl, xml.InnerText.Trim());
        if (string.IsNullOrEmpty(url))
        {
          continue;
        }

        int rank = GetAlbumArtRank(profile, big);
        if (rank > 0)
        {
          hasProfileInfo = true;
        }

        // Strictly greater rank is required, so among equal ranks the first resolvable URI stays
        // selected.
        if (selected == null || rank > selectedRank)
        {
          selected = url;
          selectedRank = rank;
        }
      }

      if (!hasProfileInfo)
      {
        // This fallback indexes the raw list, so a blank entry there yields null even if other
        // entries had URLs.
        XmlNode fallbackNode = list[big ? list.Count - 1 : 0];
        return ResolveUrl(baseUrl, fallbackNode.InnerText.Trim());
      }

      return selected;
    }

    /// <summary>
    /// Scores a profile by substrings of its upper-cased ID, e.g. "JPEG_SM" scores 4 for a small
    /// logo but 2 for a big one, and "JPEG_LRG" scores 1 and 4. Any profile with none of these
    /// substrings scores 0.
    /// </summary>
    private static int GetAlbumArtRank(string profile, bool big)
    {
      if (string.IsNullOrWhiteSpace(profile))
      {
        return 0;
      }

      string p = profile.ToUpperInvariant();
      bool tn = p.IndexOf("TN", StringComparison.Ordinal) >= 0;
      bool sm = p.IndexOf("SM", StringComparison.Ordinal) >= 0;
      bool med = p.IndexOf("MED", StringComparison.Ordinal) >= 0;
      bool lrg = p.IndexOf("LRG", StringComparison.Ordinal) >= 0;

      if (big)
      {
        if (lrg) return 4;
        if (med) return 3;
        if (sm) return 2;
        if (tn) return 1;
      }
      else
      {
        if (sm) return 4;
        if (tn) return 3;
        if (med) return 2;
        if (lrg) return 1;
      }

      return 0;
    }

    /// <summary>
    /// Returns null when the node is missing and trimmed text otherwise, so callers can tell absent
    /// from empty.
    /// </summary>
    private static string GetText(XmlElement element, string xpath, XmlNamespaceManager ns)
    {
      XmlNode node = element.SelectSingleNode(xpath, ns);
      return node == null ? null : node.InnerText.Trim();
    }

    /// <summary>
    /// Joins all matches with ", ", skipping blank ones, e.g. two actors give "A, B"; returns an
    /// empty string, not null, when none match.
    /// </summary>
    private static string JoinTexts(XmlElement element, string xpath, XmlNamespaceManager ns)
    {
      XmlNodeList nodes = element.SelectNodes(xpath, ns);
      if (nodes == null || nodes.Count == 0)
      {
        return string.Empty;
      }

      List<string> values = new List<string>();
      foreach (XmlNode node in nodes)
      {
        string text = node.InnerText.Trim();
        if (text.Length > 0)
        {
          values.Add(text);
        }
      }

      return string.Join(", ", values);
    }

    /// <summary>
    /// Returns absolute URLs as they are (as AbsoluteUri). Relative ones are resolved against
    /// baseUrl. Blank input gives null, and anything unresolvable comes back unchanged.
    /// </summary>
    private static string ResolveUrl(string baseUrl, string url)
    {
      if (string.IsNullOrWhiteSpace(url))
      {
        return null;
      }

      Uri absolute;
      if (Uri.TryCreate(url, UriKind.Absolute, out absolute))
      {
        return absolute.AbsoluteUri;
      }

      // The base is parsed only when the URL is relative; a base that is not a valid absolute URI
      // makes this constructor throw.
      Uri baseUri = new Uri(baseUrl);
      Uri resolved;
      if (Uri.TryCreate(baseUri, url, out resolved))
      {
        return resolved.AbsoluteUri;
      }

      return url;
    }

    /// <summary>
    /// protocolInfo has four colon-separated fields, e.g. "http-get:*:video/mp4:DLNA.ORG_PN=..."
    /// yields "video/mp4". The third field is returned only if it contains a slash.
    /// </summary>
    private static string ExtractMimeType(string protocolInfo)
    {
      if (string.IsNullOrEmpty(protocolInfo))
      {
        return string.Empty;
      }

      string[] parts = protocolInfo.Split(':');
      if (parts.Length >= 3 && parts[2].IndexOf('/') >= 0)
      {
        return parts[2].Trim();
      }

      return string.Empty;
    }

    /// <summary>
    /// Prefers the URL extension when FilesExt supports it, then a guess from the mime type, then
    /// the raw URL extension, always without its leading dot.
    /// </summary>
    private static string GetFormat(string url, string mime)
    {
      string extension = FilesExt.GetExtensionFromFileName(url);
      if (FilesExt.IsSupportedVideoOrAudio(extension))
      {
        return extension.TrimStart('.');
      }

      string extensionFromMime = GetExtensionFromMime(mime);
      if (!string.IsNullOrEmpty(extensionFromMime))
      {
        return extensionFromMime;
      }

      return extension == null ? string.Empty : extension.TrimStart('.');
    }

    private static string GetExtensionFromMime(string mime)
    {
      if (string.IsNullOrWhiteSpace(mime))
      {
        return null;
      }

      int parameterStart = mime.IndexOf(';');
      if (parameterStart >= 0)
      {
        mime = mime.Substring(0, parameterStart);
      }

      int delimiter = mime.IndexOf('/');
      if (delimiter <= 0 || delimiter + 1 >= mime.Length)
      {
        return null;
      }

      string type = mime.Substring(0, delimiter).Trim().ToLowerInvariant();
      if (type != "audio" && type != "video")
      {
        return null;
      }

      bool audioType = type == "audio";
      string subtype = mime.Substring(delimiter + 1).Trim().ToLowerInvariant();
      switch (subtype)
      {
        case "mp4": return audioType ? "m4a" : "mp4";
        case "m4a":
        case "x-m4a": return "m4a";
        case "mkv":
        case "x-mkv":
        case "matroska":
        case "x-matroska": return "mkv";
        case "mpeg": return audioType ? "mp3" : "mpg";
        case "mp3": return "mp3";
        case "mp2": return "mp2";
        case "mpa": return "mpa";
        case "x-mpegts":
        case "mp2t":
        case "vnd.dlna.mpeg-tts": return "ts";
        case "quicktime": return "mov";
        case "avi":
        case "x-msvideo": return "avi";
        case "wmv":
        case "x-ms-wmv": return "wmv";
        case "wma":
        case "x-ms-wma": return "wma";
        case "x-ms-asf": return audioType ? "wma" : "wmv";
        case "3gp":
        case "3gpp": return "3gp";
        case "flv":
        case "x-flv": return "flv";
        case "ogg": return audioType ? "ogg" : "ogv";
        case "flac":
        case "x-flac": return "flac";
        case "wav":
        case "x-wav":
        case "wave": return "wav";
        case "aac": return "aac";
        case "ac3": return "ac3";
        case "ape":
        case "x-ape": return "ape";
        case "opus": return "opus";
        case "vob": return "vob";
        case "divx": return "divx";
        case "webm": return "webm";
        case "m2ts": return "m2ts";
        case "mts": return "mts";
        case "dash": return "dash";
        default: return null;
      }
    }

    /// <summary>
    /// Joins mime and resolution with a space, using whichever alone is present; both missing gives
    /// an empty string.
    /// </summary>
    private static string BuildShortDescription(string mime, string resolution)
    {
      if (string.IsNullOrEmpty(mime))
      {
        return resolution ?? string.Empty;
      }

      if (string.IsNullOrEmpty(resolution))
      {
        return mime;
      }

      return mime + " " + resolution;
    }

    private static DateTime ParseDate(string value)
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        return DateTime.MinValue;
      }

      DateTime parsed;
      // Values without a zone are taken as UTC and ones with an offset are converted to UTC;
      // unparsable text gives DateTime.MinValue like a missing one.
      if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsed))
      {
        return parsed;
      }

      return DateTime.MinValue;
    }

    /// <summary>
    /// Takes upnp:year when it is from 1900 to 2100. Otherwise the year comes from a date that is
    /// exactly "YYYY" or "YYYY-MM-DD", e.g. "2004-07-15" gives 2004. Longer forms such as a date
    /// with a time give 0.
    /// </summary>
    private static int ParseYear(string yearText, string dateText)
    {
      int year;
      if (int.TryParse(yearText, NumberStyles.Integer, CultureInfo.InvariantCulture, out year) &&
        year >= 1900 && year <= 2100)
      {
        return year;
      }

      string text = dateText == null ? string.Empty : dateText.Trim();
      if (text.Length == 4 &&
        int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out year) &&
        year >= 1900 && year <= 2100)
      {
        return year;
      }

      if (text.Length == 10 &&
        text[4] == '-' && text[7] == '-' &&
        int.TryParse(text.Substring(0, 4), NumberStyles.Integer, CultureInfo.InvariantCulture, out year) &&
        year >= 1900 && year <= 2100)
      {
        return year;
      }

      return 0;
    }

    /// <summary>
    /// Returns the first argument that is not null or whitespace, trimmed, or null when all are
    /// blank.
    /// </summary>
    private static string FirstNonEmpty(params string[] values)
    {
      foreach (string value in values)
      {
        if (!string.IsNullOrWhiteSpace(value))
        {
          return value.Trim();
        }
      }

      return null;
    }

    /// <summary>
    /// When both texts are present and differ after trimming, the long one comes first and a blank
    /// line separates them; otherwise whichever is non-blank is returned alone.
    /// </summary>
    private static string CombineDescriptions(string longDescription, string shortDescription)
    {
      if (!string.IsNullOrWhiteSpace(longDescription) &&
        !string.IsNullOrWhiteSpace(shortDescription) &&
        !string.Equals(longDescription.Trim(), shortDescription.Trim(), StringComparison.Ordinal))
      {
        return longDescription.Trim() + "\n\n" + shortDescription.Trim();
      }

      return FirstNonEmpty(longDescription, shortDescription);
    }

    private static long ParseLong(string value)
    {
      long parsed;
      return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed) ? parsed : 0L;
    }

    /// <summary>
    /// Multiplies in double so large products cannot wrap; a result below 1 or beyond long.MaxValue
    /// gives 0, meaning no estimate.
    /// </summary>
    private static long EstimateFileSize(long bitrateBytesPerSecond, int durationSec)
    {
      if (bitrateBytesPerSecond <= 0 || durationSec <= 0)
      {
        return 0L;
      }

      double estimated = (double)bitrateBytesPerSecond * durationSec;
      if (estimated < 1 || estimated >= (double)long.MaxValue)
      {
        return 0L;
      }

      return (long)estimated;
    }

    /// <summary>
    /// Parses "H:MM:SS" or "MM:SS" with an optional fraction, e.g. "1:30:15.500" gives 5415.5,
    /// rounded to 5416. Other part counts, totals of zero or below, and totals above int.MaxValue
    /// give 0.
    /// </summary>
    private static int ParseDuration(string value)
    {
      if (string.IsNullOrWhiteSpace(value))
      {
        return 0;
      }

      string[] parts = value.Trim().Split(':');
      if (parts.Length < 2 || parts.Length > 3)
      {
        return 0;
      }

      double hours = 0;
      double minutes;
      int offset = 0;
      if (parts.Length == 3)
      {
        // A field that fails to parse counts as 0 rather than rejecting the whole duration.
        double.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out hours);
        offset = 1;
      }

      double.TryParse(parts[offset], NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes);
      string secondsPart = parts[offset + 1];
      // Everything from an 'F' onward is cut from the seconds, so a frame-style fraction such as
      // "12F1/2" counts as 12 seconds.
      int fractionMark = secondsPart.IndexOf('F');
      if (fractionMark >= 0)
      {
        secondsPart = secondsPart.Substring(0, fractionMark);
      }

      double seconds;
      double.TryParse(secondsPart, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);

      double total = hours * 3600 + minutes * 60 + seconds;
      if (total <= 0 || total > int.MaxValue)
      {
        return 0;
      }

      return (int)Math.Round(total);
    }

    /// <summary>
    /// Uses "&amp;" when the control URL already has a query so its existing parameters survive;
    /// TryParseObjectUrl later removes only the added one.
    /// </summary>
    private static string BuildObjectUrl(string controlUrl, string objectId)
    {
      int queryStart = controlUrl.IndexOf('?');
      string separator = queryStart >= 0 ? "&" : "?";
      return controlUrl + separator +
        ObjectIdQueryName + "=" + Uri.EscapeDataString(objectId ?? string.Empty);
    }

    /// <summary>
    /// Splits the object-id parameter out of a URL and rebuilds the control URL from the remaining
    /// query parts in their original order. The name match ignores case, and if the parameter
    /// repeats, the last value wins.
    /// </summary>
    private static bool TryParseObjectUrl(string url, out string controlUrl, out string objectId)
    {
      controlUrl = null;
      objectId = null;

      if (string.IsNullOrWhiteSpace(url))
      {
        return false;
      }

      int queryStart = url.IndexOf('?');
      if (queryStart < 0)
      {
        return false;
      }

      string baseUrl = url.Substring(0, queryStart);
      string query = url.Substring(queryStart + 1);
      List<string> restParts = new List<string>();
      bool found = false;

      foreach (string part in query.Split('&'))
      {
        if (part.Length == 0)
        {
          continue;
        }

        int equals = part.IndexOf('=');
        string name = equals < 0 ? part : part.Substring(0, equals);
        if (name.Equals(ObjectIdQueryName, StringComparison.OrdinalIgnoreCase))
        {
          // A bare "dlnaObjectId" with no '=' yields an empty id, which is still treated as found.
          objectId = equals < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(equals + 1));
          found = true;
        }
        else
        {
          restParts.Add(part);
        }
      }

      // Without the parameter the URL is left to BuildNodes' other two attempts.
      if (!found)
      {
        return false;
      }

      controlUrl = restParts.Count > 0
        ? baseUrl + "?" + string.Join("&", restParts)
        : baseUrl;
      return true;
    }

    /// <summary>
    /// Asks for the direct children of one object with every property (Filter "*"). StartingIndex
    /// and RequestedCount are both 0, which in ContentDirectory means all children in one response.
    /// </summary>
    private static string BuildBrowseEnvelope(string objectId)
    {
      return
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
        "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\" s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">" +
        "<s:Body>" +
        "<u:Browse xmlns:u=\"" + ContentDirectoryServiceType + "\">" +
        "<ObjectID>" + EscapeXml(objectId) + "</ObjectID>" +
        "<BrowseFlag>BrowseDirectChildren</BrowseFlag>" +
        "<Filter>*</Filter>" +
        "<StartingIndex>0</StartingIndex>" +
        "<RequestedCount>0</RequestedCount>" +
        "<SortCriteria></SortCriteria>" +
        "</u:Browse>" +
        "</s:Body>" +
        "</s:Envelope>";
    }

    /// <summary>
    /// "&amp;" is replaced first so the entities added by the later replacements are not escaped a
    /// second time.
    /// </summary>
    private static string EscapeXml(string value)
    {
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }

      return value
        .Replace("&", "&amp;")
        .Replace("<", "&lt;")
        .Replace(">", "&gt;")
        .Replace("\"", "&quot;")
        .Replace("'", "&apos;");
    }

    /// <summary>
    /// Sends the Browse call with the quoted SOAPACTION header and a UTF-8 text/xml body, and
    /// returns the response body read as UTF-8 whatever charset it declares.
    /// </summary>
    private static string HttpPostSoap(string url, string soapEnvelope)
    {
      using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url))
      {
        request.Headers.TryAddWithoutValidation("SOAPACTION", "\"" + ContentDirectoryServiceType + "#Browse\"");
        ByteArrayContent content = new ByteArrayContent(Encoding.UTF8.GetBytes(soapEnvelope));
        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("text/xml")
        {
          CharSet = "utf-8"
        };
        request.Content = content;

        using (HttpResponseMessage response = _HttpClient.SendAsync(request).GetAwaiter().GetResult())
        {
          byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
          string text = Encoding.UTF8.GetString(body);

          // The body is read before the status check, but any non-success status throws with only
          // the code and reason phrase.
          if (!response.IsSuccessStatusCode)
          {
            throw new InvalidOperationException(
              "DLNA request failed: " + (int)response.StatusCode + " " + response.ReasonPhrase);
          }

          return text;
        }
      }
    }

    /// <summary>
    /// Fetches the device description with a plain GET; non-success statuses throw just as in
    /// HttpPostSoap.
    /// </summary>
    private static string HttpGet(string url)
    {
      using (HttpResponseMessage response = _HttpClient.GetAsync(url).GetAwaiter().GetResult())
      {
        byte[] buffer = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
        string text = Encoding.UTF8.GetString(buffer);

        if (!response.IsSuccessStatusCode)
        {
          throw new InvalidOperationException(
            "DLNA description request failed: " + (int)response.StatusCode + " " + response.ReasonPhrase);
        }

        return text;
      }
    }

    /// <summary>
    /// Elements are matched by local name so any namespace prefix works. A faultstring anywhere
    /// turns into an exception before Result is looked for.
    /// </summary>
    private static string ExtractBrowseResult(string responseBody)
    {
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.LoadXml(responseBody);

      XmlNode fault = doc.SelectSingleNode("//*[local-name()='faultstring']");
      if (fault != null)
      {
        throw new InvalidOperationException("DLNA error: " + fault.InnerText);
      }

      XmlNode result = doc.SelectSingleNode("//*[local-name()='Result']");
      if (result == null)
      {
        throw new InvalidOperationException("DLNA: Browse response does not contain Result");
      }

      // InnerText unescapes the Result text, giving the DIDL-Lite document as a string ready for
      // ParseDidl.
      return result.InnerText;
    }

    /// <summary>
    /// Reads a device description and returns the absolute control URL of the first
    /// ContentDirectory service, of any version, that names one.
    /// </summary>
    private static string ResolveControlUrlFromDescription(string descriptionUrl)
    {
      string xml = HttpGet(descriptionUrl);
      XmlDocument doc = new XmlDocument();
      doc.XmlResolver = null;
      doc.LoadXml(xml);

      string baseUrl = descriptionUrl;
      XmlNode urlBase = doc.SelectSingleNode("//*[local-name()='URLBase']");
      if (urlBase != null && !string.IsNullOrWhiteSpace(urlBase.InnerText))
      {
        // A URLBase element, when present, replaces the description URL as the base for relative
        // control URLs.
        baseUrl = urlBase.InnerText.Trim();
      }

      XmlNodeList services = doc.SelectNodes("//*[local-name()='service']");
      if (services != null)
      {
        foreach (XmlNode service in services)
        {
          XmlNode type = service.SelectSingleNode("./*[local-name()='serviceType']");
          if (type != null && type.InnerText.Trim().StartsWith(ContentDirectoryServicePrefix, StringComparison.OrdinalIgnoreCase))
          {
            XmlNode control = service.SelectSingleNode("./*[local-name()='controlURL']");
            if (control != null && !string.IsNullOrWhiteSpace(control.InnerText))
            {
              return ResolveUrl(baseUrl, control.InnerText.Trim());
            }
          }
        }
      }

      // Reached when no service has a ContentDirectory type with a non-blank controlURL;
      // BuildNodes lets this propagate to RequestList.
      throw new InvalidOperationException("DLNA: ContentDirectory service not found in device description");
    }
  }
}

/*
 * Resolves IPTV/M3U source URLs to remote addresses or to paths in the URL-source transponder
 * directory, and manages the "Local Copy of" files kept there. The shared instance _m is used
 * throughout. Save prunes copies whose source is no longer listed, and AddNewM3uFile registers a
 * new source on the URL tuner and persists the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;

using BaseTypes;
using OnlineTV;
using ElmeVex.Diseq;


namespace ElmeVex.bc {
public class M3uManager
{
  public static M3uManager _m = new M3uManager();

  public string GetRemoteUrl(CTransponderListID url)
  {
    var sr = url.Url;
    if (string.IsNullOrEmpty(sr)) return "";
    
    //M3u can be just url
    if (COnlineTvChannel.IsUrl(sr)) return sr;
    
    //if url starsts with '~', we ignore it now, probably, this is a peer ID
    if (sr[0] == '~') return "";
      
    // A drive-style path such as C:\lists\a.m3u is returned unchanged.
    if (sr.IndexOf(@":\") >= 0) {
      //Must be local file on hard disk
      return sr;
    }

    var ext = Path.GetExtension(sr);
    // A bare name gets the .m3u extension and the transponder directory, so "sports" becomes that
    // directory plus "sports.m3u".
    if (Path.GetExtension(sr) == "")
      sr += ".m3u";
    var localFileDirectoryName = CManager._m.m_TransponderList.GetTranspondersPath(ETunerTypes.eUrlSource);
    sr = localFileDirectoryName + sr;
    return sr;
  }

  public string GetLocalFileName(CTransponderListID url)
  {
    return MakeLocalFileNameForUrl(url.Url, true, false);
  } 

  public string GetLocalFileNameIncludeLocalFiles(string url)
  {
    return MakeLocalFileNameForUrl(url, true, true);
  }

  static string LOCAL_COPY_PREFIX = "Local Copy of ";
  public bool IsLocalCopy(string file)
  {
    // The prefix match ignores case.
    if (file.Length < LOCAL_COPY_PREFIX.Length)
      return false;
    else
      return file.Substring(0, LOCAL_COPY_PREFIX.Length).ToLower() == LOCAL_COPY_PREFIX.ToLower();
  }

  private string MakeLocalFileNameForUrl(string url, bool adddir, bool includeLocal)
  {
    // Unless includeLocal is set, a local file is used in place instead of a copied name.
    if (!includeLocal && ExchangeHub.FileFunctions.IsLocalFile(url))
      return url;

    string sr = LOCAL_COPY_PREFIX + url.Replace(':', '_').Replace('\\', '_').Replace('/', '_').Replace('?', '_').ToLower();
    if (adddir)
    {
      var dir = CManager._m.m_TransponderList.GetTranspondersPath(ETunerTypes.eUrlSource);
      sr = dir + sr;
    }
    return sr;
  }

  private void KillAllOldsFiler()
  {
    string localFileDirectoryName = CManager._m.m_TransponderList.GetTranspondersPath(ETunerTypes.eUrlSource);

    var fnames = new List<string>();
    var list = CManager._m.GetIptvSources();
    foreach(var tvs in list) {
      var url = tvs.Url;
      if (url != null) fnames.Add(MakeLocalFileNameForUrl(url, true, false).ToLower());
    }

    // Names are lowercased on both sides, so a copy is kept when any listed source maps to it;
    // failed deletions are ignored.
    foreach(string fname in Directory.GetFiles(localFileDirectoryName, LOCAL_COPY_PREFIX + "*")) {
      if (fnames.IndexOf(fname.ToLower()) < 0)
        try { File.Delete(fname); }
        catch {}
    }
  }

  public void Save()
  {
    KillAllOldsFiler();
  }

  private TvSourceNode FindTvSourceNodeForUrl(CTuner tuner, string url)
  {
    var tps = new List<TvSourceNode>();
    tuner.GetScanPoints(tps, false);
    url = url.ToLower();
    foreach(var tvs in tps) {
      var tn = tvs.IptvUrl;
      // URLs are compared case-insensitively, and sources without an IPTV URL are skipped.
      if (!string.IsNullOrEmpty(tn) && tn.ToLower() == url) return tvs;
    }

    return null;
  }




  public TvSourceNode AddNewM3uFile(string url)
  {
    CTuner tuner = CManager._m.GetTunerByType(ETunerTypes.eUrlSource);
    if (tuner == null) return null;

    var res = FindTvSourceNodeForUrl(tuner, url);
    if (res == null) {
      //not in the list, so add it
      var tn = new CUrlSource(tuner);
      tn.Caption = url;
      tn.Url = url;
      // Appends the source at the next port index, then saves so that the tree includes it.
      int portIdx = tuner.GetPortCount();
      tuner.SetPort(portIdx, tn);
      

      CManager._m.SaveTree(null);

      // The node is fetched again through GetScanPoints instead of returning tn, so the result is
      // null if the new source is not listed there.
      res = FindTvSourceNodeForUrl(tuner, url);
    }
    return res;
  }
}
}

/*
 * Keeps the selected main-window skin name, read from and written to the "MainTVWindow"/"Skin" ini
 * entry, and sorts it into no skin, a ProgTV skin (any name starting with "ProgTV") or a skin
 * file. Init must run before the name is used: it normalizes the stored value and then installs
 * the improver matching the resulting type. SetGuiSkin replaces the name and persists it at once.
 * The remaining helpers map between config keys and paths under the Skins folder of the root path,
 * and list the skin files that can be offered for selection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using IxroTor.Tools;
using Skin = DaldeRix.Skins.Skin;
using SkinProgressBar = DaldeRix.Skins.SkinProgressBar;
using UIC.Actions;
using CPC.Managers;

namespace ElmeVex.Improvers
{
  class MainFormSkinOptions
  {
    private const string ProgTV_SKIN_NAME = "ProgTV";

    public enum ESkinType
    {
      None,
      ProgTV,
      XSkin
    }

    public static ESkinType SkinType
    {
      get
      {
        // Computed from _SkinName on every read, so it follows SetGuiSkin and Init's normalization
        // immediately.
        if (_SkinName == "")
          return ESkinType.None;
        else if (IsProgTVType(_SkinName))
          return ESkinType.ProgTV;
        else
          return ESkinType.XSkin;
      }
    }

    public static bool IsProgTVType(string s)
    {
      // Case-sensitive prefix test: "ProgTV" and "ProgTV#Dark" match, "progtv" does not; the
      // length check keeps Substring from throwing on shorter names.
      return (s.Length >= ProgTV_SKIN_NAME.Length && s.Substring(0, ProgTV_SKIN_NAME.Length) == ProgTV_SKIN_NAME);
    }

    public static bool IsProgTVGoodForColorScheme(string s)
    {
      // Only the bare "ProgTV" entry qualifies, not a combined "ProgTV#name".
      return (s == ProgTV_SKIN_NAME);
    }

    private static string _SkinName = "";
    public static string SkinName
    {
        get
        {
            return _SkinName;
        }
    }

    public static string NEW_SKIN_EXT = ".xskinz";
    public static string OLD_SKIN_EXT = ".xskin";

    public static bool HasSkinExtension(string fileName)
    {
      string ext = Path.GetExtension(fileName);
      // Path.GetExtension yields only the last extension, compared case-insensitively, so
      // "a.b.XSKINZ" matches.
      return string.Equals(ext, OLD_SKIN_EXT, StringComparison.OrdinalIgnoreCase) ||
             string.Equals(ext, ".json", StringComparison.OrdinalIgnoreCase) ||
             string.Equals(ext, NEW_SKIN_EXT, StringComparison.OrdinalIgnoreCase) ||
             string.Equals(ext, ".skinz", StringComparison.OrdinalIgnoreCase);
    }
    
    public static void Init()
    {
      // Only the file name part of the stored value is kept; any directory is dropped.
      _SkinName = Path.GetFileName(ElmeVex.CMyOptions.ProgDVB_Ini.ReadString("MainTVWindow", "Skin", "Skin1.xskinz"));
      // "Default" and "No skin" in any letter case mean no skin; SetGuiSkin stores "No skin" for
      // an empty name.
      if (_SkinName.ToLower() == "default") _SkinName = "";
      if (_SkinName.ToLower() == "no skin") _SkinName = "";

      if (!IsProgTVType(_SkinName) && !string.IsNullOrEmpty(_SkinName))
      {
        string path = Path.Combine(GetSkinsFolder(), _SkinName);
        string ext = Path.GetExtension(_SkinName);
        // A bare name such as "Sunny" gets .xskinz if Sunny.xskinz exists, otherwise .xskin, even
        // when neither file exists.
        if (ext == "")
        {
          if (File.Exists(path + NEW_SKIN_EXT)) _SkinName += NEW_SKIN_EXT;
          else if (File.Exists(path + OLD_SKIN_EXT)) _SkinName += OLD_SKIN_EXT;
          else _SkinName += OLD_SKIN_EXT; /* default */
        }
        else
        {
          string fileName = Path.Combine(GetSkinsFolder(), _SkinName);
          // A missing "Sunny.xskin" becomes "Sunny.xskinz" without checking that this file exists
          // either.
          if (!File.Exists(fileName))
          {
            // File wanted not found
            _SkinName = Path.GetFileNameWithoutExtension(_SkinName) + ".xskinz";
          }
        }

      }
      // Must follow the normalization above, because SkinType is derived from _SkinName.
      switch (SkinType)
      {
        case ESkinType.None:
          ImproverBase._m = new NoSkinImprover();
          break;
        case ESkinType.ProgTV:
          ImproverBase._m = new ProgTVSkinNoSkinImprover();
          break;
        case ESkinType.XSkin:
          ImproverBase._m = new XSkinFileImprover();
          break;
      }
    }

    private static string CombineSkinFileName(string s)
    {
      return "ProgTV#" + s;
    }

    private static string ExtractSkinFileName(string s)
    {
      // Returns the text after the first '#', e.g. "ProgTV#Dark" gives "Dark"; without '#' it
      // returns "".
      int i = s.IndexOf('#');
      if (i < 0) return "";
      else return s.Substring(i + 1);
    }

    public static void AddProgTVSkinsToList(Dictionary<string, string> filename2name)
    {
      Dictionary<string, string> fl = SkinManager.GetSkinsList();
      foreach (KeyValuePair<string, string> fn in fl)
      {
        // An empty key stands for the bare ProgTV entry and uses Add, which throws if "ProgTV" is
        // already present, while the other entries overwrite through the indexer.
        if (fn.Key == "")
          filename2name.Add(ProgTV_SKIN_NAME, ProgTV_SKIN_NAME);
        else
          filename2name[CombineSkinFileName(Path.GetFileNameWithoutExtension(fn.Key))] = (ProgTV_SKIN_NAME + "\\" + fn.Value);
      }
    }

    public static void SetGuiSkin(string name)
    {
      _SkinName = name;
      ElmeVex.CMyOptions.ProgDVB_Ini.WriteString("MainTVWindow", "Skin", _SkinName == "" ? "No skin" : _SkinName);

      if (IsProgTVType(name))
      {
        // "ProgTV#Dark" yields "Dark.progtvskin".
        UIC.Options.SkinFileName = ExtractSkinFileName(name) + ".progtvskin";
      }
    }

    /// <summary>
    /// Any file stored inside Skins folder
    /// </summary>
    private static string GetSkinsFolder()
    {
      return Path.Combine(new[] { Path.Combine(CMyOptions.GetMyRootPath(), "Skins") });
    }

    /// <summary>
    /// Config key: bare filename for legacy skins, or the folder name
    /// for skins stored as Skins/&lt;key&gt;/skin.json.
    /// </summary>
    public static string GetSkinKey(string fileName)
    {
      if (string.IsNullOrEmpty(fileName)) return "";

      string skinsRoot = Path.GetFullPath(GetSkinsFolder());
      // The trailing separator stops a sibling folder such as "SkinsOld" from matching the prefix
      // and leaves rel without a leading separator.
      if (!skinsRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
        skinsRoot += Path.DirectorySeparatorChar;

      string full = Path.GetFullPath(fileName);
      if (full.StartsWith(skinsRoot, StringComparison.OrdinalIgnoreCase))
      {
        string rel = full.Substring(skinsRoot.Length);
        // Skins/Dark/skin.json gives "Dark"; Skins/Sub/a.xskin keeps the relative "Sub\a.xskin"; a
        // file outside Skins gives only its file name.
        if (string.Equals(Path.GetFileName(rel), "skin.json", StringComparison.OrdinalIgnoreCase))
        {
          string dir = Path.GetDirectoryName(rel);
          if (!string.IsNullOrEmpty(dir)) return dir;
        }
        return rel;
      }

      return Path.GetFileName(full);
    }

    /// <summary>
    /// Resolves a stored skin key to a path (legacy file or directory skin.json).
    /// </summary>
    public static string GetSkinPath(string key)
    {
      if (string.IsNullOrEmpty(key)) return "";
      string skinsFolder = GetSkinsFolder();
      // Keys with a known extension are joined to the folder directly, without an existence check.
      if (HasSkinExtension(key)) return Path.Combine(skinsFolder, key);

      // A bare key resolves to Skins/key.xskin if present, then Skins/key/skin.json, and otherwise
      // falls back to the .xskin path even though it is missing.
      string xskin = Path.Combine(skinsFolder, key + ".xskin");
      if (File.Exists(xskin)) return xskin;

      string json = Path.Combine(Path.Combine(skinsFolder, key), "skin.json");
      if (File.Exists(json)) return json;

      return xskin;
    }

    public static string GetFileNameOfSkin()
    {
      // No skin and ProgTV skins have no file, so both give "".
      return SkinType == ESkinType.XSkin
        ? GetSkinPath(SkinName)
        : "";
    }

    public static string[] GetSkinsFiles()
    {
      // Any failure, such as a missing Skins folder, returns an empty array instead of a partial
      // list.
      try
      {
        // Any file stored inside Skins folder
        string sSkinsFolder = GetSkinsFolder();
        List<string> lskins = new List<string>();

        // Do not offer a legacy <Name>.xskin together with its <Name>.xskinz replacement.
        HashSet<string> xskinzNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (string xz in Directory.GetFiles(sSkinsFolder, "*.xskinz"))
          xskinzNames.Add(Path.GetFileNameWithoutExtension(xz));

        foreach (string xskinFile in Directory.GetFiles(sSkinsFolder, "*.xskin"))
        {
          // Only suppress the legacy file while it is clearly the stock
          // installer copy (same byte size).
          if (IsOldInstallerSkinReplacedByXskinz(xskinFile, xskinzNames))
            continue;
          lskins.Add(xskinFile);
        }
        foreach (string ext in new[] { "*.json", "*.xskinz", "*.skinz" })
          lskins.AddRange(Directory.GetFiles(sSkinsFolder, ext));
        // Only direct subfolders holding a skin.json are added.
        foreach (string dir in Directory.GetDirectories(sSkinsFolder))
        {
          string json = Path.Combine(dir, "skin.json");
          if (File.Exists(json)) lskins.Add(json);
        }

        return lskins.ToArray();
      }
      catch
      {
      }
      return new string[0];
    }

    // Byte size of the legacy <Name>.xskin files shipped by stock installers.
    private static readonly Dictionary<string, long> OldInstallerSkinSizes =
      new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
      {
        { "Minimal", 3145842 },
        { "Skin1", 2872286 },
        { "Sunny", 4084230 },
        { "Winamp Style", 3639652 },
        { "windows 8", 5379676 },
        { "WMP 11", 3748046 },
      };

    private static bool IsOldInstallerSkinReplacedByXskinz(string xskinPath, HashSet<string> xskinzNames)
    {
      string name = Path.GetFileNameWithoutExtension(xskinPath);
      // A legacy file is hidden only when a same-named .xskinz exists and its size equals the
      // table entry; an unknown name or an error while reading the size keeps it listed.
      if (!xskinzNames.Contains(name)) return false;

      long installerSize;
      if (!OldInstallerSkinSizes.TryGetValue(name, out installerSize)) return false;

      try
      {
        return new FileInfo(xskinPath).Length == installerSize;
      }
      catch
      {
        return false;
      }
    }
  }
}

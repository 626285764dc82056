/*
 * Holds an equalizer preset (a name, a pre-amp value and ten band values) and converts it to and
 * from a one-line text form. The static helpers load and save a list of presets as one line each
 * in presets.txt. Loading prefers the application data folder and falls back to the root path.
 * Saving writes to the application data folder, and exceptions during file access are swallowed.
 */
using System;
using System.Collections.Generic;

namespace ElmeVex.bc
{
	/// <summary>
	/// EqualizerPreset
	/// </summary>
	public class EqualizerPreset
	{
		#region Fields

		public string m_Name = "no name";
		public int m_PreAmp;
		public int[] m_Band = new int[10];

		#endregion


    #region IO presets

    public string GetAsString()
    {
      // For example, name Rock, pre-amp 3 and bands 0 to 9 give "Rock":3:0,1,2,3,4,5,6,7,8,9 with
      // quotes around Rock.
      return string.Format("\"{0}\":{1}:{2},{3},{4},{5},{6},{7},{8},{9},{10},{11}",
        m_Name, m_PreAmp,
        m_Band[0], m_Band[1], m_Band[2], m_Band[3], m_Band[4],
        m_Band[5], m_Band[6], m_Band[7], m_Band[8], m_Band[9]
        );
    }

    public bool SetFromString(string s)
    {
      int aPos = s.IndexOf('\"');
      if (aPos < 0) return false;
      int aPos2 = s.IndexOf('\"', aPos + 1);
      if (aPos2 < 0) return false;

      // The name is the text between the first two double quotes, and the pre-amp is the text
      // between the next two colons.
      m_Name = s.Substring(aPos + 1, aPos2 - aPos - 1);
      aPos = s.IndexOf(':', aPos2 + 1);
      if (aPos < 0) return false;
      aPos2 = s.IndexOf(':', aPos + 1);
      if (aPos2 < 0) return false;

      m_PreAmp = Tools.MyStrings.SafeToInt(s.Substring(aPos + 1, aPos2 - aPos - 1));

      string ss = s.Substring(aPos2 + 1, s.Length - aPos2 - 1);
      string[] aList;
      aList = ss.Split(new char[] { ',' });
      // Fields assigned before a later return false keep their new values.
      if (aList.Length != 10) return false;

      for (int a = 0; a != 10; a++)
      {
        m_Band[a] = Tools.MyStrings.SafeToInt(aList[a]);
      }

      return true;
    }

    static string GetPresetsFileName(bool load)
    {
      // The root path copy is read only when no presets file exists in the application data
      // folder.
      if (load && !System.IO.File.Exists(CMyOptions.GetApplicationDataPath() + "presets.txt"))
        return CMyOptions.GetMyRootPath() + "presets.txt";
      else
        return CMyOptions.GetApplicationDataPath() + "presets.txt";
    }

    public static bool LoadPresets(IList<EqualizerPreset> list)
    {
      list.Clear();

      try
      {
        string aFName = GetPresetsFileName(true);
        // A missing file counts as success and leaves the list empty.
        if (!System.IO.File.Exists(aFName)) return true;

        string[] aa = System.IO.File.ReadAllLines(aFName);
        for (int a = 0; a < aa.Length; a++)
        {
          EqualizerPreset aEP = new EqualizerPreset();
          // Lines that fail to parse are skipped.
          if (aEP.SetFromString(aa[a]))
            list.Add(aEP);
        }
      }
      catch { }

      // This also returns true after an exception, keeping the presets added before it.
      return true;
    }

    public static void SavePresets(IList<EqualizerPreset> list)
    {
      string aFName = GetPresetsFileName(false);
      try
      {
        string[] aa = new string[list.Count];
        for (int a = 0; a < list.Count; a++)
        {
          aa[a] = list[a].GetAsString();
        }

        System.IO.File.WriteAllLines(aFName, aa);
      }
      catch { }
    }
    #endregion
	}
}

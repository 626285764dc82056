/*
 * Reads and writes interface settings in the "ProgTV" section of the program's shared ini file
 * through static helpers. The theme file name is stored as a short path and returned as a long
 * path. The main form display rectangle is parsed from the ini once and then cached in a static
 * field.
 */
using System;
using Tools;
using System.IO;
using System.Drawing;
using PritaRio;
using ElmeVex.bc.Options;
using System.Windows.Forms;



namespace ElmeVex.bc.Options
{
    public class AppBasic
    {   

        public static string ThemesPath = "Themes";
        private static string ReadString(string Section, string name, string def)
        {
            return CMyOptions.ProgDVB_Ini.ReadString(Section, name, def);
        }
      
        private static void WriteString(string Section, string name, string def)
        {
            CMyOptions.ProgDVB_Ini.WriteString(Section, name, def);
        }
        
        /// <summary>
        /// Returns "" when the setting is empty or the file no longer exists, so callers get either
        /// an existing path or an empty string.
        /// </summary>
        public static string ThemeFileName
        {
            get
            {
                String FileName = ReadString("ProgTV", "ThemeFileName", "");
                FileName = CMyOptions.GetLongPath(FileName);
                if (!string.IsNullOrEmpty(FileName) && System.IO.File.Exists(FileName)) return FileName;
                return "";
            }
            set
            {
                // Stored as a short path; the getter expands it again with GetLongPath.
                WriteString("ProgTV", "ThemeFileName", CMyOptions.GetShortPath(value));
            }
        }
        private string RectToString(Rectangle r)
        {
            return string.Format("{0},{1},{2},{3}", r.Left, r.Top, r.Width, r.Height);
        }
        private void FromLine(Form form,string line)
        {
            string[] s = line.Split(new char[] { ',' });
            if (line != null && s.Length == 4)
            {
                Rectangle rDisplay = new Rectangle(MyStrings.SafeToInt(s[0]), MyStrings.SafeToInt(s[1]), MyStrings.SafeToInt(s[2]), MyStrings.SafeToInt(s[3]));

            }
        }

        public static Rectangle CurrentProgTvMainFormDisplay = Rectangle.Empty; 

        private static bool  _bProgTvMainFormDisplayLoaded = false;
        private static Rectangle _ProgTvMainFormDisplay = Rectangle.Empty; 
        public static Rectangle ProgTvMainFormDisplay
        {
            get
            {
                // The flag is set before parsing, so the ini is read only once per process even if
                // the value is missing or malformed; in that case Rectangle.Empty stays.
                if (!_bProgTvMainFormDisplayLoaded)
                {
                    _bProgTvMainFormDisplayLoaded = true;
                    string str = ReadString("ProgTV", "MainFormDisplay", "");
                    if (!string.IsNullOrEmpty(str))
                    {
                        string[] ss = str.Split(new char[] { ',' });
                        // Expects exactly four comma-separated numbers, left,top,width,height:
                        // "10,20,800,600" gives a rectangle at (10,20) sized 800 by 600. Any other
                        // count leaves the cached value unchanged.
                        if (ss.Length == 4)
                        {
                            _ProgTvMainFormDisplay = new Rectangle(MyStrings.SafeToInt(ss[0]), MyStrings.SafeToInt(ss[1]),
                                MyStrings.SafeToInt(ss[2]), MyStrings.SafeToInt(ss[3]));
                        }
                    }
                }
                return _ProgTvMainFormDisplay;
            }
            set
            {
                // Updates the cache and writes the same four-field format straight to the ini.
                _ProgTvMainFormDisplay = value;
                string line = string.Format("{0},{1},{2},{3}", value.Left, value.Top, value.Width, value.Height);
                WriteString("ProgTV", "MainFormDisplay", line);
            }
        }
    }

}

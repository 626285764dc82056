/*
 * Holds a renderer's display settings as typed parameters (font, color, int, bool) keyed by EID,
 * and converts them to and from "name=value" lines in preset files. Static hashtables, filled
 * lazily by MakeHashTable, map setting names to ids (exact and lowercased), ids back to names, and
 * ids to their types. A preset file is split into sections, each starting with a header line
 * "=listtype=id[=theme]=caption" and followed by its value lines. Init sets the main file path and
 * derives a ".User.txt" file beside it; EnumPresets lists captions from both, LoadPreset reads the
 * user file first, and SavePreset writes only to the user file. Theme-specific sections are chosen
 * using the current light or dark theme.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;

namespace ElmeVex.UiEpg.EpgRenderers
{
    /// <summary>
    /// An instance owns one ordered parameter list plus the list type, which decides whether it is
    /// saved under a "grid" or a "list" header. It is created either from a render, which fills it
    /// through GetParameters, or privately by LoadPresetFile before SetFromText fills it.
    /// </summary>
    public class RParams : IDisposable
    {
        #region enums
        /// <summary>
        /// Files store the names from m_IDNames, not these numbers. Those names match the enum
        /// names except ChannelNumberFont, which is stored as "ChannelNumber". The 100 values carry
        /// no prefix and the 200 values carry the Grid_ prefix.
        /// </summary>
        public enum EID
        {
            FolderFont = 100,
            FolderColor = 101,
            FolderBackColor = 102,
            ChannelFontColor = 103,
            ChannelFont = 104,
            ChannelNumberFont = 105,
            SpaceHeight = 106,
            BackColor = 107,
            BorderColor = 108,
            CurrentEventBackColor = 109,
            CurrentEventInFocusBackColor = 110,
            TimeFont = 111,
            TimeColor = 112,
            CaptionFont = 113,
            CaptionColor = 114,
            DesctiptionFont = 115,
            DescriptionColor = 116,
            AdditionDesctiptionFont = 117,
            AdditionDescriptionColor = 118,
            RecordMarkLineWidth = 119,
            RecordMarkLineColor = 120,
            ReminderMarkLineWidth = 121,
            ReminderMarkLineColor = 122,
            ArchiveMarkLineWidth = 123,
            ArchiveMarkLineColor = 124,
            bShowProgramsDuration = 125,

            Grid_ContentBackColor = 200,
            Grid_ContentTextColor = 201,
            Grid_Font = 202,
            Grid_BackColor = 203,
            Grid_ForegroundColor = 204,
            Grid_ActiveBackColor = 205,
            Grid_ActiveForegroundColor = 206,
            Grid_RecordBackColor = 207,
            Grid_RecordForegroundColor = 208,
            Grid_ActiveRecordBackColor = 209,
            Grid_ActiveRecordForegroundColor = 210,
            Grid_ReminderBackColor = 211,
            Grid_ReminderForegroundColor = 212,
            Grid_ActiveReminderBackColor = 213,
            Grid_ActiveReminderForegroundColor = 214,
            Grid_SelectedBackColor = 215,
            Grid_SelectedForegroundColor = 216,
            Grid_SelectedRecordBackColor = 217,
            Grid_SelectedRecordForegroundColor = 218,
            Grid_SelectedReminderBackColor = 219,
            Grid_SelectedReminderForegroundColor = 220,
            Grid_SpaceColor = 221,
            Grid_LineColor = 222,
            Grid_DescriptionBackColor = 223,
            Grid_DescriptionTextColor = 224,
            Grid_TimeScaleHeight = 225,
            Grid_TimeScaleFont = 226,
            Grid_TimeScaleDateFont = 227,
            Grid_TimeScaleBackColor = 228,
            Grid_TimeScaleForegroundColor = 229,
            Grid_TimeScaleLineColor = 230,
            Grid_TimeScaleCurTimeLineColor = 231,
            Grid_ChNamesFont = 232,
            Grid_ChNamesBackColor = 233,
            Grid_ChNamesForegroundColor = 234,
            Grid_ChNamesCurrentBackColor = 235,
            Grid_ChNamesCurrentForegroundColor = 236,
        }
        /// <summary>
        /// The type picks both the cast in WriteValueToString and the parser in
        /// ReadValueFromString, so it must match the runtime type of Parameter.Value.
        /// </summary>
        public enum EType
        {
            Font,
            Color,
            Int,
            Bool,
        }
        /// <summary>
        /// Maps to the lowercase section type "grid" or "list" used in preset headers.
        /// </summary>
        public enum EListType
        {
            Grid,
            List,
        }
        #endregion

        #region class Parameter
        /// <summary>
        /// Value is expected to be a Font, Color, int or bool as Type says. WriteValueToString
        /// casts it by Type, so a mismatch throws InvalidCastException while the preset text is
        /// built.
        /// </summary>
        public class Parameter
        {
            public EID ID;
            public EType Type;
            public Object Value;
            public Parameter(EID id, EType type, Object v)
            {
                ID = id; Type = type; Value = v;
            }
        }
        #endregion


        #region HashTables
        /// <summary>
        /// Exact setting name to EID. It is the source from which m_IDLowNames and m_NamesID are
        /// derived.
        /// </summary>
        private static Hashtable m_IDNames = new Hashtable();
        /// <summary>
        /// Lowercased name to EID, used by SetFromText so names in files match regardless of case.
        /// </summary>
        private static Hashtable m_IDLowNames = new Hashtable();
        /// <summary>
        /// EID back to its file name, used by GetText when writing.
        /// </summary>
        private static Hashtable m_NamesID = new Hashtable();
        /// <summary>
        /// EID to EType. It is filled separately from the name tables, so a new EID must be added
        /// to both m_IDNames and m_IDTypes.
        /// </summary>
        private static Hashtable m_IDTypes = new Hashtable();
        /// <summary>
        /// Created on the first ParseToFloat call and reused afterwards.
        /// </summary>
        private static System.Globalization.NumberFormatInfo g_NumberFormatInfo = null;
        #endregion
        #region Constructors
        /// <summary>
        /// Any render type other than ERender.Grid is treated as a list. GetParameters is handed
        /// this instance to fill after ListType is set.
        /// </summary>
        public RParams(BaseEpgRender render)
        {
            ListType = render.GetRenderType() == ERender.Grid ? EListType.Grid : EListType.List;
            render.GetParameters(this);
        }
        /// <summary>
        /// Used only when loading a preset; the list stays empty until SetFromText runs.
        /// </summary>
        private RParams(EListType t)
        {
            ListType = t;
        }
        #endregion


        /// <summary>
        /// Keeps insertion order; GetText writes entries in this order, and SavePreset sorts the
        /// resulting lines afterwards.
        /// </summary>
        public List<Parameter> List = new List<Parameter>();
        private EListType ListType;

        #region public
        /// <summary>
        /// Builds the static tables on first use. Entries are appended without merging, so adding
        /// the same id twice keeps both, and GetText writes both lines.
        /// </summary>
        public void AddP(EID id, EType type, Object v)
        {
            if (m_IDTypes.Count == 0) MakeHashTable();
            if ((EType)m_IDTypes[id] != type)
            {
            }
            List.Add(new Parameter(id, type, v));
        }
        #endregion

        #region private

        /// <summary>
        /// Clears and refills all four tables, so calling it again rebuilds them from the lists
        /// below.
        /// </summary>
        private static void MakeHashTable()
        {
            m_IDNames.Clear();
            m_IDNames.Add("FolderFont", EID.FolderFont);
            m_IDNames.Add("FolderColor", EID.FolderColor);
            m_IDNames.Add("FolderBackColor", EID.FolderBackColor);
            m_IDNames.Add("ChannelFontColor", EID.ChannelFontColor);
            m_IDNames.Add("ChannelFont", EID.ChannelFont);
            // The stored name is "ChannelNumber", not the enum name; existing preset files depend
            // on this spelling.
            m_IDNames.Add("ChannelNumber", EID.ChannelNumberFont);
            m_IDNames.Add("SpaceHeight", EID.SpaceHeight);
            m_IDNames.Add("BackColor", EID.BackColor);
            m_IDNames.Add("BorderColor", EID.BorderColor);
            m_IDNames.Add("CurrentEventBackColor", EID.CurrentEventBackColor);
            m_IDNames.Add("CurrentEventInFocusBackColor", EID.CurrentEventInFocusBackColor);
            m_IDNames.Add("TimeFont", EID.TimeFont);
            m_IDNames.Add("TimeColor", EID.TimeColor);
            m_IDNames.Add("CaptionFont", EID.CaptionFont);
            m_IDNames.Add("CaptionColor", EID.CaptionColor);
            m_IDNames.Add("DesctiptionFont", EID.DesctiptionFont);
            m_IDNames.Add("DescriptionColor", EID.DescriptionColor);
            m_IDNames.Add("AdditionDesctiptionFont", EID.AdditionDesctiptionFont);
            m_IDNames.Add("AdditionDescriptionColor", EID.AdditionDescriptionColor);
            m_IDNames.Add("RecordMarkLineWidth", EID.RecordMarkLineWidth);
            m_IDNames.Add("RecordMarkLineColor", EID.RecordMarkLineColor);
            m_IDNames.Add("ReminderMarkLineWidth", EID.ReminderMarkLineWidth);
            m_IDNames.Add("ReminderMarkLineColor", EID.ReminderMarkLineColor);
            m_IDNames.Add("ArchiveMarkLineWidth", EID.ArchiveMarkLineWidth);
            m_IDNames.Add("ArchiveMarkLineColor", EID.ArchiveMarkLineColor);
            m_IDNames.Add("bShowProgramsDuration", EID.bShowProgramsDuration);

            m_IDNames.Add("Grid_ContentBackColor", EID.Grid_ContentBackColor);
            m_IDNames.Add("Grid_ContentTextColor", EID.Grid_ContentTextColor);
            m_IDNames.Add("Grid_Font", EID.Grid_Font);
            m_IDNames.Add("Grid_BackColor", EID.Grid_BackColor);
            m_IDNames.Add("Grid_ForegroundColor", EID.Grid_ForegroundColor);
            m_IDNames.Add("Grid_ActiveBackColor", EID.Grid_ActiveBackColor);
            m_IDNames.Add("Grid_ActiveForegroundColor", EID.Grid_ActiveForegroundColor);
            m_IDNames.Add("Grid_RecordBackColor", EID.Grid_RecordBackColor);
            m_IDNames.Add("Grid_RecordForegroundColor", EID.Grid_RecordForegroundColor);
            m_IDNames.Add("Grid_ActiveRecordBackColor", EID.Grid_ActiveRecordBackColor);
            m_IDNames.Add("Grid_ActiveRecordForegroundColor", EID.Grid_ActiveRecordForegroundColor);
            m_IDNames.Add("Grid_ReminderBackColor", EID.Grid_ReminderBackColor);
            m_IDNames.Add("Grid_ReminderForegroundColor", EID.Grid_ReminderForegroundColor);
            m_IDNames.Add("Grid_ActiveReminderBackColor", EID.Grid_ActiveReminderBackColor);
            m_IDNames.Add("Grid_ActiveReminderForegroundColor", EID.Grid_ActiveReminderForegroundColor);
            m_IDNames.Add("Grid_SelectedBackColor", EID.Grid_SelectedBackColor);
            m_IDNames.Add("Grid_SelectedForegroundColor", EID.Grid_SelectedForegroundColor);
            m_IDNames.Add("Grid_SelectedRecordBackColor", EID.Grid_SelectedRecordBackColor);
            m_IDNames.Add("Grid_SelectedRecordForegroundColor", EID.Grid_SelectedRecordForegroundColor);
            m_IDNames.Add("Grid_SelectedReminderBackColor", EID.Grid_SelectedReminderBackColor);
            m_IDNames.Add("Grid_SelectedReminderForegroundColor", EID.Grid_SelectedReminderForegroundColor);
            m_IDNames.Add("Grid_SpaceColor", EID.Grid_SpaceColor);
            m_IDNames.Add("Grid_LineColor", EID.Grid_LineColor);
            m_IDNames.Add("Grid_DescriptionBackColor", EID.Grid_DescriptionBackColor);
            m_IDNames.Add("Grid_DescriptionTextColor", EID.Grid_DescriptionTextColor);
            m_IDNames.Add("Grid_TimeScaleHeight", EID.Grid_TimeScaleHeight);
            m_IDNames.Add("Grid_TimeScaleFont", EID.Grid_TimeScaleFont);
            m_IDNames.Add("Grid_TimeScaleDateFont", EID.Grid_TimeScaleDateFont);
            m_IDNames.Add("Grid_TimeScaleBackColor", EID.Grid_TimeScaleBackColor);
            m_IDNames.Add("Grid_TimeScaleForegroundColor", EID.Grid_TimeScaleForegroundColor);
            m_IDNames.Add("Grid_TimeScaleLineColor", EID.Grid_TimeScaleLineColor);
            m_IDNames.Add("Grid_TimeScaleCurTimeLineColor", EID.Grid_TimeScaleCurTimeLineColor);
            m_IDNames.Add("Grid_ChNamesFont", EID.Grid_ChNamesFont);
            m_IDNames.Add("Grid_ChNamesBackColor", EID.Grid_ChNamesBackColor);
            m_IDNames.Add("Grid_ChNamesForegroundColor", EID.Grid_ChNamesForegroundColor);
            m_IDNames.Add("Grid_ChNamesCurrentBackColor", EID.Grid_ChNamesCurrentBackColor);
            m_IDNames.Add("Grid_ChNamesCurrentForegroundColor", EID.Grid_ChNamesCurrentForegroundColor);

            m_IDLowNames.Clear();
            m_NamesID.Clear();
            // Derives the two other lookups from m_IDNames; Hashtable.Add throws ArgumentException
            // if two names differ only by case or two names share an id.
            foreach (String s in m_IDNames.Keys)
            {
                EID id = (EID)m_IDNames[s];
                m_IDLowNames.Add(s.ToLower(), id);
                m_NamesID.Add(id, s);
            }

            m_IDTypes.Clear();
            m_IDTypes.Add(EID.FolderFont, EType.Font);
            m_IDTypes.Add(EID.FolderColor, EType.Color);
            m_IDTypes.Add(EID.FolderBackColor, EType.Color);
            m_IDTypes.Add(EID.ChannelFontColor, EType.Color);
            m_IDTypes.Add(EID.ChannelFont, EType.Font);
            m_IDTypes.Add(EID.ChannelNumberFont, EType.Font);
            m_IDTypes.Add(EID.SpaceHeight, EType.Int);
            m_IDTypes.Add(EID.BackColor, EType.Color);
            m_IDTypes.Add(EID.BorderColor, EType.Color);
            m_IDTypes.Add(EID.CurrentEventBackColor, EType.Color);
            m_IDTypes.Add(EID.CurrentEventInFocusBackColor, EType.Color);
            m_IDTypes.Add(EID.TimeFont, EType.Font);
            m_IDTypes.Add(EID.TimeColor, EType.Color);
            m_IDTypes.Add(EID.CaptionFont, EType.Font);
            m_IDTypes.Add(EID.CaptionColor, EType.Color);
            m_IDTypes.Add(EID.DesctiptionFont, EType.Font);
            m_IDTypes.Add(EID.DescriptionColor, EType.Color);
            m_IDTypes.Add(EID.AdditionDesctiptionFont, EType.Font);
            m_IDTypes.Add(EID.AdditionDescriptionColor, EType.Color);
            m_IDTypes.Add(EID.RecordMarkLineWidth, EType.Int);
            m_IDTypes.Add(EID.RecordMarkLineColor, EType.Color);
            m_IDTypes.Add(EID.ReminderMarkLineWidth, EType.Int);
            m_IDTypes.Add(EID.ReminderMarkLineColor, EType.Color);
            m_IDTypes.Add(EID.ArchiveMarkLineWidth, EType.Int);
            m_IDTypes.Add(EID.ArchiveMarkLineColor, EType.Color);
            m_IDTypes.Add(EID.bShowProgramsDuration, EType.Bool);

            m_IDTypes.Add(EID.Grid_ContentBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ContentTextColor, EType.Color);
            m_IDTypes.Add(EID.Grid_Font, EType.Font);
            m_IDTypes.Add(EID.Grid_BackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ActiveBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ActiveForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_RecordBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_RecordForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ActiveRecordBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ActiveRecordForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ReminderBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ReminderForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ActiveReminderBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ActiveReminderForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SelectedBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SelectedForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SelectedRecordBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SelectedRecordForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SelectedReminderBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SelectedReminderForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_SpaceColor, EType.Color);
            m_IDTypes.Add(EID.Grid_LineColor, EType.Color);
            m_IDTypes.Add(EID.Grid_DescriptionBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_DescriptionTextColor, EType.Color);
            m_IDTypes.Add(EID.Grid_TimeScaleHeight, EType.Int);
            m_IDTypes.Add(EID.Grid_TimeScaleFont, EType.Font);
            m_IDTypes.Add(EID.Grid_TimeScaleDateFont, EType.Font);
            m_IDTypes.Add(EID.Grid_TimeScaleBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_TimeScaleForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_TimeScaleLineColor, EType.Color);
            m_IDTypes.Add(EID.Grid_TimeScaleCurTimeLineColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ChNamesFont, EType.Font);
            m_IDTypes.Add(EID.Grid_ChNamesBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ChNamesForegroundColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ChNamesCurrentBackColor, EType.Color);
            m_IDTypes.Add(EID.Grid_ChNamesCurrentForegroundColor, EType.Color);
        }

        #region Convets

        /// <summary>
        /// Serializes by type. Example: an opaque color with red 0x12, green 0x34 and blue 0x56
        /// gives "#123456", with alpha dropped by the mask. A bold italic Arial font gives
        /// "Arial:&lt;size&gt;:BI", style letters always in B, I, U, S order. An unknown type
        /// yields an empty string.
        /// </summary>
        private string WriteValueToString(EType type, Object v)
        {
            switch (type)
            {
                case EType.Int:
                    return ((int)v).ToString();
                case EType.Bool:
                    return ((bool)v) ? "1" : "0";
                case EType.Color:
                    return string.Format("#{0:X6}", ((Color)v).ToArgb() & 0xFFFFFF);
                case EType.Font:
                    String s = ""; ;
                    Font f = (Font)v;
                    FontStyle st = f.Style;
                    if ((st & FontStyle.Bold) != 0) s += "B";
                    if ((st & FontStyle.Italic) != 0) s += "I";
                    if ((st & FontStyle.Underline) != 0) s += "U";
                    if ((st & FontStyle.Strikeout) != 0) s += "S";
                    // Size is divided by NoSkinKoof so that ReadValueFromString's multiplication
                    // restores it; it is formatted with the current culture, so the decimal mark
                    // may be a dot or a comma, and ParseToFloat accepts both.
                    return string.Format("{0}:{1}:{2}", f.FontFamily.Name, (float)(f.Size / IxroTor.Tools.UiScale.NoSkinKoof), s);
            }
            return "";
        }

        /// <summary>
        /// Accepts either decimal mark: "10.5" becomes "10,5" and parses as 10.5 because the cached
        /// format uses a comma separator. Invalid text throws FormatException, which the Font case
        /// in ReadValueFromString catches.
        /// </summary>
        public static float ParseToFloat(string str)
        {
            if (g_NumberFormatInfo == null)
            {
                // Cloning gives a writable NumberFormatInfo, since the current culture's instance
                // can be read-only.
                g_NumberFormatInfo = (System.Globalization.NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
                g_NumberFormatInfo.NumberDecimalSeparator = ",";
            }
            str = str.Replace('.', ',');
            return float.Parse(str, g_NumberFormatInfo);
        }

        /// <summary>
        /// Parses one value and never throws for Int, Bool or Color. Int falls back to 0 when
        /// parsing fails. Bool is true for anything except "0", including an empty string. An
        /// unknown type returns the boxed int 0.
        /// </summary>
        private Object ReadValueFromString(EType type, string s)
        {
            switch (type)
            {
                case EType.Int:
                    int r = 0;
                    Int32.TryParse(s, out r);
                    return r;
                case EType.Bool:
                    return s != "0";
                case EType.Color:
                    // Without a leading '#' the color becomes Color.Firebrick; with '#' but
                    // invalid hex, val stays 0 and the result is opaque black.
                    if (s.Length > 0 && s[0] == '#')
                    {
                        int val = 0;
                        Int32.TryParse(s.Substring(1), System.Globalization.NumberStyles.HexNumber, null, out val);
                        // Alpha is forced to 255, so "#123456" loads as an opaque color whatever
                        // the upper bits of val hold.
                        return Color.FromArgb(255, Color.FromArgb(val));
                    }
                    else return Color.Firebrick;
                case EType.Font:
                    try
                    {
                        // Format is "family:size[:styles]". A missing size part, bad number or
                        // unknown family throws inside the try, and the method returns null.
                        string[] a = s.Split(':');
                        String name = a[0].Trim();
                        // The stored point size is multiplied by a UI scale factor on load and
                        // divided by it again in WriteValueToString, so a saved preset keeps the
                        // stored size.
                        float size = (float)(ParseToFloat(a[1].Trim()) * IxroTor.Tools.UiScale.NoSkinKoof);
                        // Sizes of 1 or less after scaling produce null instead of a font.
                        if (size > 1)
                        {
                            FontStyle stl = FontStyle.Regular;
                            if (a.Length >= 3)
                            {
                                // Style letters are upper-cased, so "bi" and "BI" both give
                                // Bold|Italic; other characters are ignored.
                                String sstl = a[2].Trim().ToUpper();
                                foreach (char szn in sstl)
                                {
                                    switch (szn)
                                    {
                                        case 'B':
                                            stl |= FontStyle.Bold;
                                            break;
                                        case 'I':
                                            stl |= FontStyle.Italic;
                                            break;
                                        case 'U':
                                            stl |= FontStyle.Underline;
                                            break;
                                        case 'S':
                                            stl |= FontStyle.Strikeout;
                                            break;
                                    }
                                }
                            }
                            return new Font(new FontFamily(name), size, stl, GraphicsUnit.Point);
                        }
                    }
                    catch { }
                    return null;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Replaces the whole list with values parsed from "name=value" lines. Lines without
        /// exactly one '=' and unknown names are skipped silently. On any exception the list is
        /// emptied and false returned; LoadPresetFile ignores this result, so it then returns an
        /// RParams with an empty list.
        /// </summary>
        private bool SetFromText(List<string> text)
        {
            try
            {
                if (m_IDLowNames.Count == 0) MakeHashTable();
                List.Clear();
                foreach (String s in text)
                {
                    String[] a = s.Split('=');
                    // A value containing '=' splits into more than two parts, so such a line is
                    // skipped.
                    if (a.Length == 2)
                    {
                        String t = a[0].ToLower().Trim();
                        if (m_IDLowNames.ContainsKey(t))
                        {
                            EID id = (EID)m_IDLowNames[t];
                            EType tp = (EType)m_IDTypes[id];
                            Object v = ReadValueFromString(tp, a[1].Trim());
                            List.Add(new Parameter(id, tp, v));
                        }
                    }
                }
            }
            catch
            {
                List.Clear();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Produces one "name=value" line per parameter in list order, e.g.
        /// "ChannelNumber=Arial:10:B" for ChannelNumberFont; SetFromText reads the same format
        /// back.
        /// </summary>
        private List<String> GetText()
        {
            if (m_IDNames.Count == 0) MakeHashTable();
            List<String> a = new List<String>();
            foreach (Parameter p in List)
            {
                String s = WriteValueToString(p.Type, p.Value);
                a.Add(String.Format("{0}={1}", (String)m_NamesID[p.ID], s));
            }
            return a;
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// The loop has no effect: Font objects held in the list are not disposed, so anything
        /// sharing them stays usable after Dispose.
        /// </summary>
        public void Dispose()
        {
            //    deleting fonts is a bad idea
            foreach (Parameter p in List)
            {
                if (p.Type == EType.Font)
                {
                }
            }
        }

        #endregion

        #region Static
        /// <summary>
        /// Main preset file; null until Init is called.
        /// </summary>
        private static String m_FileName;
        /// <summary>
        /// Derived by Init; SavePreset writes here and LoadPreset checks it before the main file.
        /// </summary>
        private static String m_UserFileName;
        /// <summary>
        /// Theme names compared case-insensitively in headers; CurrentTheme returns one of these
        /// two values.
        /// </summary>
        private const string ThemeDark = "dark";
        private const string ThemeLight = "light";

        /// <summary>
        /// One header plus the lines that follow it up to the next header. ListType is lowercased,
        /// Theme is null for sections without a theme, and Caption falls back to ID.
        /// </summary>
        private sealed class PresetSection
        {
            public string ListType;
            public string ID;
            public string Theme;
            public string Caption;
            public readonly List<string> Lines = new List<string>();
        }

        /// <summary>
        /// Example: "C:\x\Presets.txt" gives "C:\x\Presets.User.txt". A bare file name with no
        /// directory yields a path beginning with a backslash.
        /// </summary>
        public static void Init(String fname)
        {
            m_FileName = fname;
            m_UserFileName = Path.GetDirectoryName(fname) + @"\" +
                Path.GetFileNameWithoutExtension(fname) + ".User.txt";
        }


        /// <summary>
        /// Themeless sections are added first and current-theme sections second, so a themed
        /// caption overwrites the themeless one for the same id; sections for the other theme are
        /// not listed.
        /// </summary>
        static private void EnumPresetsFile(String fname, StringDictionary gridHash, StringDictionary ListHash)
        {
            var sections = ParsePresetFile(fname);
            string theme = CurrentTheme;

            AddPresets(sections, null, gridHash, ListHash);
            AddPresets(sections, theme, gridHash, ListHash);
        }

        /// <summary>
        /// Evaluated on every call, so a theme switch affects the next enumeration, load or save.
        /// </summary>
        private static string CurrentTheme
        {
            get { return IxroTor.NotMainBaseForm.IsDarkThemeActive ? ThemeDark : ThemeLight; }
        }

        /// <summary>
        /// Returns sections in file order. A missing file gives an empty list, and any read error
        /// is swallowed, returning the sections collected so far.
        /// </summary>
        private static List<PresetSection> ParsePresetFile(string fname)
        {
            var sections = new List<PresetSection>();

            try
            {
                if (!File.Exists(fname))
                {
                    return sections;
                }

                // Reads as UTF-8 unless a byte order mark says otherwise, since detection from the
                // mark is enabled.
                using (TextReader tr = new StreamReader(fname, new System.Text.UTF8Encoding(false), true))
                {
                    PresetSection current = null;
                    String s = tr.ReadLine();
                    while (s != null)
                    {
                        // Only lines longer than two characters that start with '=' are headers;
                        // "=x" is treated as a body line.
                        if (s.Length > 2 && s[0] == '=')
                        {
                            // An invalid header sets current to null, so its following lines are
                            // dropped until the next valid header; lines before the first header
                            // are dropped too.
                            current = ParsePresetHeader(s);
                            if (current != null)
                            {
                                sections.Add(current);
                            }
                        }
                        else
                        {
                            if (current != null)
                            {
                                current.Lines.Add(s);
                            }
                        }
                        s = tr.ReadLine();
                    }
                }
            }
            catch (Exception) { }

            return sections;
        }

        /// <summary>
        /// Splits into at most four parts after the leading '='. Examples: "=grid=Blue" gives
        /// caption "Blue" and no theme. "=list=Blue=dark=Night" gives theme "dark" and caption
        /// "Night". "=list=Blue=dark" has only three parts, so "dark" becomes the caption, not the
        /// theme. With fewer than two parts, null is returned.
        /// </summary>
        private static PresetSection ParsePresetHeader(string line)
        {
            // The limit of four lets a caption contain '=' characters.
            string[] a = line.Substring(1).Split(new[] { '=' }, 4);
            if (a.Length < 2)
            {
                return null;
            }

            var section = new PresetSection();
            section.ListType = a[0].Trim().ToLower();
            section.ID = a[1].Trim();

            // With four parts, a third field that is not a theme name becomes the caption and the
            // fourth is ignored.
            if (a.Length >= 4)
            {
                string themeCandidate = a[2].Trim();
                if (string.Equals(themeCandidate, ThemeDark, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(themeCandidate, ThemeLight, StringComparison.OrdinalIgnoreCase))
                {
                    section.Theme = themeCandidate.ToLower();
                    section.Caption = a[3].Trim();
                }
                else
                {
                    section.Caption = a[2].Trim();
                }
            }
            else if (a.Length >= 3)
            {
                section.Caption = a[2].Trim();
            }
            if (string.IsNullOrEmpty(section.Caption))
            {
                section.Caption = section.ID;
            }

            return section;
        }

        /// <summary>
        /// Returns the first match in file order, comparing all three fields case-insensitively. A
        /// null theme matches only sections whose Theme is also null, so themeless and themed
        /// lookups never cross.
        /// </summary>
        private static PresetSection FindPreset(List<PresetSection> sections, string listType, string id, string theme)
        {
            for (int i = 0; i < sections.Count; i++)
            {
                var section = sections[i];
                if (!string.Equals(section.ListType, listType, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!string.Equals(section.ID, id, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!string.Equals(section.Theme, theme, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                return section;
            }

            return null;
        }

        /// <summary>
        /// Sections with no body lines are not listed; blank lines count as body lines, so a header
        /// followed by an empty line is listed. Any list type other than "grid" goes to ListHash.
        /// StringDictionary lowercases its keys, so ids are returned in lowercase.
        /// </summary>
        private static void AddPresets(List<PresetSection> sections, string theme,
                                       StringDictionary gridHash, StringDictionary ListHash)
        {
            foreach (var section in sections)
            {
                if (!string.Equals(section.Theme, theme, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (section.Lines.Count == 0)
                {
                    continue;
                }

                if (string.Equals(section.ListType, "grid", StringComparison.OrdinalIgnoreCase))
                    gridHash[section.ID] = section.Caption;
                else
                    ListHash[section.ID] = section.Caption;
            }
        }

        /// <summary>
        /// Составить список доступных шаблонов из двух файлов - пользовательского и основного
        /// </summary>
        /// <param name="gridHash">Выходной: шаблоны в формате сетки</param>
        /// <param name="ListHash">Выходной: шаблоны в формате списка</param>
        static public void EnumPresets(StringDictionary gridHash, StringDictionary ListHash)
        {
            // Both dictionaries are emptied first, so the result reflects only the two files read
            // below.
            gridHash.Clear();
            ListHash.Clear();

            // The main file is read before the user file, so for an id present in both, the user
            // file's caption is the one that remains in the dictionary, as LoadPreset prefers it.
            EnumPresetsFile(m_FileName, gridHash, ListHash);
            EnumPresetsFile(m_UserFileName, gridHash, ListHash);
        }

        /// <summary>
        /// Returns null when the file is missing, no section matches, or the matched section has no
        /// lines. A matching exact-id section with no lines returns null at once, without trying
        /// defID.
        /// </summary>
        static public RParams LoadPresetFile(String fname, EListType type, string id, string defID)
        {
            // Matches the lowercase list type stored by ParsePresetHeader and written by
            // SavePreset.
            string sectionListType = (type == EListType.Grid) ? "grid" : "list";

            var sections = ParsePresetFile(fname);
            string theme = CurrentTheme;

            // Порядок приоритета: точное ID (тема→без темы) → fallback ID (тема→без темы)
            var a = FindPreset(sections, sectionListType, id, theme)
                 ?? FindPreset(sections, sectionListType, id, null)
                 ?? FindPreset(sections, sectionListType, defID, theme)
                 ?? FindPreset(sections, sectionListType, defID, null);

            if (a == null || a.Lines.Count == 0)
            {
                return null;
            }

            RParams prm = new RParams(type);
            // The boolean result is not checked, so a failed parse still returns the instance, now
            // with an empty list.
            prm.SetFromText(a.Lines);
            return prm;
        }
        /// <summary>
        /// Загрузка шаблона рендера, ищет сначала в польз.файле потом в основном
        /// </summary>
        /// <param name="type">Грид или список</param>
        /// <param name="id">ИД шаблона</param>
        /// <returns>Параметры или null</returns>
        static public RParams LoadPreset(EListType type, String id, String defID)
        {
            RParams prm = LoadPresetFile(m_UserFileName, type, id, defID);
            if (prm == null)
            {
                prm = LoadPresetFile(m_FileName, type, id, defID);
            }
            return prm;
        }

        /// <summary>
        /// Сохранить шаблон
        /// </summary>
        /// <param name="prm">Шаблон :)</param>
        /// <param name="id">Его ID</param>
        /// <param name="caption">Краткое имя (не обязательно)</param>
        static public void SavePreset(RParams prm, String id, String caption)
        {
            String c = (prm.ListType == EListType.List) ? "list" : "grid";
            try
            {
                string theme = CurrentTheme;
                List<String> text = prm.GetText();
                text.Sort();

                // A null or empty caption leaves the header ending with '=', and ParsePresetHeader
                // then uses the id as caption. Because the theme is always written, saving in the
                // dark theme leaves an existing themeless or light section with the same id in
                // place.
                text.Insert(0, string.Format("={0}={1}={2}={3}", c, id, theme, caption));
                text.Add("");

                // All sections from the existing user file are copied after the new one, except
                // the section with the same list type, id and theme. That section is dropped until
                // the next header line is reached, because skip is only recomputed on header
                // lines.
                if (File.Exists(m_UserFileName))
                {
                    string[] arr = File.ReadAllLines(m_UserFileName);
                    bool skip = false;
                    foreach (String s in arr)
                    {
                        if (s.Length > 2 && s[0] == '=')
                        {
                            var header = ParsePresetHeader(s);
                            // A header that ParsePresetHeader rejects sets skip to false, so its
                            // lines are kept.
                            skip = header != null &&
                                   string.Equals(header.ListType, c, StringComparison.OrdinalIgnoreCase) &&
                                   string.Equals(header.ID, id, StringComparison.OrdinalIgnoreCase) &&
                                   string.Equals(header.Theme, theme, StringComparison.OrdinalIgnoreCase);
                        }
                        if (!skip)
                        {
                            text.Add(s);
                        }
                    }
                }
                // Saving writes to the user file, which LoadPreset reads before the main file.
                File.WriteAllLines(m_UserFileName, text.ToArray(), new System.Text.UTF8Encoding(false));
            }
            catch { }
        }
        #endregion
    }
}

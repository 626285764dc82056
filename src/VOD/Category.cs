/*
 * Models video-on-demand categories and genres, and wraps a category as a folder node. A
 * VodCategoryFolder holds one VodCategory and is placed into a VodNode keyed by the category's ID.
 * Its caption comes from the category, and its request-path item ID is fixed. VodGenre2 and
 * VodCategory both compare by ID and both offer an "All" entry, but they mark it differently:
 * genres use a fixed non-empty ID, while categories use the empty ID.
 */
using System;
using System.Text;

namespace VOD
{
    public class VodCategoryFolder : VodFolderBase
    {
        public VodCategory Category;
        //----------------------------------------------------------
        public VodCategoryFolder(VodCategory g)
        {
            Category = g;
        }
        //----------------------------------------------------------
        public static VodNode CreateNode(VodCategory g)
        {
            // The node is keyed by the category's ID, so two folders built from categories with
            // the same ID get the same node ID.
            return new VodNode(g.ID, new VodCategoryFolder(g), null);
        }
        //----------------------------------------------------------
        public override string GetCaption()
        {
            return Category.Caption;
        }
        //----------------------------------------------------------
        public override string IRequestPathItem_GetItemID()
        {
            // Every category folder returns this same "C", whichever category it wraps.
            return "C";
        }
        //----------------------------------------------------------
    }//end Category

    public class VodGenre2
    {
        public string Caption;
        public string ID;
        public string Alias2;
        public bool IsAdult;
        /// <summary>Depth of the genre in the genre tree (0: top).</summary>
        public int Level;

        //------------------------------------------------------
        public VodGenre2(string id, string caption)
        {
            ID = id;
            Caption = caption;
        }
        //------------------------------------------------------
        public bool IsSame(VodGenre2 g)
        {
            return ID == g.ID;
        }
        //------------------------------------------------------
        public bool IsEmpty
        {
            get { return String.IsNullOrEmpty(ID); }
        }
        //------------------------------------------------------
        private static string AllID = "999999";
        public bool IsAll
        {
            get { return ID == AllID; }
        }

        public static string g_AllCaption = null;
        public static VodGenre2 All()
        {
            // The localized caption is looked up on the first call only and cached in the static
            // field; later calls reuse that string.
            if (g_AllCaption == null)
            {
                g_AllCaption = CPC.Loc.g.GetString("VOD_All");
            }
            // A new instance is made on each call, so All2 can set Level without changing other
            // "All" genres.
            return new VodGenre2(AllID, g_AllCaption);
        }
        public static VodGenre2 All2(int level)
        {
            var g = All();
            g.Level = level;
            return g;
        }

        //------------------------------------------------------
        public bool IsAdultFlagOrCaption
        {
            get { return IsAdult || Tools.MyStrings.IsAdultFolderName(Caption); }
        }
    }//end Genre2
    public class VodCategory
    {
        public string Caption;
        public string ID;
        public string Alias;
        public bool IsAdult;
        //------------------------------------------------------
        public bool IsAll
        {
            // For categories the empty ID marks All, so IsEmpty is also true here; a null ID is
            // empty but not All.
            get { return ID == ""; }
        }
        public static VodCategory All()
        {
            // Unlike the genre version, the caption is looked up again on every call.
            return new VodCategory("", CPC.Loc.g.GetString("VOD_All"));
        }
        //------------------------------------------------------
        public VodCategory(string id, string caption)
        {
            ID = id;
            Caption = caption;
        }
        //-------------------------------------------------
        public bool IsSame(VodCategory g)
        {
            // g must not be null, or reading g.ID throws.
            return ID == g.ID;
        }
        //------------------------------------------------------
        public bool IsEmpty
        {
            get { return String.IsNullOrEmpty(ID); }
        }
        //------------------------------------------------------
        public bool IsAdultFlagOrCaption
        {
            // True if the flag is set, or if the caption alone passes the adult-folder-name check.
            get { return IsAdult || Tools.MyStrings.IsAdultFolderName(Caption); }
        }
    }
}//end namespace

/*
 * Keeps the list of channel trees loaded from the tree directory and picks a tree type for each
 * file by its name. Load rebuilds the list, then saves it once if any file reported the old
 * format. The virtual add, delete and select members do list bookkeeping and app-state flag
 * changes, and a derived manager extends them with its own view updates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Data;

namespace ChannelGuide
{
    public partial class TreeManager : ChannelComparer
    {
        public virtual ChannelTree GetCurrentTree()
        {
            return null;
        }

        public virtual bool AddNewTree(ChannelTree tree, string caption, bool select)
        {
            // Duplicates are not checked, and the caption is stored on the tree's parameters.
            m_TreeList.Add(tree);
            tree.m_Parameters.m_Caption = caption;
            return true;
        }

        public virtual bool SelectList(string name, bool bycaption)
        {
            return false;
        }

        public virtual bool DoClickIfFocused()
        { return false; }

        public virtual bool DeleteTree(ChannelTree tree)
        {
            int index = m_TreeList.IndexOf(tree);
            if (index < 0)
            {
                return false;
            }
            // These are exact type checks, so a subclass of these tree types does not clear the
            // flags. Each special tree switches off its display flag in the app state and calls
            // go().
            if (tree.GetType() == typeof(PopularChannelsTree) )
            {
                AppState._m.m_bShowMostPopularChannels2 = false;
                AppState._m.go();
            }
            if( tree.GetType() == typeof(RecordedFilesTree) )
            {
                AppState._m.m_bShowListOfRecordedFiles = false;
                AppState._m.go();
            }

            if (tree.GetType() == typeof(YouTubeTree))
            {
                AppState._m.m_bShowYouTubeList = false;
                AppState._m.go();
            }

            // The tree is still in the list on return; removal and saving are left to an override.
            return true;
        }

        public virtual bool Load(out bool pressend_old_format)
        {
            pressend_old_format = false;
            string stree = GetTreePath();
            InitTreePath(stree);
            // The list is cleared before scanning, so a reload replaces the trees rather than
            // adding to them.
            m_TreeList.Clear();
            ChannelTree t;
            foreach (string fp in FileListing.Dir(stree))
            {
                t = null;

                // The first two checks compare the whole lowercased entry with the resource name.
                // The next two compare only its lowercased file name with the lowercased resource
                // name. Any other file loads as a plain ChannelTree.
                if (fp.ToLower() == (string)ResourceKeys.GetTreeFileName())
                {
                    t = new FavoritesTree();
                }
                else
                    if (fp.ToLower() == (string)ResourceKeys.GetRecordedTreeFileName())
                    {
                        t = new RecordedFilesTree();
                    }
                    else
                    if (Path.GetFileName(fp).ToLower() == ((string)ResourceKeys.GetAllProgramsTreeFile()).ToLower())
                    {
                        t = new PopularChannelsTree();
                    }
                    else
                        if (Path.GetFileName(fp).ToLower() == ((string)ResourceKeys.GetYoutubeChannelsFileName()).ToLower())
                        {
                            t = new YouTubeTree();
                        }
                        else
                        {
                            t = new ChannelTree();
                        }
                // The tree is added before loading and removed if its load fails, so only loaded
                // trees remain.
                m_TreeList.Add(t);
                bool bTmp = false;
                if (!t.Load(GetTreePath() + fp, out bTmp))
                {
                    m_TreeList.Remove(t);
                }
                // The old-format flag is kept even when that file's load failed.
                if (bTmp)
                {
                    pressend_old_format = true;
                }
            }
            // The loaded trees are saved once, after the scan, when any file was in the old
            // format.
            if (pressend_old_format)
            {
                Save();
            }

            // Returns true whatever happened to the individual files.
            return true;
        }

        public TreeManager()
        {
            // Every manager starts with an empty, non-null tree list, which Load and AddNewTree
            // fill.
            m_TreeList = new List<ChannelTree>();
        }
    }
}

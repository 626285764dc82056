/*
 * Holds the media playlist as a tree of nodes and moves it between text, files and the on-screen
 * tree. Lines of URLs or file paths are parsed into URL nodes, and consecutive entries that share
 * a folder are grouped under a folder node. The URL nodes are written back one per line. The same
 * tree handles pasting text, renaming local files, reporting allowed actions and stepping through
 * playback. NodesCollection is the child list that records each node's owning collection, and
 * GetNextPlaybackNode depends on that link to wrap within a folder. CDeletedChannels keeps a list
 * of channel IDs sorted by CompareIDes so lookups can use binary search.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using BaseTypes;
using ChList.Helpers;
using Tools;
using NoPCL;

namespace ChList
{
  /// <summary>
  /// A channel tree whose nodes are playable media URLs or paths rather than channels from the
  /// channel base.
  /// </summary>
  public class PlaylistTreeView: ChannelTree
  {
    /// <summary>
    /// Starts in compact style and uses PLAY_FILE_NAME as both the save name and the parameter file
    /// name until Load replaces them.
    /// </summary>
    public PlaylistTreeView()
    {
      m_Parameters = new ChList.Tree.ChListTreeParameters();
      m_Parameters.m_bCompactStyle = true;

      m_NameForSave3 = PLAY_FILE_NAME;
      m_Parameters.m_FileName = m_NameForSave3;
    }

    /// <summary>
    /// Entries are lower-case and carry the leading dot, the same form Path.GetExtension returns.
    /// </summary>
    public static string[] SUPPORTED_FILES_EXT = { ".flv", ".ts", ".mpg", ".mp4", ".ogg", ".mpeg", ".mpa", ".wma", ".wmv", ".mp3", ".ac3", ".aac", ".3gp", ".webm" };

    public static string PLAY_FILE_NAME = "playlist.list";

    public override String GetTreeCaption()
    {
      return PredefindedTreeCaptions._m.GetPlaylistCaption();
    }
    public override void SetTreeCaption(String s)
    {
      PredefindedTreeCaptions._m.SetPlaylistCaption(s);
    }

    /// <summary>
    /// Deletes the old file first, so an empty tree leaves no file instead of an empty one. Each
    /// node the tree's enumerator yields with type Url is written as one line, and nodes of other
    /// types are not written. Every path returns true.
    /// </summary>
    public bool SavePlayList(PclFile file)
    {
      if (file.IsExists())
      {
        file.DeleteFile();
      }
      if (Nodes.Count == 0) return true;

      List<String> list = new List<String>();

      foreach (Node n in this)
      {
        if (n.Type == Node.EType.Url)
        {
          list.Add(n.Url);
        }
      }

      file.WriteAllLinesDef(list.ToArray());     
 
      return true;
    }

    /// <summary>
    /// Lower-cases the extension and drops its dot before matching. For example "Song.MP3" gives
    /// ".mp3" and then "mp3", which returns RadioFree, and "clip.mkv" returns VideoFree. A name
    /// with no extension or an unlisted one, such as "notes.txt", returns OtherFree.
    /// </summary>
    static public EImageIndex GetImageByExt(String name)
    {
      name = CfgString.ToLower(Path.GetExtension(name));

      if (name.Length > 0)
      {
        if (name[0] == '.')
          name = name.Substring(1);

        if (name == "ogg" ||
          name == "mp3" ||
          name == "mp2" ||
          name == "wma" ||
          name == "wav")
        {
          return EImageIndex.RadioFree;
        }
        else
          if (name == "aac" ||
            name == "ac3" ||
            name == "mpa")
          {
            return EImageIndex.RadioFree;
          }
          else
            if (name == "mpg" ||
              name == "ts" ||
              name == "mpeg" ||
              name == "vob")
            {
              return EImageIndex.VideoFree;
            }
            else
              if (name == "avi" ||
                name == "divx" ||
                name == "mpg" ||
                name == "mkv")
              {
                return EImageIndex.VideoFree;
              }
              else
                if (name == "f4v" ||
                  name == "flv" ||
                  name == "wmv" ||
                  name == "mp4")
                {
                  return EImageIndex.VideoFree;
                }
                else
                  if (name == "dash" ||
                    name == "webm"||
                    name == "3gp")
                  {
                    return EImageIndex.VideoFree;
                  }
      }


      return EImageIndex.OtherFree;
    }

    /// <summary>
    /// The base version groups nothing: the caption is the whole URL and the folder is empty, so
    /// every entry lands at the top level. An override can return a shorter caption and set a
    /// folder name.
    /// </summary>
    protected virtual String SplitForNameAndFolder(String url,ref string folder)
    {
      folder = "";
      return url;
    }

    /// <summary>
    /// Replaces the whole tree. A null list gives an empty tree. Lines whose first character,
    /// before trimming, is ';' or '#' are skipped, as are lines that are blank after trimming.
    /// Returns true in every case.
    /// </summary>
    public bool LoadPlaylist(String[] list)
    {
      Nodes.Clear();

      Node currentFolderNode = null;
      String currentFolder="";

      if (list != null)
      {
        foreach (String s in list)
        {
          if (s.Length > 0)
          {
            if ((s[0] != ';') && (s[0] != '#'))
            {
              String name = s.Trim();
              if (name.Length == 0) continue;

              // в кавычках может быть задан не только файл, но и url с игнорированные разделителем #
              if (name[0] == '\"')
              {
                // Takes the text up to the second quote. For example, a line reading "a#b.mp3"
                // followed by more text gives a#b.mp3. With no closing quote the line is kept as
                // it is, quote included.
                int pos = name.IndexOf('\"', 1);
                if (pos > 0)
                {
                  name = name.Substring(1, pos - 1);
                }
              }

              String url = name;
              string fdr = "";

              // Разделяем путь до файла и имя файла.
              String caption = SplitForNameAndFolder(url, ref fdr);
              // A folder node is created only when the folder differs from the previous line's
              // folder. A folder that reappears after a different one therefore gets a second
              // folder node with the same name.
              if (fdr != currentFolder)
              {
                currentFolder = fdr;
                if (String.IsNullOrEmpty(fdr))
                {
                  currentFolderNode = null;
                }
                else
                {
                  currentFolderNode = new Node(fdr, new NodesCollection(), null);
                  Nodes.Add(currentFolderNode);
                }
              }

              if (currentFolderNode == null)
              {
                Nodes.Add(new Node(caption, url, null));
              }
              else
              {
                currentFolderNode.Nodes.Add(new Node(caption, url, null));
              }
            }
          }
        }
      }

      // The visible tree is rebuilt only when this tree is the one currently shown.
      IUIChannelTree tree = ChannelList._m.GetUiChannelTreeIfCurrent(this);

      if (tree != null)
      {
        tree.TotalRecreate();
      }

      return true;
    }


    /// <summary>
    /// For example "C:\media\a.mp3" gives folder "C:\media" and caption "a". A bare "a.mp3" gives
    /// an empty folder, and a root path gives a null folder. Both of those later count as top
    /// level.
    /// </summary>
    private String PrepareFileCaption(String fname, out String folder)
    {
      folder = Path.GetDirectoryName(fname);

      return Path.GetFileNameWithoutExtension(fname);
    }


    /// <summary>
    /// Each key is used as the node URL, and each value is the full file name that supplies the
    /// caption and folder. Entries are processed in the dictionary's enumeration order and grouped
    /// the same way as in the string-array overload.
    /// </summary>
    public bool LoadPlaylist(Dictionary<String,String> list)
    {
      Nodes.Clear();

      Node  currentFolderNode = null;
      String currentFolder = "";

      if (list != null)
      {
        foreach (var s in list)
        {
          String FullName = s.Value;
          String folder;
          String caption = PrepareFileCaption(FullName, out folder);

          String url = s.Key;

          if (folder != currentFolder)
          {
            currentFolder = folder;
            if (String.IsNullOrEmpty(folder))
            {
              currentFolderNode = null;
            }
            else
            {
              currentFolderNode = new Node(folder, new NodesCollection(), null);
              Nodes.Add(currentFolderNode);
            }
          }

          if (currentFolderNode == null)
          {
            Nodes.Add(new Node(caption, url, null));
          }
          else
          {
            currentFolderNode.Nodes.Add(new Node(caption, url, null));
          }
        }
      }

      IUIChannelTree tree = ChannelList._m.GetUiChannelTreeIfCurrent(this);

      if (tree != null)
      {
        tree.TotalRecreate();
      }

      return true;
    }

    /// <summary>
    /// The name is stored for saving before any check, so a failed load still changes where Save
    /// writes. Only names ending in ".list", in any letter case, are loaded. A missing file returns
    /// false.
    /// </summary>
    public override bool Load(PclFolder folder,string name,out bool old_format)
    {
      m_NameForSave3 = name;
      old_format = false;
      if (CfgString.ToLower( Path.GetExtension(name)) == ".list")
      {
        if (!folder.FileExists(m_NameForSave3)) return false;

        var file = folder.OpenFileInfo(m_NameForSave3);

        m_Parameters.m_FileName = m_NameForSave3;
        return LoadPlaylist(file.ReadAllLines(null));
      }

      return false;
    }

    /// <summary>
    /// Writes only when no device map is passed, and writes into the channel list's current folder
    /// under the stored name.
    /// </summary>
    public override void Save(SortedDictionary<uint, bool> mapDevIDListOrNull)
    {
      if (mapDevIDListOrNull == null)
      {
        SavePlayList(ChannelList._m.CurrentPath.OpenFileInfo(m_NameForSave3));
      }
    }

    /// <summary>
    /// Only selected URL nodes at the top level are copied, in tree order rather than selection
    /// order. Nodes inside folders are not visited. Returns "" when this tree is not the one shown.
    /// </summary>
    public override string CopyToText()
    {
      StringBuilder sb = new StringBuilder();
      IUIChannelTree tree=ChannelList._m.GetUiChannelTreeIfCurrent(this);
      if (tree == null) return "";

      List<Node> list_sel_nodes=tree.GetSelectedNodes();

      foreach (Node n in Nodes)
      {
        if (list_sel_nodes.IndexOf(n) >= 0)
        {
          if (n.Type == Node.EType.Url)
          {
            sb.AppendLine(n.Url);
          }
        }
      }
      return sb.ToString();
    }
    
    /// <summary>
    /// Вставляет строки в режиме копирующем формат файла из текста
    /// </summary>
    /// <param name="text"></param>
    /// <param name="node"></param>
    /// <param name="after"></param>
    /// <returns></returns>
    public override bool InsertFromText(string text, Node node, bool after)
    {
      // BeforeChanges here pairs with AfterChanges at the end, which is told whether anything was
      // inserted.
      BeforeChanges();
     
      IUIChannelTree tree = ChannelList._m.GetUiChannelTreeIfCurrent(this);
      if (tree!=null) tree.BeginUpdate();
      
      // Top-level entries go to the end by default. With a target node they go at that node's
      // index, or one past it when after is true.
      int pos = Nodes.Count;
      if (node != null)
      {
        pos = node.Index;
        if (after) pos++;
      }

      // Splitting on '\n' leaves '\r' at the end of Windows lines, and Trim removes it.
      var arr = text.Split('\n');

      int inserted = 0;
      foreach (String s in arr)
      {
        String name = s.Trim();
        if (name.Length > 0)
        {
          // Comment lines and strings that ChannelID recognises as channel IDs are skipped.
          if ((name[0] != ';') && (name[0] != '#') && !ChannelID.IsChannelID(name))
          {
            // в кавычках может быть задан не только файл, но и url с игнорированные разделителем #
            if (name[0] == '\"')
            {
              int pos2 = name.IndexOf('\"', 1);
              if (pos2 > 0)
              {
                name = name.Substring(1, pos2 - 1);
              }
            }

            String url = name;
            String caption = "";
            String fld = "";
            String fld2;

            int pos3 = url.IndexOf("||");
            if (pos3 < 0)
            {
              SplitForNameAndFolder(url, ref fld);
            }
            else
            {
              fld2 = url.Substring(pos3 + 2);
              caption = PrepareFileCaption(fld2, out fld);
              url = url.Substring(0, pos3);
            }

            if (!String.IsNullOrEmpty(fld))
            {
              NodesCollection ns = null;
              // Looks for an existing top-level folder with a case-insensitive name match. Entries
              // that go into a folder are appended to the folder's end and ignore pos. A new
              // folder node is appended at the end of the tree.
              foreach (Node n in Nodes)
              {
                if (n.Type == Node.EType.Folder)
                {
                  if (n.Text.ToLower() == fld.ToLower())
                  {
                    ns = n.Nodes;
                    break;
                  }
                }
              }

              if (ns == null)
              {
                ns =new NodesCollection();
                Nodes.Add(new Node(fld,ns,null));
              }

              ns.Add(new Node(caption,url,null));
            }
            else
            {
              // Incrementing pos keeps the pasted lines in their original order.
              Nodes.Insert(pos++,new Node(caption, url, null));
            }

            inserted++;
          }
        }
      }

      if (tree!=null) tree.EndUpdate();
      
      this.AfterChanges(inserted>0);
      return inserted>0;
    }
    #region IChannelTreeBase

    /// <summary>
    /// Searches the top level and one level into folders for an exact, case-sensitive URL match
    /// with the file being played. Returns null when nothing is playing or nothing matches.
    /// </summary>
    private Node GetCurrentPlaybackNode()
    {
      string fn=CPC.Engines.CurrentChannelStore.GetPlaybackFileName();

      if (!String.IsNullOrEmpty(fn))
      {
        foreach (Node n in Nodes)
        {
          if (n.Type == Node.EType.Folder)
          {
            foreach (Node n2 in n.Nodes)
            {
              if (n2.Type == Node.EType.Url)
              {
                if (n2.Url == fn)
                  return n2;
              }
            }
          }
          else
            if (n.Type == Node.EType.Url)
            {
              if (n.Url == fn)
                return n;
            }
        }
      }
      return null;
    }

    /// <summary>
    /// Возвращает следующий канал? относительно текущего указанного сдвига
    /// </summary>
    /// <param name="shift"></param>
    /// <param name="is_set_current">Если True, то у дерева элементов выбирается для отображения </param>
    /// <returns></returns>
    public Node GetNextPlaybackNode(int shift, bool is_set_current)
    {
      // Returns null when this tree is not shown, so playback stepping works only on the visible
      // playlist.
      IUIChannelTree tree = ChannelList._m.GetUiChannelTreeIfCurrent(this);
      if (tree == null) return null;

      if (Nodes.Count == 0) return null;

      Node current = GetCurrentPlaybackNode();

      // Without a match, the first top-level node is used. Shift 0 returns that node without
      // selecting it.
      if (current==null)  current=Nodes[0];

      if (shift == 0)
      {
        return current; //Возвращаем ссылку на текущий канал
      }

      // current.Index is taken against the collection that holds current. Example: 5 nodes, index 1, shift -3
      // gives -2, which is raised to 3.
      IList<Node> siblings = Nodes;
      if (current.ParentNodes != null) siblings = current.ParentNodes;
      int index = current.Index + shift;
      while (index < 0) index += siblings.Count;
      // The step wraps only within the collection holding the current node and never leaves its
      // folder. For example, with 5 siblings, index 3 and shift +4, 7 % 5 gives 2.
      index %= siblings.Count;

      if (is_set_current)
      {
        tree.SelectNode(siblings[index]);
      }

      return siblings[index];
    }

    public override void DeleteSelectedOrList(List<Node> SelectedNodes)
    {
      // The UI tree is fetched before the base delete runs. When nothing is left after the delete,
      // no node is selected.
      IUIChannelTree tree= ChannelList._m.GetUiChannelTreeIfCurrent(this);
      base.DeleteSelectedOrList(SelectedNodes);

      if (tree != null)
      {
        if (Nodes.Count > 0)
        {
          tree.SelectNode(Nodes[0]); //Сделано для того, чтобы обновилось отображение, и была правильная кнопочка в маске
        }
      }
    }

    /// <summary>
    /// Returning false leaves the playlist untouched when the channel base changes.
    /// </summary>
    public override bool RecreateDynamicTreeWithoutSave(List<Channel> allChannelsInBase)
    {
      return false;
    }

    public override void UndeleteChannels(List<Channel> channels)
    {
      //Удалять не требуется
    }
    #endregion

    #region IListTree
    internal override void DeleteLostChannels(List<Channel> deleted_list)
    {
      //Наличие канала не проверяем
    }

    
    /// <summary>
    /// For a URL node that is a local file, the file is moved on disk within its directory and the
    /// node URL follows. newName must include the extension: "C:\m\a.mp3" renamed to "b.mp3"
    /// becomes "C:\m\b.mp3". Any exception returns false and leaves the caption unchanged.
    /// </summary>
    public override bool OnRename(Node n, string newName)
    {
      try
      {
        switch (n.Type)
        {
          case Node.EType.Folder:
            break;
          case Node.EType.Channel:
            break;
          case Node.EType.Url:
            if (n.IsLocalFile)
            {
              String newFileName = Path.GetDirectoryName(n.Url) + Path.DirectorySeparatorChar + newName;
              File.Move(n.Url, newFileName);
              n.Url = newFileName;
            }
            break;
        }
      }
      catch
      {
        return false;
      }
      n.Text = newName;
      return true;
    }

    /// <summary>
    /// Folders get only Open, while channel and URL nodes also get Rename. A local file adds
    /// OpenFileByOtherApp. Delete is added whenever isMask is false, even when n is null but nodes
    /// are selected.
    /// </summary>
    public override EListCaps GetCaps(Node n, bool isMask, int selectedNodesCount)
    {
      if ((n == null) && (selectedNodesCount == 0))
      {
        return EListCaps.None;
      }
      else
      {
        EListCaps Result = EListCaps.None;

        if (n != null)
        {
          switch (n.Type)
          {
            case Node.EType.Folder:
              Result |= EListCaps.Open;
              break;
            case Node.EType.Channel:
              Result |= EListCaps.Open;
              Result |= EListCaps.Rename;
              break;
            case Node.EType.Url:
              Result |= EListCaps.Open;
              Result |= EListCaps.Rename;
              break;
          }

          if (n.IsLocalFile)
          {
            Result |= EListCaps.OpenFileByOtherApp;
          }
        }

        if (isMask == false)
        {
          Result |= EListCaps.Delete;
        }

        return Result;
      }
    }

    #endregion
    /// <summary>
    /// When a name is given, that file's lines replace the list argument. The existing playlist
    /// tree is reused, or a new one is created and registered. The whole channel list is then saved
    /// with default parameters.
    /// </summary>
    public static bool CreatePlaylist(string name, String[] list)
    {
      if (!String.IsNullOrEmpty(name))
      {
        list = File.ReadAllLines(name);
      }

      PlaylistTreeView pl_tree = InfoFunctions.GetPlayList();
      if (pl_tree == null)
      {
        pl_tree = new PlaylistTreeView();
        ChannelList._m.AddNewTree(pl_tree, name, true);
      }

      pl_tree.LoadPlaylist(list);
      
      SaveParameters save = new SaveParameters();

      ChannelList._m.Save(save);

      return true;
    }
  }

  /// <summary>
  /// Add, Insert and AddRange hide the List&lt;Node&gt; members rather than override them.
  /// ParentNodes is therefore set only when the call is made through a NodesCollection-typed
  /// reference.
  /// </summary>
  public class NodesCollection: List<Node>
  {
    public Node Parent;

    public void Add(Node item)
    {
      item.ParentNodes = this;
      base.Add(item);
    }
    public void Insert(int index, Node item)
    {
      item.ParentNodes = this;
      base.Insert(index, item);
    }

    /// <summary>
    /// The sequence is enumerated twice, once to set ParentNodes and once to add, so it must yield
    /// the same nodes both times.
    /// </summary>
    public void AddRange(IEnumerable<Node> list)
    {
      foreach (var obj in list)
      {
        obj.ParentNodes = this;
      }
      base.AddRange(list);
    }

    /// <summary>
    /// Depth-first: each node is checked before its folder's children, and the first match in tree
    /// order is returned.
    /// </summary>
    public Node FindChannelBySource(object obj)
    {
      for (int i = 0; i < Count; i++)
      {
        if (this[i].Source == obj)
        {
          return this[i];
        }
        if (this[i].Type == Node.EType.Folder)
        {
          Node Result = this[i].Nodes.FindChannelBySource(obj);
          if (Result != null)
          {
            return Result;
          }
        }
      }

      return null;
    }

    public NodesCollection()
    {
    }
  }


  /// <summary>
  /// Holds deleted channel IDs sorted by CompareIDes. IsDeleted and UndeleteChannel rely on that
  /// order for their binary searches.
  /// </summary>
  class CDeletedChannels : IComparer<ChannelID>
  {
    List<ChannelID> m_DeletedChannels = new List<ChannelID>();

    void Sort()
    {
      m_DeletedChannels.Sort(this);
    }

    /// <summary>
    /// Replaces this list with a copy of the source's IDs. Because the source is already sorted,
    /// the copy needs no new sort.
    /// </summary>
    public void Assign(CDeletedChannels sr)
    {
      m_DeletedChannels.Clear();
      m_DeletedChannels.AddRange(sr.ToArray());
    }

    #region IComparer<ChannelID> Members

    public int Compare(ChannelID ch1, ChannelID ch2)
    {
      return ch1.CompareIDes(ch2);
    }

    #endregion

    /// <summary>
    /// Returns a copy, so callers cannot change the sorted list.
    /// </summary>
    public List<ChannelID> GetDeletedChannels()
    {
      return new List<ChannelID>(m_DeletedChannels);
    }

    public bool IsDeleted(ChannelID id)
    {
      return m_DeletedChannels.BinarySearch(id, this) >= 0;
    }
    /// <summary>
    /// Removes at most one matching ID and reports whether it was found.
    /// </summary>
    public bool UndeleteChannel(Channel ch)
    {
      int pos = m_DeletedChannels.BinarySearch(ch.m_ID, this);

      if (pos >= 0)
      {
        m_DeletedChannels.RemoveAt(pos);
      }

      return pos >= 0;
    }

    /// <summary>
    /// Only Channel-type nodes are considered. Returns true if at least one was restored.
    /// </summary>
    public bool Undelete(List<Node> selected_list)
    {
      bool have_undeleted = false;

      foreach (Node node in selected_list)
      {
        if (node.Type == Node.EType.Channel)
        {
          have_undeleted |= UndeleteChannel(node.Channel);
        }
      }

      return have_undeleted;
    }

    public bool Undelete(List<Channel> selected_list)
    {
      bool have_undeleted = false;

      foreach (Channel ch in selected_list)
      {
        have_undeleted |= UndeleteChannel(ch);
      }

      return have_undeleted;
    }

    public void Delete(List<ChannelID> id_list)
    {
      bool was_added=false;
      foreach (ChannelID id in id_list)
      {
        // New ids are inserted at their sorted position, so each search sees a sorted list.
        int pos = m_DeletedChannels.BinarySearch(id, this);
        if (pos < 0)
        { 
          m_DeletedChannels.Insert(~pos, id);
          was_added=true;
        }
      }

      if (was_added)
      {
        Sort();
      }
    }


    public ChannelID[] ToArray()
    {
      return m_DeletedChannels.ToArray();
    }
    /// <summary>
    /// The sort after the bulk add is what makes later binary searches valid. Duplicate IDs in the
    /// input are kept.
    /// </summary>
    public void FromArray(ChannelID[] id_list)
    {
      m_DeletedChannels.Clear();

      m_DeletedChannels.AddRange(id_list);

      Sort();
    }

  }
}

/*
 * Wraps a skin component in a tree node whose children mirror the component's skin sub-components,
 * and keeps that tree in step with the live Control hierarchy in both directions. The constructor
 * builds the subtree recursively and hooks the control's ParentChanged and ControlAdded events, so
 * a control moved or added in the designer is re-homed in the tree. SetParentNode does the reverse
 * and reparents the control when a node is moved. ExportToFolder and ImportFromFolder use
 * reflection to walk each component's skin properties. They write its images to a folder named
 * after the node, with child nodes under a "__Components" subfolder, and read them back from the
 * same layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DaldeRix.Skins;
using System.Drawing;
using System.Drawing.Imaging;

namespace XSkinEditor
{
	public class ComponentTreeNode
	{
		/// <summary>
		/// Name of the subfolder that holds the child nodes' folders;
		/// ImportFromFolder(DirectoryInfo) spells the same name as a literal, so the two must stay
		/// equal.
		/// </summary>
		private const string COMPONENTS_DIRECTORY = "__Components";
		private Component _component;
		private ComponentTreeNodeCollection _nodes;
		private ComponentTreeNode _parentNode;
		private ComponentTreeNode _parentSkin;
		private ComponentTree _parentTree;
		/// <summary>
		/// Set by Paste and by ComponentTreeNode_ParentChanged when a node is adopted under a new
		/// parent; in this class it is only exposed through Pasted.
		/// </summary>
		private bool _pasted;
		/// <summary>
		/// Back-links: the nodes whose ReferenceNode is this node. Only the ReferenceNode setter
		/// changes this list, which keeps both sides of a link consistent.
		/// </summary>
		private List<ComponentTreeNode> _referencedNodes = new List<ComponentTreeNode>();
		private ComponentTreeNode _referenceNode;
		/// <summary>
		/// Only skin Controls other than context menus and tab pages can be cut; CanDelete applies
		/// the same four tests in a different order.
		/// </summary>
		public bool CanCut { get {
				if (!(Component is Control))
					return false;
				if (Component is SkinContextMenuStrip)
					return false;
				if (!(Component is ISkinComponent))
					return false;
				if (Component is SkinTabPage)
					return false;
				return true;
			} }
		public bool CanDelete { get {
				if (!(Component is Control))
					return false;
				if (!(Component is ISkinComponent))
					return false;
				if (Component is SkinTabPage)
					return false;
				if (Component is SkinContextMenuStrip)
					return false;
				return true;
			} }
		public bool CanEdit { get { return true; } }
		public bool CanRename { get { return !IsFromAssembly; } }
		public Component Component { get { return _component; } }
		public bool IsForm { get { return (Component is SkinForm); } }
		/// <summary>
		/// A node counts as coming from an assembly when its form reports an owner form for the
		/// component; CanRename forbids renaming such nodes.
		/// </summary>
		public bool IsFromAssembly { get { return (OwnerForm != null); } }
		public string Name { get { return GetComponentName(_component); } }
		public string NodePath { get { return GetNodePath(this); } }
		public ComponentTreeNodeCollection Nodes { get { return _nodes; } }
		/// <summary>
		/// Asks the form at the root of this node's tree, so a tree whose root is not a SkinForm
		/// has no owner form.
		/// </summary>
		public SkinForm OwnerForm { get {
				SkinForm f = ParentForm;
				if (f != null)
					return f.GetOwnerForm(_component);
				return null;
			} }
		/// <summary>
		/// A form node returns itself; any other node defers to the root, and a root that is not a
		/// form yields null.
		/// </summary>
		public SkinForm ParentForm { get {
				if (IsForm)
					return (SkinForm)Component;
				if (Root != this)
					return Root.ParentForm;
				return null;
			} }
		public ComponentTreeNode ParentNode { get { return _parentNode; } }
		public ComponentTreeNode ParentSkin { get { return _parentSkin; } set { _parentSkin = value; } }
		/// <summary>
		/// Uses the cached tree when set, else the root's. Only SetParentTree and SetParentNode
		/// write the field, and SetParentNode copies it from the new parent.
		/// </summary>
		public ComponentTree ParentTree { get {
				if (_parentTree != null)
					return _parentTree;
				ComponentTreeNode root = Root;
				if (Root != this && root != null)
					return root.ParentTree;
				return null;
			} }
		internal bool Pasted { get { return _pasted; } set { _pasted = value; } }
		/// <summary>
		/// Returns a copy, so callers cannot alter the back-link list behind the setter's back.
		/// </summary>
		public ComponentTreeNode[] ReferencedNodes { get { return _referencedNodes.ToArray(); } }
		/// <summary>
		/// The old target's back-link is dropped first. Assigning this node to itself therefore
		/// clears any previous reference rather than creating a self-link. The Contains check keeps
		/// each back-link list free of duplicates.
		/// </summary>
		public ComponentTreeNode ReferenceNode { get { return _referenceNode; } set {
				if (_referenceNode != value) {
					if (_referenceNode != null)
						_referenceNode._referencedNodes.Remove(this);
					_referenceNode = value;
					if (_referenceNode == this) {
						_referenceNode = null;
						return;
					}
					// Setting the reference to null leaves no target to record this node.
					if (_referenceNode != null && !(_referenceNode._referencedNodes.Contains(this)))
						_referenceNode._referencedNodes.Add(this);
				}
			} }
		public string ReferenceNodePath { get { return GetNodePath(_referenceNode); } }
		/// <summary>
		/// Climbs ParentNode links; a node with no parent node is its own root even when it belongs
		/// to a tree.
		/// </summary>
		public ComponentTreeNode Root { get {
				if (_parentNode == null)
					return this;
				return _parentNode.Root;
			} }

		public event EventHandler ParentChanged;

		/// <summary>
		/// Raises the local event, then notifies the tree, so ParentTree must be non-null here; the
		/// only caller in this class checks that first.
		/// </summary>
		protected virtual void OnParentChanged()
		{
			if (this.ParentChanged != null)
				this.ParentChanged(this, new EventArgs());
			ParentTree.ReiseControlParentChanged(new ControlParentChangedEventArgs(this));
		}

		/// <summary>
		/// For each skin property that may be saved and whose value differs from its default,
		/// writes image data according to the property type. Plain values produce no file. Nested
		/// ISkinObject values recurse into a subfolder named after the property.
		/// </summary>
		static void ExportToFolder(object comp, DirectoryInfo dir)
		{
			PropertyDescriptor[] infos = SkinObject.GetSkinPropertyInfos(comp.GetType());
			foreach (PropertyDescriptor i in infos) {
				SkinPropertyAttributes atts = new SkinPropertyAttributes(i);
				if (!atts.CanSaveValue || !i.ShouldSerializeValue(comp))
					continue;
				if (i.PropertyType == typeof(Image)) {
					Image img = (Image)i.GetValue(comp);
					if (img != null)
						SaveImage(img, dir, i.Name);
					continue;
				}
				if (i.PropertyType == typeof(ImageList)) {
					ImageList imgLst = (ImageList)i.GetValue(comp);
					if (imgLst != null) {
						// Each list image is saved as its index plus an optional key, e.g. index 2
						// keyed "close" becomes "2.close.png"; LoadImageList reads the index back
						// from the first name segment.
						DirectoryInfo imgsDir = dir.CreateSubdirectory(i.Name);
						for (int idx = 0; idx < imgLst.Images.Count; ++idx) {
							Image img = imgLst.Images[idx];
							string name = idx.ToString();
							string key = imgLst.Images.Keys[idx];
							if (key != "")
								name += "." + key;
							SaveImage(img, imgsDir, name);
						}
					}
					continue;
				}
				if (i.PropertyType == typeof(SkinRegion)) {
					SkinRegion rgn = (SkinRegion)i.GetValue(comp);
					if (rgn != null && rgn.Bitmap != null)
						SaveImage(rgn.Bitmap, dir, i.Name);
					continue;
				}
				if (i.PropertyType == typeof(SkinRegionCollection)) {
					SkinRegionCollection rgns = (SkinRegionCollection)i.GetValue(comp);
					if (rgns != null && rgns.Count > 0) {
						// Region bitmaps are saved under the region's own name, which is how
						// import matches files back to regions.
						DirectoryInfo rgnsDir = dir.CreateSubdirectory(i.Name);
						foreach (SkinRegion rgn in rgns) {
							if (rgn.Bitmap != null)
								SaveImage(rgn.Bitmap, rgnsDir, rgn.Name);
						}
					}
					continue;
				}
				if (i.PropertyType == typeof(SizingImage)) {
					SizingImage imgs = (SizingImage)i.GetValue(comp);
					if (imgs != null) {
						DirectoryInfo imgsDir = dir.CreateSubdirectory(i.Name);
						if (imgs.Bottom != null)
							SaveImage(imgs.Bottom, imgsDir, "Bottom");
						if (imgs.BottomLeft != null)
							SaveImage(imgs.BottomLeft, imgsDir, "BottomLeft");
						if (imgs.BottomRight != null)
							SaveImage(imgs.BottomRight, imgsDir, "BottomRight");
						if (imgs.Center != null)
							SaveImage(imgs.Center, imgsDir, "Center");
						if (imgs.Left != null)
							SaveImage(imgs.Left, imgsDir, "Left");
						if (imgs.Right != null)
							SaveImage(imgs.Right, imgsDir, "Right");
						if (imgs.Top != null)
							SaveImage(imgs.Top, imgsDir, "Top");
						if (imgs.TopLeft != null)
							SaveImage(imgs.TopLeft, imgsDir, "TopLeft");
						if (imgs.TopRight != null)
							SaveImage(imgs.TopRight, imgsDir, "TopRight");
					}
					continue;
				}
				// The interface is looked up by simple name, so any type implementing an interface
				// called ISkinObject is treated as a nested skin object.
				if (i.PropertyType.GetInterface("ISkinObject") != null) {
					object subSkinObj = i.GetValue(comp);
					if (subSkinObj != null) {
						DirectoryInfo subSkinObjDir = dir.CreateSubdirectory(i.Name);
						ExportToFolder(subSkinObj, subSkinObjDir);
					}
					continue;
				}
			}
		}
		/// <summary>
		/// Creates this node's folder, exports its component, then creates the "__Components"
		/// folder even for a node with no children and exports each child into it.
		/// </summary>
		public void ExportToFolder(DirectoryInfo parentDir)
		{
			DirectoryInfo dir = parentDir.CreateSubdirectory(this.Name);
			ExportToFolder(this._component, dir);
			DirectoryInfo compsDir = dir.CreateSubdirectory(COMPONENTS_DIRECTORY);
			foreach (ComponentTreeNode n in this.Nodes)
				n.ExportToFolder(compsDir);
		}
		/// <summary>
		/// Maps the image's stored format to a file extension. In-memory bitmaps are given "bmp",
		/// and a format not listed falls back to "img".
		/// </summary>
		static string GetImageExt(Image image)
		{
			if (image.RawFormat.Equals(ImageFormat.Bmp))
				return "bmp";
			if (image.RawFormat.Equals(ImageFormat.Emf))
				return "emf";
			if (image.RawFormat.Equals(ImageFormat.Exif))
				return "exif";
			if (image.RawFormat.Equals(ImageFormat.Gif))
				return "gif";
			if (image.RawFormat.Equals(ImageFormat.Icon))
				return "ico";
			if (image.RawFormat.Equals(ImageFormat.Jpeg))
				return "jpg";
			if (image.RawFormat.Equals(ImageFormat.MemoryBmp))
				return "bmp";
			if (image.RawFormat.Equals(ImageFormat.Png))
				return "png";
			if (image.RawFormat.Equals(ImageFormat.Tiff))
				return "tiff";
			if (image.RawFormat.Equals(ImageFormat.Wmf))
				return "wmf";
			return "img";
		}
		/// <summary>
		/// Mirror of the export walk, without the CanSaveValue or ShouldSerializeValue filters. A
		/// property changes only when a matching file or folder exists, so missing files leave
		/// current values as they are.
		/// </summary>
		static void ImportFromFolder(object comp, DirectoryInfo dir)
		{
			PropertyDescriptor[] infos = SkinObject.GetSkinPropertyInfos(comp.GetType());
			foreach (PropertyDescriptor i in infos) {
				if (i.PropertyType == typeof(Image)) {
					Image img;
					LoadImage(out img, dir, i.Name);
					if (img != null)
						i.SetValue(comp, img);
					continue;
				}
				if (i.PropertyType == typeof(ImageList)) {
					ImageList imgLst = (ImageList)i.GetValue(comp);
					// CreateDirectory on a path that already exists only returns its
					// DirectoryInfo; the existence check just above means nothing new is created.
					String imgDirName = dir.FullName + "\\" + i.Name;
					if (Directory.Exists(imgDirName)) {
						DirectoryInfo imgsDir = Directory.CreateDirectory(imgDirName);
						LoadImageList(ref imgLst, imgsDir);
						if (imgLst != null)
							i.SetValue(comp, imgLst);
					}
					continue;
				}
				if (i.PropertyType == typeof(SkinRegion)) {
					Image img;
					LoadImage(out img, dir, i.Name);
					if (img != null) {
						SkinRegion rgn = (SkinRegion)i.GetValue(comp);
						// A region created here spans the whole image, e.g. a 40x20 file gives a
						// region at (0,0) sized 40x20.
						if (rgn == null)
							rgn = new SkinRegion(0,0,img.Width, img.Height);
						// A newly created region gets the image and is assigned back to the
						// property.
						rgn.Bitmap = (Bitmap)img;
						i.SetValue(comp, rgn);
					}
					continue;
				}
				// Synchronises an existing collection with the folder. Each loadable file updates
				// or adds the region of the same name. Afterwards, Normal regions that had no file
				// are removed, while regions of other types are kept.
				if (i.PropertyType == typeof(SkinRegionCollection)) {
					SkinRegionCollection rgns = (SkinRegionCollection)i.GetValue(comp);
					String rgnsDirName = dir.FullName + "\\" + i.Name;
					if (rgns != null && Directory.Exists(rgnsDirName)) {
						DirectoryInfo rgnsDir = Directory.CreateDirectory(rgnsDirName);
						List<string> names = new List<string>();
						foreach (FileInfo fi in rgnsDir.GetFiles()) {
							System.Drawing.Image img;
							try {
								img = new Bitmap(fi.FullName);
							} catch {
								continue;
							}
							int extLen = fi.Extension.Length;
							// Strips the extension to get the region name, e.g. "Hover.png" gives
							// "Hover".
							string name = fi.Name.Remove(fi.Name.Length - extLen);
							names.Add(name);
							SkinRegion rgn = rgns[name];
							if (rgn == null) {
								rgn = new SkinRegion(0, 0, img.Width, img.Height);
								rgn.Name = name;
								rgns.Add(rgn);
							}
							rgn.Bitmap = (Bitmap)img;
						}
						// Removal goes through a copied array so the collection is not modified
						// while it is being enumerated.
						SkinRegion[] rgnsArray = new SkinRegion[rgns.Count];
						rgns.CopyTo(rgnsArray, 0);
						foreach (SkinRegion rgn in rgnsArray) {
							if (!names.Contains(rgn.Name) && rgn.RegionType == SkinRegionType.Normal)
								rgns.Remove(rgn);
						}
					}
					continue;
				}
				if (i.PropertyType == typeof(SizingImage)) {
					String imgsDirName = dir.FullName + "\\" + i.Name;
					if (Directory.Exists(imgsDirName)) {
						DirectoryInfo imgsDir = Directory.CreateDirectory(imgsDirName);
						
						// A missing SizingImage is created and assigned first, so each piece found
						// below is set on the instance the component holds.
						SizingImage imgs = (SizingImage)i.GetValue(comp);
						if (imgs == null) {
							imgs = new SizingImage();
							i.SetValue(comp, imgs);
						}
						Image img;
						LoadImage(out img, imgsDir, "Bottom");
						if (img != null)
							imgs.Bottom = img;
						
						LoadImage(out img, imgsDir, "BottomLeft");
						if (img != null)
							imgs.BottomLeft = img;
						
						LoadImage(out img, imgsDir, "BottomRight");
						if (img != null)
							imgs.BottomRight = img;
						
						LoadImage(out img, imgsDir, "Center");
						if (img != null)
							imgs.Center = img;
						
						LoadImage(out img, imgsDir, "Left");
						if (img != null)
							imgs.Left = img;
						
						LoadImage(out img, imgsDir, "Right");
						if (img != null)
							imgs.Right = img;
						
						LoadImage(out img, imgsDir, "Top");
						if (img != null)
							imgs.Top = img;

						LoadImage(out img, imgsDir, "TopLeft");
						if (img != null)
							imgs.TopLeft = img;

						LoadImage(out img, imgsDir, "TopRight");
						if (img != null)
							imgs.TopRight = img;
					}
					continue;
				}
				if (i.PropertyType.GetInterface("ISkinObject") != null) {
					object subSkinObj = i.GetValue(comp);
					String subSkinObjDirName = dir.FullName + "\\" + i.Name;
					// Nested skin objects are only filled in, never created, so a null value stays
					// null even when its folder exists.
					if (subSkinObj != null && Directory.Exists(subSkinObjDirName)) {
						DirectoryInfo subSkinObjDir = Directory.CreateDirectory(subSkinObjDirName);
						ImportFromFolder(subSkinObj, subSkinObjDir);
					}
					continue;
				}
			}
		}
		
		/// <summary>
		/// The folder is found by the node's current name, so a node renamed since export, together
		/// with its whole subtree, is skipped.
		/// </summary>
		public void ImportFromFolder(DirectoryInfo parentDir)
		{
			string dirName = parentDir.FullName + "\\" + this.Name;
			if (Directory.Exists(dirName)) {
				DirectoryInfo dir = Directory.CreateDirectory(dirName);
				ImportFromFolder(this._component, dir);
				string compsDirName = dir.FullName + "\\__Components";
				if (Directory.Exists(compsDirName)) {
					DirectoryInfo compsDir = Directory.CreateDirectory(compsDirName);
					foreach (ComponentTreeNode n in this.Nodes) {
						n.ImportFromFolder(compsDir);
					}
				}
			}
		}
		/// <summary>
		/// Takes the first file whose name is the given name plus any extension. "Top.*" matches
		/// "Top.png" but not "TopLeft.png". An unreadable file yields null rather than an
		/// exception.
		/// </summary>
		static void LoadImage(out Image image, DirectoryInfo dir, string name)
		{
			image = null;
			FileInfo[] files = dir.GetFiles(name + ".*");
			if (files != null && files.Length > 0) {
				try {
					image = new Bitmap(files[0].FullName);
				} catch (Exception) {
					image = null;
				}
			}
		}
		/// <summary>
		/// Rebuilds an image list from files named by index. Files that are not images or whose
		/// first name segment is not an integer are skipped. Images are added in ascending index
		/// order. A new list is sized to the largest width and height found, e.g. 16x16 and 24x20
		/// files give 24x20.
		/// </summary>
		static void LoadImageList(ref ImageList imageList, DirectoryInfo dir)
		{
			FileInfo[] files = dir.GetFiles();
			
			SortedList<int, Image> idxAndImgs = new SortedList<int, Image>();
			Dictionary<int, string> idxAndKeys = new Dictionary<int, string>();

			int width = 0;
			int height = 0;
			foreach (FileInfo fi in files) {
				string key = "";
				Image image;
				try {
					image = new Bitmap(fi.FullName);
				} catch {
					continue;
				}
				// Only the first segment is parsed as the index; the second segment, when present,
				// becomes the key.
				string[] fileNameAndKey = fi.Name.Split(new Char[] {'.'});
				int idx;
				try {
					idx = int.Parse(fileNameAndKey[0]);
				} catch {
					continue;
				}
				if (image.Width > width)
					width = image.Width;
				if (image.Height > height)
					height = image.Height;

				if (fileNameAndKey.Length > 1)
					key = fileNameAndKey[1];

				// A second file with the same leading index, such as "2.png" and "2.a.bmp", takes
				// the place of the first, since both collections need unique indexes.
				idxAndImgs[idx] = image;
				idxAndKeys[idx] = key;
			}
			// With no usable files the list is left untouched, and a null list stays null, so the
			// caller does not assign it.
			if (idxAndImgs.Count <= 0)
				return;

			// An existing list is cleared but keeps its own ImageSize and ColorDepth; only a new
			// list gets the computed size and 32-bit depth.
			if (imageList == null) {
				imageList = new ImageList();
				imageList.ColorDepth = ColorDepth.Depth32Bit;
				imageList.ImageSize = new Size(width, height);
			} else {
				imageList.Images.Clear();
			}

			// SortedList enumerates keys in ascending order, so gaps collapse: files 0 and 5
			// become list positions 0 and 1.
			foreach (int idx in idxAndImgs.Keys) {
				string key = idxAndKeys[idx];

				if (key != "")
					imageList.Images.Add(key, idxAndImgs[idx]);
				else
					imageList.Images.Add(idxAndImgs[idx]);
			}
		}
		/// <summary>
		/// The path is the name plus the extension derived from the image's stored format.
		/// </summary>
		static void SaveImage(Image image, DirectoryInfo dir, string name)
		{
			string fileName = dir.FullName + "\\" + name + "." + GetImageExt(image);
			image.Save(fileName);
		}
		/// <summary>
		/// The collection is bound to this node before the children are added. Only ISkinComponent
		/// Controls other than SkinContextMenuStrip get their events hooked, so only they follow
		/// designer moves.
		/// </summary>
		public ComponentTreeNode(Component component)
		{
			_component = component;
			_nodes = new ComponentTreeNodeCollection();
			_nodes.SetParentNode(this);
			if (component is ISkinComponent) {
				ISkinComponent sc = (ISkinComponent)component;
				Component[] comps = sc.GetSkinComponents();
				foreach (Component c in comps) {
					_nodes.Add(new ComponentTreeNode(c));
				}

				if (_component is Control && !(_component is SkinContextMenuStrip)) {
					((Control)_component).ParentChanged += ComponentTreeNode_ParentChanged;
					((Control)_component).ControlAdded += ComponentTreeNode_ControlAdded;
				}				 
			}
		}
		
		/// <summary>
		/// Keeps the tree order and the control's z-order in step by moving both.
		/// </summary>
		public void BringToFront()
		{
			ComponentTreeNodeCollection parentCollection = GetParentCollection();
			parentCollection.BringToFront(this);
			if (_component is Control)
				((Control)_component).BringToFront();
		}
		/// <summary>
		/// The pasted node must be a skin Control and not a context menu. The target must be a form
		/// or panel, or a tool strip panel receiving a ToolStrip.
		/// </summary>
		public bool CanPaste(ComponentTreeNode componentTreeNode)
		{
			if (componentTreeNode.Component is Control && !(componentTreeNode.Component is SkinContextMenuStrip) && componentTreeNode.Component is ISkinComponent) {
				if (_component is SkinForm || _component is SkinPanel || (_component is SkinToolStripPanel && componentTreeNode.Component is ToolStrip))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Reads a public Name property through reflection and falls back to ToString for
		/// components without one.
		/// </summary>
		public static string GetComponentName(Component component)
		{
			Type type = component.GetType();
			PropertyInfo nameProp = type.GetProperty("Name");
			if (nameProp != null)
				return (string)nameProp.GetValue(component, null);
			return component.ToString();
		}
		/// <summary>
		/// Depth-first search that returns the first node wrapping the component, or null when none
		/// does.
		/// </summary>
		public ComponentTreeNode GetNode(Component component)
		{
			if (component == null)
				return null;
			if (_component == component)
				return this;
			foreach (ComponentTreeNode n in _nodes) {
				ComponentTreeNode result = n.GetNode(component);
				if (result != null)
					return result;
			}
			return null;			
		}
		/// <summary>
		/// Joins names from the root down with ".-.", e.g. form "Main", panel "Top", button "Close"
		/// gives "Main.-.Top.-.Close"; a null node gives "".
		/// </summary>
		private static string GetNodePath(ComponentTreeNode node)
		{
			string path = "";
			while (node != null) {
				if (path != "")
					path = ".-." + path;
				path = node.Name + path;
				node = node.ParentNode;
			}
			return path;
		}
		/// <summary>
		/// A child node belongs to its parent's collection, a root to its tree's collection; a node
		/// with neither gets null.
		/// </summary>
		private ComponentTreeNodeCollection GetParentCollection()
		{
			ComponentTreeNodeCollection collection = null;
			if (ParentNode != null)
				collection = ParentNode.Nodes;
			else if (ParentTree != null)
				collection = ParentTree.Nodes;
			return collection;
		}
		/// <summary>
		/// Builds a WinForms TreeNode copy of the subtree; each Tag points back to its
		/// ComponentTreeNode.
		/// </summary>
		public TreeNode GetTreeNode()
		{
			TreeNode node = new TreeNode(this.Name);
			node.Tag = this;
			foreach (ComponentTreeNode n in _nodes) {
				node.Nodes.Add(n.GetTreeNode());
			}
			return node;
		}
		private void InvisibleComponent()
		{
			Type type = _component.GetType();
			PropertyInfo property = type.GetProperty("Visible");
			if (property != null)
				property.SetValue(_component, false, null);
		}
		/// <summary>
		/// Walks up the property grid items, matching either the raw value or a SkinTypeDescriptor
		/// that wraps it.
		/// </summary>
		static bool GridItemAncestor(GridItem item, object ancestor)
		{
			if (item.Value == ancestor)
				return true;
			if (item.Value is SkinTypeDescriptor && ((SkinTypeDescriptor)item.Value).Object == ancestor)
				return true;
			if (item.Parent == null)
				return false;
			return GridItemAncestor(item.Parent, ancestor);
		}
		/// <summary>
		/// Climbs to the nearest grid item whose property type implements ISkinObject, unwrapping a
		/// SkinTypeDescriptor if present; returns null when the top is reached without a match.
		/// </summary>
		static ISkinObject GridSkinItem(GridItem item)
		{
			if (item == null || item.PropertyDescriptor == null)
				return null;
			Type type = item.PropertyDescriptor.PropertyType;
			if (type.GetInterface(typeof(ISkinObject).FullName) != null) {
				if (item.Value is SkinTypeDescriptor)
					return (ISkinObject)((SkinTypeDescriptor)item.Value).Object;
				return (ISkinObject)item.Value;
			}
			return GridSkinItem(item.Parent);
		}
		/// <summary>
		/// The skinned notification runs for every change; the type-specific handlers run after it.
		/// </summary>
		public void OnPropertyChanged(PropertyValueChangedEventArgs e)
		{
			OnPropertyChanged_ReiseSkined(e);
			if (_component is SkinTabControl)
				OnPropertyChanged_SkinTabControl(e);
			else if (_component is SkinTabPage)
				OnPropertyChanged_SkinTabPage(e);
		}
		/// <summary>
		/// When the old value is null the search starts one grid level up. The nearest skin object,
		/// or else the node's own component, has its non-public OnSkined method invoked through
		/// reflection.
		/// </summary>
		private void OnPropertyChanged_ReiseSkined(PropertyValueChangedEventArgs e)
		{
			GridItem item = e.ChangedItem;
			if (e.OldValue == null)
				item = e.ChangedItem.Parent;
			ISkinObject skinComp;
			skinComp = GridSkinItem(item);
			if (skinComp == null)
				skinComp = this._component as ISkinObject;
			if (skinComp != null) {
				Type type = skinComp.GetType();
				MethodInfo method = type.GetMethod("OnSkined", BindingFlags.NonPublic | BindingFlags.Instance);
				method.Invoke(skinComp, null);
			}
		}
		private void OnPropertyChanged_SkinTabControl(PropertyValueChangedEventArgs e)
		{
			
		}
		private void OnPropertyChanged_SkinTabPage(PropertyValueChangedEventArgs e)
		{
			
		}
		/// <summary>
		/// Detaches the node from wherever it was before adding it here and flags it as pasted.
		/// </summary>
		public void Paste(ComponentTreeNode compNode)
		{
			compNode.Remove();
			compNode.Pasted = true;
			this._nodes.Add(compNode);
		}
		/// <summary>
		/// Removes the node from its collection. The control is detached only while it is still a
		/// child of the parent node's control. The component is then hidden through its Visible
		/// property.
		/// </summary>
		public void Remove()
		{
			ComponentTreeNodeCollection parentCollection = GetParentCollection();
			if (parentCollection != null)
				parentCollection.Remove(this);
			if (this._component is Control) {
				if (ParentNode != null && ParentNode.Component is Control) {
					Control parentControl = (Control)ParentNode.Component;
					Control control = (Control)this._component;
					if (control.Parent == parentControl)
						parentControl.Controls.Remove(control);
				}
			}
			InvisibleComponent();
		}
		/// <summary>
		/// True when the recorded parent node or tree no longer lists this node; a node with
		/// neither is never reported as removed.
		/// </summary>
		public bool Removed { get {
				if (ParentNode != null) {
					if (!ParentNode.Nodes.Contains(this))
						return true;
					else
						return false;
				} else if (ParentTree != null) {
					if (!ParentTree.Nodes.Contains(this))
						return true;
					else
						return false;
				}
				return false;
			} }
		/// <summary>
		/// Sets a public Name property through reflection; components without one are left
		/// unchanged.
		/// </summary>
		public void Rename(string newName)
		{
			Type type = _component.GetType();
			PropertyInfo property = type.GetProperty("Name");
			if (property != null)
				property.SetValue(_component, newName, null);
		}
		public void SendToBack()
		{
			ComponentTreeNodeCollection parentCollection = GetParentCollection();
			parentCollection.SendToBack(this);
			if (_component is Control)
				((Control)_component).SendToBack();
		}
		/// <summary>
		/// The parent link is stored before the control is reparented. The control's ParentChanged
		/// handler then finds the new parent equal to ParentNode and does not move the node again.
		/// </summary>
		internal void SetParentNode(ComponentTreeNode parent)
		{
			this._parentNode = parent;
			if (this._parentNode == null)
				_parentTree = null;
			else
				_parentTree = this._parentNode.ParentTree;

			if (this._component is Control && !(this._component is ContextMenuStrip) && parent != null && parent.Component is Control) {
				if (((Control)this._component).Parent != (Control)parent.Component) {
					// Undoes the hiding done by Remove, so a removed node becomes visible again
					// when it is attached elsewhere.
					VisibleComponent();
					Control cmp = ((Control)this._component);
					cmp.Parent = null; // To keep the zorder.
					cmp.Parent = (Control)parent.Component;
					cmp.BringToFront();
				}
			}
		}
		/// <summary>
		/// Makes this node a root of the given tree by clearing its parent node.
		/// </summary>
		internal void SetParentTree(ComponentTree parent)
		{
			this._parentNode = null;
			_parentTree = parent;
		}
		/// <summary>
		/// After the skin is applied, the node order is realigned with the controls' z-order.
		/// </summary>
		internal void SetSkin(SkinObject skin)
		{
			SkinObject.SetSkinForComponent(_component, skin);
			if (_component is Control) {
				Zorder();
			}
		}
		public override string ToString()
		{
			return this.Name;
		}
		private void VisibleComponent()
		{
			Type type = _component.GetType();
			PropertyInfo property = type.GetProperty("Visible");
			if (property != null)
				property.SetValue(_component, true, null);
		}
		/// <summary>
		/// Walks the control's child controls in order and sends each matching node to the back of
		/// the collection, then repeats the same step in every child node.
		/// </summary>
		private void Zorder()
		{
			if (!(_component is Control))
				return;
			foreach (Control control in ((Control)_component).Controls) {
				foreach (ComponentTreeNode node in _nodes) {
					if (node.Component == control) {
						_nodes.SendToBack(node);
						break;
					}
				}
			}
			foreach (ComponentTreeNode node in _nodes) {
				node.Zorder();
			}
		}
		/// <summary>
		/// The editor's view panel is ignored by name. A node is created only when the tree has
		/// none for the control yet, and nothing happens for a node outside a tree.
		/// </summary>
		void ComponentTreeNode_ControlAdded(object sender, ControlEventArgs e)
		{
			if (e.Control.Name == "XSkinEditor_viewRectPanel")
				return;
			ComponentTree tree = ParentTree;
			if (tree == null)
				return;
			ComponentTreeNode node = tree.GetNode(e.Control);
			if (node == null) {
				node = new ComponentTreeNode(e.Control);
				Nodes.Add(node);
			}
		}
		/// <summary>
		/// Finds the node for the control's new parent. If it differs from the current parent, the
		/// node leaves its old collection and, when the new parent is in the tree, is added under
		/// it and marked pasted. A control moved outside the tree simply drops out.
		/// </summary>
		void ComponentTreeNode_ParentChanged(object sender, EventArgs e)
		{
			ComponentTree tree = ParentTree;
			if (tree != null) {
				ComponentTreeNode parent = tree.GetNode(((Control)_component).Parent);
				if (parent != ParentNode) {
					ComponentTreeNodeCollection parentCollection = null;
					if (ParentNode != null)
						parentCollection = ParentNode.Nodes;
					else if (ParentTree != null)
						parentCollection = ParentTree.Nodes;
					if (parentCollection != null)
						parentCollection.Remove(this);
				}
				if (parent != null && parent != ParentNode) {
					_pasted = true;
					parent.Nodes.Add(this);
				}
				OnParentChanged();
			}
		}
	}
}

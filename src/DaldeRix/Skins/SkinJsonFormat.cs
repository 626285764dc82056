/*
 * Reads and writes skins as a JSON manifest plus PNG images, kept in a folder or in one zip
 * archive. Load turns any source into a folder, extracting archives to a temporary folder that is
 * deleted afterwards. It reads files through a Reader delegate and deserializes the manifest into
 * the JFile, JInfo and JItem contracts. FromJson then builds one SkinObject per item, chosen by
 * its "kind" string. Save runs the other way: it empties images/, ToJson maps each SkinObject to a
 * JItem by its runtime class, and a Writer stores each image under a unique cleaned-up name. The
 * kind strings written by ToJson must match the cases FromJson handles, or saved skins will not
 * load back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	/// <summary>
	/// Settings for Save, and the messages it collects along the way.
	/// </summary>
	public class SkinJsonSaveOptions
	{
		public SkinJsonSaveOptions()
		{
			// Save only appends to this list, so an options object reused across several saves
			// gathers the warnings of all of them.
			Warnings = new List<string>();
		}

		/// <summary>Values with no text form are skipped and listed in Warnings instead of failing.</summary>
		public bool SkipUnsupportedValues { get; set; }
		public List<string> Warnings { get; private set; }
	}

	/// <summary>
	/// The JSON skin format: a folder with skin.json and its images/ (png), or the same folder packed
	/// into one zip file (.xskinz/.skinz/.zip). Missing art loads as a blank placeholder.
	/// </summary>
	public static class SkinJsonFormat
	{
		public const string ManifestName = "skin.json";
		public const string ImagesFolder = "images";

		/// <summary>
		/// Root of skin.json: the "info" block followed by the "objects" list; Order fixes the
		/// member order in the written JSON.
		/// </summary>
		[DataContract]
		class JFile
		{
			[DataMember(Name = "info", Order = 1)] public JInfo Info;
			[DataMember(Name = "objects", Order = 2)] public List<JItem> Objects;
		}

		[DataContract]
		class JInfo
		{
			[DataMember(Name = "name", Order = 1)] public string Name;
			[DataMember(Name = "mode", Order = 2)] public string Mode;
			/// <summary>
			/// EmitDefaultValue = false leaves null members out of the output, and a missing key
			/// reads back as null on load.
			/// </summary>
			[DataMember(Name = "applicationVersion", Order = 3, EmitDefaultValue = false)] public string ApplicationVersion;
			[DataMember(Name = "interfaceVersion", Order = 4, EmitDefaultValue = false)] public string InterfaceVersion;
			[DataMember(Name = "screenShot", Order = 5, EmitDefaultValue = false)] public string ScreenShot;
		}

		[DataContract]
		class JItem
		{
			/// <summary>
			/// One node of the object tree; Kind decides how FromJson reads the other members, and
			/// Items holds the children of control, array, items, imagelist, regions and sizing
			/// nodes.
			/// </summary>
			[DataMember(Name = "name", Order = 1, EmitDefaultValue = false)] public string Name;
			[DataMember(Name = "kind", Order = 2)] public string Kind;
			[DataMember(Name = "type", Order = 3, EmitDefaultValue = false)] public string Type;
			[DataMember(Name = "value", Order = 4, EmitDefaultValue = false)] public string Value;
			[DataMember(Name = "image", Order = 5, EmitDefaultValue = false)] public string Image;
			[DataMember(Name = "reference", Order = 6, EmitDefaultValue = false)] public string Reference;
			[DataMember(Name = "items", Order = 7, EmitDefaultValue = false)] public List<JItem> Items;
		}

		/// <summary>Converts a legacy XML skin into outFolder (skin.json + images/).</summary>
		public static void ConvertXmlToJson(string xmlFile, string outFolder, SkinJsonSaveOptions options, ref SkinInfo info)
		{
			SkinInfo read;
			SkinObjectCollection skins = SkinXmlFormat.Load(xmlFile, out read, false);
			// The ref argument's incoming value is replaced by what the XML file declares before
			// Save writes it.
			info = read;
			Save(skins, outFolder, info, options);
		}

		/// <summary>Packs a skin folder (it must hold skin.json) into one zip file.</summary>
		public static void Pack(string folder, string packFile)
		{
			// Checking for the manifest first means a folder that is not a skin never turns into
			// an archive.
			if (!File.Exists(Path.Combine(folder, ManifestName)))
				throw new FileNotFoundException("The folder has no " + ManifestName, Path.Combine(folder, ManifestName));
			// ZipFile.CreateFromDirectory throws if the target exists, so an older pack is removed
			// first; the folder's contents go to the archive root, which is where Load looks for
			// skin.json.
			if (File.Exists(packFile))
				File.Delete(packFile);
			ZipFile.CreateFromDirectory(folder, packFile);
		}

		/// <summary>
		/// ToJson writes Type.FullName without an assembly, and Type.GetType finds such a name only
		/// in the calling assembly and mscorlib; the loop searches every loaded assembly, so
		/// "System.Windows.Forms.Button" is found too. Returns null for an empty or unknown name,
		/// and callers then fall back to object or object[].
		/// </summary>
		internal static Type FindType(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			Type t = Type.GetType(name);
			if (t != null)
				return t;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				t = a.GetType(name);
				if (t != null)
					return t;
			}
			return null;
		}

		#region Load

		class Reader
		{
			/// <summary>
			/// Maps a manifest-relative path (with '/' separators) to the file's bytes, or null
			/// when the file is missing.
			/// </summary>
			public Func<string, byte[]> Read;

			/// <summary>
			/// Returns the decoded image, or a blank bitmap when the path is null, the file is
			/// missing or the data is not an image (Bitmap then throws ArgumentException). The size
			/// is clamped to at least 1, so Size.Empty gives a 1x1 bitmap, because Bitmap rejects
			/// zero dimensions.
			/// </summary>
			public Image Image(string path, Size size)
			{
				byte[] data = path != null ? Read(path) : null;
				if (data != null) {
					try {
						return new Bitmap(new MemoryStream(data));
					} catch (ArgumentException) {
					}
				}
				// missing art: a blank placeholder of the expected size
				return new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			}
		}

		/// <summary>
		/// The path may be a skin folder, a manifest file with any name, or a packed archive.
		/// </summary>
		internal static SkinObjectCollection Load(string path, out SkinInfo info, bool infoOnly)
		{
			Reader r = new Reader();
			// A folder holds skin.json; a file path uses its directory for images and the file
			// itself as the manifest, so "C:\s\blue.json" gives folder "C:\s" and manifest
			// "blue.json".
			string folder = Directory.Exists(path) ? path : Path.GetDirectoryName(Path.GetFullPath(path));
			string manifest = Directory.Exists(path) ? ManifestName : Path.GetFileName(path);
			string tmp = null;
			// An archive overrides both values: it is extracted to a unique temporary folder, and
			// skin.json must sit at its root.
			if (Skin.IsPacked(path)) {
				tmp = Path.Combine(Path.GetTempPath(), "Skin_" + Guid.NewGuid().ToString("N"));
				ZipFile.ExtractToDirectory(path, tmp);
				folder = tmp;
				manifest = ManifestName;
			}
			r.Read = delegate(string p) {
				// A request for ManifestName is sent to the real manifest name; other paths have
				// '/' turned into the platform separator.
				string f = Path.Combine(folder, p == ManifestName ? manifest : p.Replace('/', Path.DirectorySeparatorChar));
				return File.Exists(f) ? File.ReadAllBytes(f) : null;
			};
			// The Reader copies every file into memory, so deleting the temporary folder in
			// finally (even when parsing throws) leaves the loaded bitmaps intact.
			try {
				return Load(path, r, out info, infoOnly);
			} finally {
				if (tmp != null)
					Directory.Delete(tmp, true);
			}
		}

		static SkinObjectCollection Load(string path, Reader r, out SkinInfo info, bool infoOnly)
		{
			byte[] json = r.Read(ManifestName);
			if (json == null)
				throw new FileNotFoundException("No " + ManifestName + " in " + path, path);
			JFile jf;
			using (MemoryStream ms = new MemoryStream(json))
				jf = (JFile)new DataContractJsonSerializer(typeof(JFile)).ReadObject(ms);
			info = new SkinInfo();
			if (jf.Info != null) {
				info.Name = jf.Info.Name;
				info.Mode = jf.Info.Mode;
				info.ApplicationVersion = jf.Info.ApplicationVersion;
				info.InterfaceVersion = jf.Info.InterfaceVersion;
				// The screenshot is loaded only when its file exists, so a missing file leaves
				// ScreenShot null rather than a placeholder.
				if (jf.Info.ScreenShot != null && r.Read(jf.Info.ScreenShot) != null)
					info.ScreenShot = (Bitmap)r.Image(jf.Info.ScreenShot, Size.Empty);
			}
			// Falls back to the file or folder name without its extension; TrimEnd drops a
			// trailing separator, so "C:\skins\Blue\" gives "Blue".
			if (string.IsNullOrEmpty(info.Name))
				info.Name = Path.GetFileNameWithoutExtension(Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar));
			// With infoOnly the info is filled in but no objects are built, and the result is
			// null.
			if (infoOnly)
				return null;
			SkinObjectCollection skins = new SkinObjectCollection();
			if (jf.Objects != null)
				foreach (JItem j in jf.Objects)
					skins.Add(FromJson(j, r));
			return skins;
		}

		/// <summary>
		/// Value is "x, y, w, h" in invariant form; when it is absent the region is empty. A
		/// missing image becomes a placeholder the size of the rectangle.
		/// </summary>
		static SkinRegion ReadRegion(JItem j, Reader r)
		{
			Rectangle rc = (Rectangle)TypeDescriptor.GetConverter(typeof(Rectangle)).ConvertFromInvariantString(j.Value ?? "0, 0, 0, 0");
			SkinRegion rgn = new SkinRegion(rc.X, rc.Y, rc.Width, rc.Height);
			rgn.Name = j.Name;
			if (!string.IsNullOrEmpty(j.Type))
				rgn.RegionType = (SkinRegionType)Enum.Parse(typeof(SkinRegionType), j.Type);
			if (j.Image != null)
				rgn.Bitmap = (Bitmap)r.Image(j.Image, rc.Size);
			return rgn;
		}

		static Size ReadSize(string s)
		{
			// "16, 16" gives 16x16; null or empty gives Size.Empty.
			return string.IsNullOrEmpty(s) ? Size.Empty : (Size)TypeDescriptor.GetConverter(typeof(Size)).ConvertFromInvariantString(s);
		}

		static SkinObject FromJson(JItem j, Reader r)
		{
			// An unknown or absent type name gives null, and the cases below substitute object or
			// object[].
			Type t = FindType(j.Type);
			switch (j.Kind) {
			case "null":
				return new SkinNullObject(j.Name, t ?? typeof(object));
			case "color":
				// The color and font strings are parsed by the same invariant TypeConverters that
				// ToJson used to write them.
				return new SkinColorObject(j.Name, (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(j.Value));
			case "font":
				return new SkinFontObject(j.Name, (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(j.Value));
			case "image":
				return new SkinPropertyObject(j.Name, typeof(Image), r.Image(j.Image, Size.Empty));
			case "imagelist": {
					ImageList il = new ImageList();
					// 32-bit depth keeps the PNG alpha; ImageSize is set before images are added,
					// and it also sizes the placeholders for missing images.
					il.ColorDepth = ColorDepth.Depth32Bit;
					il.ImageSize = ReadSize(j.Value);
					if (j.Items != null)
						foreach (JItem i in j.Items)
							il.Images.Add(i.Name ?? "", r.Image(i.Image, il.ImageSize));
					return new SkinImageListObject(j.Name, il);
				}
			case "region":
				return new SkinPropertyObject(j.Name, typeof(SkinRegion), ReadRegion(j, r));
			case "regions": {
					Size s = ReadSize(j.Value);
					SkinRegionCollection rc = new SkinRegionCollection(s.Width, s.Height);
					if (j.Items != null)
						foreach (JItem i in j.Items)
							rc.Add(ReadRegion(i, r));
					return new SkinPropertyObject(j.Name, typeof(SkinRegionCollection), rc);
				}
			case "sizing": {
					SizingImage si = new SizingImage();
					if (j.Items != null)
						foreach (JItem i in j.Items) {
							// Each child is named after a SizingImage property; names that match
							// no property are ignored.
							System.Reflection.PropertyInfo p = typeof(SizingImage).GetProperty(i.Name ?? "");
							if (p != null)
								p.SetValue(si, r.Image(i.Image, Size.Empty), null);
						}
					return new SkinPropertyObject(j.Name, typeof(SizingImage), si);
				}
			case "control": {
					SkinControlObject o = new SkinControlObject(j.Name, t ?? typeof(object));
					// The reference is kept as read; SkinObjectCollection.ResolveReferences later
					// copies items into controls that have none of their own.
					o.ReferenceSkinPath = j.Reference;
					if (j.Items != null)
						foreach (JItem i in j.Items)
							o.Items.Add(FromJson(i, r));
					return o;
				}
			case "array": {
					SkinArrayObject a = new SkinArrayObject(j.Name, t ?? typeof(object[]));
					if (j.Items != null)
						foreach (JItem i in j.Items)
							a.Add(FromJson(i, r));
					return a;
				}
			case "items": {
					SkinItemsObject a = new SkinItemsObject(j.Name, t ?? typeof(object[]));
					if (j.Items != null)
						foreach (JItem i in j.Items)
							a.Items.Add(FromJson(i, r));
					return a;
				}
			// Covers "value" and any other kind: with no known type, or type string, the raw text
			// is kept; otherwise the type's converter parses it, so type "System.Int32" with value
			// "12" gives 12.
			default:
				if (t == null || t == typeof(string))
					return new SkinPropertyObject(j.Name, typeof(string), j.Value);
				return new SkinPropertyObject(j.Name, t, TypeDescriptor.GetConverter(t).ConvertFromInvariantString(j.Value));
			}
		}

		#endregion

		#region Save

		class Writer
		{
			public string Folder;
			public SkinJsonSaveOptions Options;
			/// <summary>
			/// Names are compared ignoring case so that two images whose names differ only in case
			/// do not overwrite one file on a case-insensitive file system.
			/// </summary>
			HashSet<string> _names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			public string Put(Image image, string baseName)
			{
				if (image == null)
					return null;
				StringBuilder sb = new StringBuilder();
				// Every character other than a letter, digit, '.', '_' or '-' becomes '_', so
				// "Form1 panel" gives "Form1_panel".
				foreach (char c in baseName)
					sb.Append(char.IsLetterOrDigit(c) || c == '.' || c == '_' || c == '-' ? c : '_');
				string name = sb.ToString();
				// A repeated name gets a suffix counted from 2: "a", then "a_2", then "a_3".
				for (int n = 2; !_names.Add(name); n++)
					name = sb.ToString() + "_" + n;
				string dir = Path.Combine(Folder, ImagesFolder);
				Directory.CreateDirectory(dir);
				image.Save(Path.Combine(dir, name + ".png"), ImageFormat.Png);
				// The returned path is relative, with '/', which is the form Reader.Read expects.
				return ImagesFolder + "/" + name + ".png";
			}
		}

		/// <summary>Writes skins into folder as skin.json + images/.</summary>
		public static void Save(SkinObjectCollection skins, string folder, SkinInfo info, SkinJsonSaveOptions options)
		{
			Directory.CreateDirectory(folder);
			string images = Path.Combine(folder, ImagesFolder);
			// images/ is cleared so no files from an earlier save linger; this matches the
			// Writer's name set, which starts empty.
			if (Directory.Exists(images))
				Directory.Delete(images, true);
			Writer w = new Writer();
			w.Folder = folder;
			w.Options = options ?? new SkinJsonSaveOptions();
			JFile jf = new JFile();
			jf.Info = new JInfo();
			if (info != null) {
				jf.Info.Name = info.Name;
				jf.Info.Mode = info.Mode;
				jf.Info.ApplicationVersion = info.ApplicationVersion;
				jf.Info.InterfaceVersion = info.InterfaceVersion;
				// The screenshot is the first image Put, so it keeps the plain name
				// "screenshot.png".
				jf.Info.ScreenShot = w.Put(info.ScreenShot, "screenshot");
			}
			// The top-level path is empty, so each form's path starts with its own name.
			jf.Objects = ToJson(skins, w, "");
			using (FileStream fs = File.Create(Path.Combine(folder, ManifestName)))
			using (XmlDictionaryWriterHolder h = new XmlDictionaryWriterHolder(fs))
				new DataContractJsonSerializer(typeof(JFile)).WriteObject(h.Writer, jf);
		}

		/// <summary>
		/// The arguments are: no byte-order mark, the stream is not owned by the writer, and
		/// indented output. Dispose flushes, so the whole JSON reaches the file before the
		/// enclosing FileStream closes.
		/// </summary>
		sealed class XmlDictionaryWriterHolder : IDisposable
		{
			public System.Xml.XmlDictionaryWriter Writer;

			public XmlDictionaryWriterHolder(Stream s)
			{
				Writer = JsonReaderWriterFactory.CreateJsonWriter(s, new UTF8Encoding(false), false, true);
			}

			public void Dispose()
			{
				Writer.Flush();
				Writer.Close();
			}
		}

		static List<JItem> ToJson(IEnumerable<SkinObject> items, Writer w, string path)
		{
			List<JItem> list = new List<JItem>();
			foreach (SkinObject o in items) {
				// Paths are the dotted object names used for image files and warnings, e.g.
				// "Form1", then "Form1.panel1", then "Form1.panel1.BackgroundImage".
				JItem j = ToJson(o, w, path.Length == 0 ? o.Name ?? "" : path + "." + o.Name);
				// A null item is a value skipped under SkipUnsupportedValues.
				if (j != null)
					list.Add(j);
			}
			return list;
		}

		/// <summary>
		/// The inverse of ReadRegion; Type is written only for a region type other than Normal.
		/// </summary>
		static JItem Region(SkinRegion r, Writer w, string path)
		{
			JItem j = new JItem();
			j.Name = r.Name;
			j.Kind = "region";
			j.Value = TypeDescriptor.GetConverter(typeof(Rectangle)).ConvertToInvariantString(r.Bounds);
			if (r.RegionType != SkinRegionType.Normal)
				j.Type = r.RegionType.ToString();
			j.Image = w.Put(r.Bitmap, path);
			return j;
		}

		static JItem ToJson(SkinObject o, Writer w, string path)
		{
			JItem j = new JItem();
			j.Name = o.Name;
			// The reference is written for every kind, but FromJson reads it back only for control
			// items.
			j.Reference = o.ReferenceSkinPath;
			if (o is SkinNullObject) {
				j.Kind = "null";
				j.Type = o.ValueType.FullName;
			} else if (o is SkinColorObject) {
				j.Kind = "color";
				j.Value = TypeDescriptor.GetConverter(typeof(Color)).ConvertToInvariantString(((SkinColorObject)o).Color);
			} else if (o is SkinFontObject) {
				j.Kind = "font";
				j.Value = TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(((SkinFontObject)o).Font);
			} else if (o is SkinImageListObject) {
				ImageList il = ((SkinImageListObject)o).ImageList;
				j.Kind = "imagelist";
				j.Value = TypeDescriptor.GetConverter(typeof(Size)).ConvertToInvariantString(il.ImageSize);
				j.Items = new List<JItem>();
				for (int i = 0; i < il.Images.Count; i++) {
					JItem ji = new JItem();
					ji.Name = il.Images.Keys[i];
					ji.Kind = "image";
					// Image file names use the position within the list, e.g.
					// "Form1.imageList1.0"; the key, which may be empty, goes in Name.
					ji.Image = w.Put(il.Images[i], path + "." + i);
					j.Items.Add(ji);
				}
			} else if (o is SkinControlObject) {
				j.Kind = "control";
				j.Type = o.ValueType.FullName;
				j.Items = ToJson(((SkinControlObject)o).Items, w, path);
			} else if (o is SkinItemsObject) {
				j.Kind = "items";
				j.Type = o.ValueType.FullName;
				j.Items = ToJson(((SkinItemsObject)o).Items, w, path);
			} else if (o is SkinArrayObject) {
				j.Kind = "array";
				j.Type = o.ValueType.FullName;
				List<SkinObject> l = new List<SkinObject>();
				foreach (SkinObject i in (SkinArrayObject)o)
					l.Add(i);
				j.Items = ToJson(l, w, path);
			} else {
				object v = ((SkinPropertyObject)o).Value;
				if (v is Image) {
					j.Kind = "image";
					j.Image = w.Put((Image)v, path);
				} else if (v is SkinRegion) {
					j = Region((SkinRegion)v, w, path);
					// Region named the item after the region itself, so the property name is put
					// back.
					j.Name = o.Name;
				} else if (v is SkinRegionCollection) {
					SkinRegionCollection rc = (SkinRegionCollection)v;
					j.Kind = "regions";
					// Written as "w, h", so ReadSize can parse it.
					j.Value = rc.Width + ", " + rc.Height;
					j.Items = new List<JItem>();
					foreach (SkinRegion r in rc)
						j.Items.Add(Region(r, w, path + "." + r.Name));
				} else if (v is SizingImage) {
					j.Kind = "sizing";
					j.Items = new List<JItem>();
					// Every public SizingImage property that holds an image is stored under its
					// property name; null images are left out.
					foreach (System.Reflection.PropertyInfo p in typeof(SizingImage).GetProperties()) {
						Image img = p.GetValue(v, null) as Image;
						if (img == null)
							continue;
						JItem ji = new JItem();
						ji.Name = p.Name;
						ji.Kind = "image";
						ji.Image = w.Put(img, path + "." + p.Name);
						j.Items.Add(ji);
					}
				} else {
					TypeConverter conv = TypeDescriptor.GetConverter(o.ValueType);
					// A string always passes. Any other value needs a converter that works in both
					// directions, or it could not be read back. Unless SkipUnsupportedValues is
					// set, this aborts the save; when it is set, the item is dropped and a warning
					// recorded.
					if (!(v is string) && (conv == null || !conv.CanConvertTo(typeof(string)) || !conv.CanConvertFrom(typeof(string)))) {
						string msg = "'" + path + "': a value of type " + o.ValueType.FullName + " has no text form";
						if (!w.Options.SkipUnsupportedValues)
							throw new NotSupportedException(msg);
						w.Options.Warnings.Add(msg);
						return null;
					}
					j.Kind = "value";
					j.Type = o.ValueType.FullName;
					// Kind "value" is read back by FromJson's default case.
					j.Value = v as string ?? conv.ConvertToInvariantString(v);
				}
			}
			return j;
		}

		#endregion
	}
}

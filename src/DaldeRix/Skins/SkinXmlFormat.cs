/*
 * Reads and writes the legacy XML skin. Load parses the file and fills a SkinInfo from its
 * SkinInfo element, using the root and the file name as fallbacks. Unless only the info is wanted,
 * it then turns each named child element into a SkinControlObject through ReadObject. Property
 * values are stored as base64 BinaryFormatter data: Encode writes them and Decode reads them back
 * through SkinBinder. Save builds the same element shape, so a saved file loads back into the same
 * tree of objects.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

namespace DaldeRix.Skins
{
	/// <summary>
	/// The legacy XML skin (.xskin/.xsgui/.xsosd): an element with a name attribute per component,
	/// a child element per property holding the base64 binary-serialized value, and a SkinInfo element.
	/// </summary>
	internal static class SkinXmlFormat
	{
		/// <summary>Lets only drawing, forms, core and skin types out of the binary data.</summary>
		sealed class SkinBinder : SerializationBinder
		{
			/// <summary>
			/// A type resolves only if its assembly has the same simple name as the assembly of
			/// object, Color, Form or SkinRegion. The rest of the assembly name is ignored, and the
			/// type is looked up there by its full name.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				string asm = new System.Reflection.AssemblyName(assemblyName).Name;
				foreach (Type known in new Type[] { typeof(object), typeof(Color), typeof(System.Windows.Forms.Form), typeof(SkinRegion) }) {
					if (known.Assembly.GetName().Name == asm) {
						Type t = known.Assembly.GetType(typeName);
						if (t != null)
							return t;
					}
				}
				// Throwing stops the deserialization; Decode catches the exception and keeps the
				// element text instead.
				throw new SerializationException("Type not allowed in a skin: " + typeName);
			}
		}

		/// <summary>
		/// Blank text gives null. Text that fails to decode for any reason, such as a disallowed
		/// type or text that is not base64, comes back trimmed as a plain string, so a property can
		/// end up holding a string value.
		/// </summary>
		static object Decode(string text)
		{
			text = text.Trim();
			if (text.Length == 0)
				return null;
			try {
				using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(text))) {
					BinaryFormatter f = new BinaryFormatter();
					f.Binder = new SkinBinder();
					return f.Deserialize(ms);
				}
			} catch (Exception) {
				return text;
			}
		}

		static string Encode(object value)
		{
			using (MemoryStream ms = new MemoryStream()) {
				new BinaryFormatter().Serialize(ms, value);
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static SkinObjectCollection Load(string fileName, out SkinInfo info, bool infoOnly)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities named in the file are not fetched
			// during loading.
			doc.XmlResolver = null;
			doc.Load(fileName);
			XmlElement root = doc.DocumentElement;
			info = new SkinInfo();
			// The info element may be the root itself or a direct child of it.
			XmlElement ie = root.Name == "SkinInfo" ? root : root["SkinInfo"];
			if (ie != null) {
				info.Name = Text(ie, "Name");
				info.Mode = Text(ie, "Mode");
				info.ApplicationVersion = Text(ie, "ApplicationVersion");
				info.InterfaceVersion = Text(ie, "InterfaceVersion");
				string shot = Text(ie, "ScreenShot");
				if (!string.IsNullOrEmpty(shot))
					info.ScreenShot = Decode(shot) as Bitmap;
			}
			// A missing name falls back to the root's name attribute, else to the file name
			// without extension, e.g. Blue for Blue.xskin.
			if (string.IsNullOrEmpty(info.Name))
				info.Name = root.HasAttribute("name") ? root.GetAttribute("name") : Path.GetFileNameWithoutExtension(fileName);
			// Without a stored mode, .xsosd (case ignored) gives OSD and every other extension
			// gives GUI.
			if (string.IsNullOrEmpty(info.Mode))
				info.Mode = string.Equals(Path.GetExtension(fileName), ".xsosd", StringComparison.OrdinalIgnoreCase) ? "OSD" : "GUI";
			// Callers that want just the info get null, not an empty collection.
			if (infoOnly)
				return null;
			SkinObjectCollection skins = new SkinObjectCollection();
			foreach (XmlNode n in root.ChildNodes) {
				XmlElement e = n as XmlElement;
				// Only elements with a name attribute are components; this skips the SkinInfo
				// element.
				if (e != null && e.HasAttribute("name"))
					skins.Add(ReadObject(e));
			}
			return skins;
		}

		static string Text(XmlElement e, string name)
		{
			XmlElement c = e[name];
			return c != null ? c.InnerText : null;
		}

		static SkinControlObject ReadObject(XmlElement e)
		{
			// An unknown or missing type attribute falls back to object instead of failing the
			// load.
			SkinControlObject o = new SkinControlObject(e.GetAttribute("name"), SkinJsonFormat.FindType(e.GetAttribute("type")) ?? typeof(object));
			if (e.HasAttribute("reference"))
				o.ReferenceSkinPath = e.GetAttribute("reference");
			foreach (XmlNode n in e.ChildNodes) {
				XmlElement c = n as XmlElement;
				if (c == null)
					continue;
				// A named child is a nested component, read recursively; any other child element
				// is a property whose element name is the property name.
				if (c.HasAttribute("name")) {
					o.Items.Add(ReadObject(c));
					continue;
				}
				object v = Decode(c.InnerText);
				// The property type is taken from the decoded value, so an empty element gives a
				// null value of type object.
				o.Items.Add(SkinObject.CreateSkinObject(c.Name, v != null ? v.GetType() : typeof(object), v));
			}
			return o;
		}

		public static void Save(SkinObjectCollection skins, string fileName, SkinInfo info)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Skin");
			doc.AppendChild(root);
			if (info != null) {
				XmlElement ie = doc.CreateElement("SkinInfo");
				root.AppendChild(ie);
				Add(ie, "Name", info.Name);
				Add(ie, "Mode", info.Mode);
				Add(ie, "ApplicationVersion", info.ApplicationVersion);
				Add(ie, "InterfaceVersion", info.InterfaceVersion);
				if (info.ScreenShot != null)
					Add(ie, "ScreenShot", Encode(info.ScreenShot));
			}
			// Only SkinControlObject entries are written at the top level; other kinds in the
			// collection are dropped.
			foreach (SkinObject o in skins)
				if (o is SkinControlObject)
					WriteObject(root, (SkinControlObject)o);
			doc.Save(fileName);
		}

		static void Add(XmlElement parent, string name, string text)
		{
			XmlElement e = parent.OwnerDocument.CreateElement(name);
			// Null text becomes an empty element, which Decode reads back as null.
			e.InnerText = text ?? "";
			parent.AppendChild(e);
		}

		static void WriteObject(XmlElement parent, SkinControlObject o)
		{
			XmlElement e = parent.OwnerDocument.CreateElement("Object");
			e.SetAttribute("name", o.Name ?? "");
			// This full type name is what ReadObject passes to SkinJsonFormat.FindType on load.
			e.SetAttribute("type", o.ValueType.FullName);
			if (!string.IsNullOrEmpty(o.ReferenceSkinPath))
				e.SetAttribute("reference", o.ReferenceSkinPath);
			parent.AppendChild(e);
			foreach (SkinObject i in o.Items) {
				if (i is SkinControlObject) {
					WriteObject(e, (SkinControlObject)i);
					continue;
				}
				object v = i.CreateValue();
				try {
					// Encode runs before Add, so if serialization throws, no element is created
					// for that property and the remaining items are still written.
					Add(e, i.Name, v == null ? "" : Encode(v));
				} catch (SerializationException) {
					// values with no binary form (image lists) are not kept in this format
				}
			}
		}
	}
}

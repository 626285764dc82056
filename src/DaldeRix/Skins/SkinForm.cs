using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace DaldeRix.Skins
{
	public class SkinFormCreatingException : Exception
	{
		public SkinFormCreatingException(string message, Exception inner) : base(message, inner)
		{
		}
	}

	/// <summary>The skin file is made for another kind of window (GUI/OSD).</summary>
	public class IncorrectSkinVersionException : Exception
	{
		public IncorrectSkinVersionException(string message) : base(message)
		{
		}
	}

	/// <summary>
	/// A form that takes a skin: its own skin properties and those of its skinned controls and
	/// context menus. With no skin it is a plain form.
	/// </summary>
	public class SkinForm : Form, ISkinComponent
	{
		SkinObject _defaultSkin;

		public event SkinedHandler Skined;

		/// <summary>Other forms of the application that the skin editor shows beside this one.</summary>
		public virtual SkinForm[] GetOtherForms()
		{
			return new SkinForm[0];
		}

		/// <summary>The main form followed by its other forms.</summary>
		public static SkinForm[] GetOtherForms(SkinForm mainForm)
		{
			List<SkinForm> list = new List<SkinForm>();
			list.Add(mainForm);
			list.AddRange(mainForm.GetOtherForms());
			return list.ToArray();
		}

		/// <summary>The form that shows the given component (this form itself).</summary>
		public virtual SkinForm GetOwnerForm(object component)
		{
			return this;
		}

		/// <summary>Creates a form of the type, trying the (bool designMode) constructor, then the parameterless one.</summary>
		public static SkinForm CreateDefaultSkinForm(Type formType, bool designMode)
		{
			try {
				ConstructorInfo ci = formType.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(bool) }, null);
				if (ci != null)
					return (SkinForm)ci.Invoke(new object[] { designMode });
				return (SkinForm)Activator.CreateInstance(formType, true);
			} catch (Exception e) {
				throw new SkinFormCreatingException("Cannot create the skin form " + formType.FullName, e);
			}
		}

		public virtual Component[] GetSkinComponents()
		{
			List<Component> list = new List<Component>(SkinObject.GetChildSkinComponents(this));
			for (Type t = GetType(); t != typeof(SkinForm); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (typeof(SkinContextMenuStrip).IsAssignableFrom(f.FieldType)) {
						Component c = (Component)f.GetValue(this);
						if (c != null && !list.Contains(c))
							list.Add(c);
					}
				}
			}
			return list.ToArray();
		}

		public virtual SkinObject GetSkinObject()
		{
			return SkinObject.CreateSkinObject(Name, GetType(), this);
		}

		public virtual void SetSkinObject(SkinObject skin)
		{
			if (_defaultSkin == null)
				_defaultSkin = SkinObject.CreateSkinObject(Name, GetType(), this, true);
			SkinObject.SetSkinForComponent(this, skin);
			OnSkined();
		}

		/// <summary>The skin the form had before the first skin was set on it.</summary>
		public SkinObject GetDefaultSkinObject()
		{
			return _defaultSkin ?? GetSkinObject();
		}

		/// <summary>Loads a skin file or folder and sets the skin kept there for this form (by Name).</summary>
		public void SetSkins(string fileName)
		{
			SkinInfo info;
			SkinObjectCollection skins = SkinObjectCollection.LoadFrom(fileName, out info);
			if (!string.IsNullOrEmpty(info.Mode) && (info.Mode == "OSD") != (this is OSDForm))
				throw new IncorrectSkinVersionException("The skin is for " + info.Mode + " windows: " + fileName);
			SkinObject skin = skins.GetSkinObject(Name);
			if (skin != null)
				SetSkinObject(skin);
		}

		protected virtual void OnSkined()
		{
			Invalidate(true);
			if (Skined != null)
				Skined(this, EventArgs.Empty);
		}
	}
}

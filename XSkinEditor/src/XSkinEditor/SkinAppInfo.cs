/*
 * Loads a skin application assembly from disk, along with any same-folder DLLs it references, and
 * creates the main skin form named by the assembly's AssemblyMainSkinFormAttribute. Create is the
 * only way to build a SkinAppInfo. When setup fails, it shows a message box and returns null.
 * GetForms splits the form list, fixed at construction, into OSD and non-OSD forms.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using DaldeRix.Skins;
using System.Windows.Forms;

namespace XSkinEditor
{
	public class SkinAppInfo
	{
		//---------------------------------------------
		private Assembly _assembly;
		private SkinForm[] _allForms;
		private string _filename;
		private SkinForm _mainForm;
		private Type _mainFormType;
		//---------------------------------------------
		private SkinAppInfo(string filename, Assembly asm, SkinForm mainForm)
		{
			_filename = filename;
			_assembly = asm;
			_mainForm = mainForm;
			_mainFormType = mainForm.GetType();
			// This is computed once here, so AllForms and GetForms keep the forms from creation
			// time and never refresh.
			_allForms = SkinForm.GetOtherForms(_mainForm);
		}
		//---------------------------------------------
		public Assembly Assembly { get { return _assembly;} }
		public SkinForm[] AllForms { get { return _allForms;} }
		public string FileName { get { return _filename; } }
		public SkinForm MainForm { get { return _mainForm; } }
		public Type MainFormType { get { return _mainFormType; } }
		//---------------------------------------------
		public static SkinAppInfo Create(string filename)
		{
			// This call sits outside the try below, so I/O or load errors reach the caller instead
			// of the message box.
			Assembly asm = LoadAssemblis(filename);
			if (asm == null)
				return null;

			try
			{
				object[] attrib = null;
				try
				{
					// An AssemblyMainSkinFormException raised while reading the attribute is
					// rewrapped here so that the outer catch reports it.
					attrib = asm.GetCustomAttributes(typeof(AssemblyMainSkinFormAttribute), true);
				}
				catch (AssemblyMainSkinFormException mainSkinFormEx)
				{
					throw new SkinApplicationException(mainSkinFormEx.Message);
				}

				if (attrib == null || attrib.Length <= 0)
					throw new SkinApplicationException("Для приложения не задан тип основной скин-формы.");

				Type type = ((AssemblyMainSkinFormAttribute)attrib[0]).SkinFormType;

				SkinForm mainForm = null;

				// A constructor taking a bool, public or not, is preferred and is called with
				// true. Otherwise the public parameterless constructor is used.
				ConstructorInfo cInfo = type.GetConstructor(
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
					null, new Type[] { typeof(bool) }, null);

				if (cInfo != null)
				{
					try { mainForm = (SkinForm)cInfo.Invoke(new object[] { true }); }
					catch (Exception ex) { throw new SkinApplicationException("Возникло исключение при создание основной формы", ex); }
				}
				else
				{
					cInfo = type.GetConstructor(new Type[] { });
					if (cInfo == null)
						throw new SkinApplicationException("Тип основной скин-формы приложения не имеет конструктор без параметров.");

					try { mainForm = (SkinForm)cInfo.Invoke(new object[] { }); }
					catch (Exception ex) { throw new SkinApplicationException("Возникло исключение при создание основной формы", ex); }

				}

				return new SkinAppInfo(filename, asm, mainForm);

			}
			catch (SkinApplicationException saEx)
			{
				ShowException(saEx);
				return null;
			}
		}
		//---------------------------------------------
		public SkinForm[] GetForms(bool osd)
		{
			List<SkinForm> forms = new List<SkinForm>();
			foreach (SkinForm sform in _allForms)
			{
				// An OSDForm is kept only when osd is true, and any other form only when it is
				// false. The two calls therefore partition AllForms and keep its order.
				if (sform is OSDForm)
				{
					if (osd)
						forms.Add(sform);
				}
				else
				{
					if (!osd)
						forms.Add(sform);
				}
			}
			return forms.ToArray();
		}
		//---------------------------------------------
		private static Assembly LoadAssemblis(string filename)
		{
			FileInfo fi = new FileInfo(filename);
			DirectoryInfo di = fi.Directory;

			// This changes the process-wide current directory to the assembly's folder, and the
			// change stays after Create returns.
			Directory.SetCurrentDirectory(di.FullName);
			Assembly mainAssembly = Assembly.LoadFile(filename);

			
			AssemblyName[] refAssembly = mainAssembly.GetReferencedAssemblies();

			// A DLL is loaded only if its simple name matches one of the main assembly's
			// references. Versions are not compared.
			FileInfo[] dllFiles = di.GetFiles("*.dll");
			foreach (FileInfo file in dllFiles)
			{
				try
				{
					AssemblyName refAsmName = AssemblyName.GetAssemblyName(file.FullName);
					foreach (AssemblyName asmName in refAssembly)
					{
						if (asmName.Name == refAsmName.Name)
						{
							Assembly.LoadFile(file.FullName);
							break;
						}
					}
				}
				catch (BadImageFormatException)
				{
					// DLLs that are not assemblies fail in GetAssemblyName and are skipped.
					continue;
				}
			}
			return mainAssembly;
		}
		//---------------------------------------------
		public static void ShowException(Exception exception)
		{
			string str = "";
			Exception nextEx = exception;
			// This walks the InnerException chain from outermost to innermost, adding the type,
			// message and stack trace of each exception. The caption uses the outermost type's
			// full name.
			while (nextEx != null)
			{
				str += nextEx.GetType().Name + ": " + nextEx.Message + "\n";
				str += "StackTrace:\n" + nextEx.StackTrace + "\n\n";
				nextEx = nextEx.InnerException;
			}
			MessageBox.Show(str, exception.GetType().FullName);
		}
	}
}

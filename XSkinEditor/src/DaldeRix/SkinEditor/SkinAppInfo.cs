/*
 * Loads a skin application assembly from a file, along with the DLLs beside it that it references,
 * and wraps its main skin form in a SkinAppInfo. Create reads AssemblyMainSkinFormAttribute to
 * find the main form type and instantiates it. The constructor then gathers that form plus the
 * ones it reports through GetOtherForms. Callers can afterwards read every form or split them by
 * OSD kind through GetForms.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using DaldeRix.Skins;
using System.IO;
using System.Windows.Forms;


namespace DaldeRix.SkinEditor
{
	public class SkinAppInfo
	{
        /// <summary>
        /// Instances come only from Create; mainForm must be non-null because its type is read at
        /// once.
        /// </summary>
        private SkinAppInfo(string filename, Assembly asm, SkinForm mainForm)
        {
            _filename = filename;
            _assembly = asm;
			_mainForm = mainForm;
			_mainFormType = mainForm.GetType();

			_allForms = new List<SkinForm>();
			// The main form is always first in the list, so AllForms and GetForms keep it ahead of
			// the others.
			_allForms.Add(_mainForm);
			_allForms.AddRange(_mainForm.GetOtherForms());

			// Handle.
			foreach(SkinForm form in _allForms)
			{
				Control c = form as Control;
				c.CreateControl();
				// Reading Handle forces the window handle to exist for each form right after
				// loading; the value itself is discarded.
				IntPtr h = c.Handle;
			}
        }
        
		private Assembly _assembly;
		public Assembly Assembly
		{
            get
            {
                return _assembly;
            }
		}

		private List<SkinForm> _allForms;
		/// <summary>
		/// Each read returns a new array, so changing it leaves the stored list untouched.
		/// </summary>
		public SkinForm[] AllForms
		{
			get
			{
				return _allForms.ToArray();
			}
		}

        // path to skin file.
		private string _filename;
		public string FileName
		{
            get
			{
				return _filename;
			}
		}
		
		private SkinForm _mainForm;
		public SkinForm MainForm
		{
			get
			{
				return _mainForm;
			}
		}

		private Type _mainFormType;
		public Type MainFormType
		{
			get
			{
				return _mainFormType;
			}
		}

		public static SkinAppInfo Create(string filename)
		{
			Assembly asm = LoadAssemblies(filename);

			if(asm != null)
			{
				object[] aryAttr = null;
				try
				{
					// An AssemblyMainSkinFormException from this lookup is rethrown as
					// SkinApplicationException carrying only its message.
					aryAttr = asm.GetCustomAttributes(typeof(AssemblyMainSkinFormAttribute), true);
				}
				catch(AssemblyMainSkinFormException ex)
				{
					throw new SkinApplicationException(ex.Message);
				}

				if(aryAttr == null || aryAttr.Length == 0)
				{
					throw new SkinApplicationException("The application dose not have the main SkinForm (the assembly dose not have 'AssemblyMainSkinFormAttribute'.");
				}

				// If several attributes are present, only the first one decides the main form
				// type.
				Type mainSkinFormType = ((AssemblyMainSkinFormAttribute)aryAttr[0]).SkinFormType;

				SkinForm mainForm;
                // A creation failure is wrapped in SkinApplicationException, with the original
                // kept as the inner exception.
                try
                {
					mainForm = SkinForm.CreateDefaultSkinForm(mainSkinFormType, true);
				}
				catch(SkinFormCreatingException ex)
				{
					// It's possible that the skinform has don not support the parameterless constructor.
					throw new SkinApplicationException("Application error.\n\rShow inner exeption.", ex);
				}

				return new SkinAppInfo(filename, asm, mainForm);
			}

			return null;
		}

		/// <summary>
		/// With osd true only OSDForm instances are returned, with false all the others, in stored
		/// order; e.g. a main form plus two OSD forms gives one form for false and two for true.
		/// </summary>
		public SkinForm[] GetForms(bool osd)
		{
			List<SkinForm> forms = new List<SkinForm>();

			foreach(SkinForm form in _allForms)
			{
				if(form is OSDForm)
				{
					if(osd)
					{
						forms.Add(form);
					}
				}
				else
				{
					if(osd == false)
					{
						forms.Add(form);
					}
				}
			}

			return forms.ToArray();
		}

		internal static Assembly LoadApplicationAssemblies(string fileName)
		{
            return LoadAssemblies(fileName);
		}

		private static Assembly LoadAssemblies(string filename)
		{
			FileInfo fi = new FileInfo(filename);
			DirectoryInfo di = fi.Directory;
            // Changes the working directory of the whole process to the skin file's folder, and it
            // stays changed after the call.
            Directory.SetCurrentDirectory(di.FullName);
			Assembly asm = LoadFromAnyLocation(filename);
			
			// Get all AssemblyNames which are referenced by current assembly.
			AssemblyName[] names = asm.GetReferencedAssemblies();
			// Only *.dll files directly in that folder are checked, not subfolders.
			FileInfo[] dlls = di.GetFiles("*.dll");

			foreach(FileInfo dll in dlls)
			{
				try
				{
					AssemblyName an = AssemblyName.GetAssemblyName(dll.FullName);

					foreach(AssemblyName refName in names)
					{
						// Names are matched by simple name alone, ignoring version and key; the
						// first match loads the DLL once and ends the inner loop.
						if(refName.Name == an.Name)
						{
							LoadFileAnyLocation(dll.FullName);
							break;
						}
					}
				}
				catch(BadImageFormatException)
				{
					// Just skip the dll if it's not a .NET assembly.
				}
			}

			return asm;
		}

        #region Helper to solve the cross domain error

        /// <summary>
        /// Tries LoadFrom first and falls back to UnsafeLoadFrom when the location is refused with
        /// NotSupportedException.
        /// </summary>
        private static Assembly LoadFromAnyLocation(string fileName)
        {
            try
            {
                return Assembly.LoadFrom(fileName);
            }
            catch (NotSupportedException)
            {
                //System.NotSupportedException occurred when loading from network share on local OS.
                return Assembly.UnsafeLoadFrom(fileName);
            }
        }

        /// <summary>
        /// Uses the same fallback as LoadFromAnyLocation, but the first attempt loads by exact path
        /// with LoadFile.
        /// </summary>
        private static Assembly LoadFileAnyLocation(string fileName)
        {
            try
            {
                return Assembly.LoadFile(fileName);
            }
            catch (NotSupportedException)
            {
                //System.NotSupportedException occurred when loading from network share on local OS.
                return Assembly.UnsafeLoadFrom(fileName);
            }
        }


        #endregion
	}
}

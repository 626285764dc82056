/*
 * Starts the skin editor either as a console command for converting or packing skins or as a
 * windowed editor. Main installs exception and assembly-resolve handlers, then TryRunCommandLine
 * decides whether the arguments name a help, pack or convert command; a handled command ends the
 * process with its exit code, otherwise the main form runs. Command handlers attach to the parent
 * console before writing and record results through LogStartup, which appends to a log beside the
 * executable or under local application data. FindDefaultApp probes a fixed sequence of places for
 * a host application, consulting a path that RememberApplication stores in a primary settings file
 * or a fallback one.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace DaldeRix.SkinEditor
{
	static class Program
	{
		[DllImport ("kernel32.dll")]
		static extern bool AttachConsole (int processId);

		const int ATTACH_PARENT_PROCESS = -1;

		[STAThread]
		static int Main(string[] args)
		{
			// Registered before anything else runs, so failures during command-line handling also
			// reach MainForm.ShowException.
			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			// Binds a failed load by simple name to an assembly already in the domain, so a
			// request for a different version of a loaded assembly gets the loaded copy.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler (CurrentDomain_AssemblyResolve);

			NoPCLImp.NoPLCImpementation.Init (null);
			// The program's CPC.Loc is static (Loc.g is a class), so there is no instance to set here.

			int exitCode;
			// True means a command was handled and its exit code ends the process before any
			// visual-style setup; false means no arguments or a plain file or folder argument left
			// for the GUI.
			if (TryRunCommandLine (args, out exitCode)) {
				return exitCode;
			}

			// SetCompatibleTextRenderingDefault must run before the first window is created, so
			// both calls stay ahead of constructing MainForm.
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var form = new MainForm ();
			form.MultiMode = true;
			Application.Run (form);
			return 0;
		}

		static bool TryRunCommandLine (string[] args, out int exitCode)
		{
			exitCode = 0;

			if (args == null || args.Length == 0) {
				return false;
			}

			// Leading dashes and slashes are stripped and case is folded, so "--Pack", "/p" and a
			// bare "pack" all select the same command; a file argument spelled exactly like a
			// command word is therefore taken as that command.
			string command = args [0].TrimStart (new[] { '-', '/' }).ToLowerInvariant ();
			switch (command) {
				case "help":
				case "?":
				case "h":
					ShowHelp ();
					return true;
				case "pack":
				case "p":
					return RunPackCommand (args, out exitCode);
				case "convert":
				case "c":
					return RunConvertCommand (args, out exitCode);
			}

			// An unrecognized argument that starts with - or / is an error with exit code 1;
			// anything else, such as "Skin1.xskinz", falls through to the GUI.
			if (args [0].StartsWith ("-", StringComparison.Ordinal) ||
			    args [0].StartsWith ("/", StringComparison.Ordinal)) {
				EnsureConsole ();
				Console.WriteLine ("ERROR: unknown command '" + args [0] + "'.");
				Console.WriteLine ();
				ShowHelp ();
				exitCode = 1;
				return true;
			}

			// regular file/folder argument - the GUI handles it
			return false;
		}

		static void ShowHelp ()
		{
			EnsureConsole ();
			// Version can be null, in which case only the program name is printed.
			var version = typeof(Program).Assembly.GetName ().Version;
			Console.WriteLine ("SkinEditor " + (version != null ? version.ToString () : ""));
			Console.WriteLine ();
			Console.WriteLine ("Usage:");
			Console.WriteLine ("  SkinEditor.exe [skin file or folder]");
			Console.WriteLine ("  SkinEditor.exe --convert <input.xskin> <output folder | output.xskinz>");
			Console.WriteLine ("  SkinEditor.exe --pack <skin folder> [output.xskinz]");
			Console.WriteLine ("  SkinEditor.exe -h | --help");
			Console.WriteLine ();
			Console.WriteLine ("Commands:");
			Console.WriteLine ("  -c, --convert  Convert a legacy XML skin to JSON + images.");
			Console.WriteLine ("                 If the output ends with .xskinz/.skinz/.zip,");
			Console.WriteLine ("                 the result is packed into one file.");
			Console.WriteLine ("  -p, --pack     Pack a converted skin folder into .xskinz.");
			Console.WriteLine ("                 If the output is omitted, <folder>.xskinz is used.");
			Console.WriteLine ("  -h, --help     Show this help.");
			Console.WriteLine ();
			Console.WriteLine ("Supported skin files: .xskin, .xsgui, .xsosd, .json, .xskinz, .skinz");
			Console.WriteLine ("A folder containing skin.json is also accepted.");
			Console.WriteLine ();
			Console.WriteLine ("Examples:");
			Console.WriteLine ("  SkinEditor.exe \"C:\\Skins\\Skin1.xskinz\"");
			Console.WriteLine ("  SkinEditor.exe --convert \"C:\\Skins\\Skin1.xskin\" \"C:\\Work\\Skin1\"");
			Console.WriteLine ("  SkinEditor.exe --convert \"C:\\Skins\\Skin1.xskin\" \"C:\\Work\\Skin1.xskinz\"");
			Console.WriteLine ("  SkinEditor.exe --pack \"C:\\Work\\Skin1\"");
			Console.WriteLine ("  SkinEditor.exe --pack \"C:\\Work\\Skin1\" \"C:\\Skins\\Skin1.xskinz\"");
		}

		//convert legacy xml skin to json (+ images) - optionally packing the result into .xskinz
		static bool RunConvertCommand (string[] args, out int exitCode)
		{
			exitCode = 0;
			EnsureConsole ();

			// Needs an input at index 1 and an output at index 2; any further arguments are
			// ignored.
			if (args.Length < 3) {
				Console.WriteLine ("ERROR: --convert requires <input.xskin> and <output>.");
				Console.WriteLine ();
				ShowHelp ();
				exitCode = 1;
				return true;
			}

			string inputFile;
			string outputPath;
			try {
				// Relative paths resolve against the current directory; a malformed path makes
				// GetFullPath throw, giving exit code 1 before any conversion work.
				inputFile = Path.GetFullPath (args [1]);
				outputPath = Path.GetFullPath (args [2]);
			} catch (Exception e) {
				Console.WriteLine ("ERROR: invalid path: " + e.Message);
				exitCode = 1;
				return true;
			}

			SkinInfo skinInfo = default(SkinInfo);

			try {
				//skin service may need the application to resolve controls (e.g. ProgDvbNet.exe)
				string appFile = Path.Combine (Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location), "ProgDvbNet.exe");
				// Loading the host application's assemblies is optional; without the executable
				// the conversion still runs and only a warning is printed.
				if (File.Exists (appFile)) {
					SkinAppInfo.LoadApplicationAssemblies (appFile);
				} else {
					Console.WriteLine ("WARNING: " + appFile + " not found; some skin types may not resolve.");
				}

				//if the output has a packed extension, convert into a temp folder first and pack it afterwards
				string targetFolder = null;
				string convertFolder = outputPath;
				string outputExtension = Path.GetExtension (outputPath);
				// Packed outputs (.xskinz, .skinz, .zip in any case) are converted into a unique
				// temp folder and then packed to the output path; e.g. "C:\Work\Skin1.xskinz"
				// converts into "ProgDvbSkin_" plus 32 hex digits under the temp directory. Any
				// other output path receives the converted folder directly.
				if (string.Equals (outputExtension, ".xskinz", StringComparison.OrdinalIgnoreCase) ||
				    string.Equals (outputExtension, ".skinz", StringComparison.OrdinalIgnoreCase) ||
				    string.Equals (outputExtension, ".zip", StringComparison.OrdinalIgnoreCase)) {
					targetFolder = outputPath;
					convertFolder = Path.Combine (Path.GetTempPath (), "ProgDvbSkin_" + Guid.NewGuid ().ToString ("N"));
				}

				var options = new SkinJsonSaveOptions ();
				options.SkipUnsupportedValues = true;

				try {
					SkinJsonFormat.ConvertXmlToJson (inputFile, convertFolder, options, ref skinInfo);

					Console.WriteLine ("Converted: " + inputFile);
					Console.WriteLine ("Name:      " + skinInfo.Name + " (" + skinInfo.Mode + ")");
					Console.WriteLine ("Warnings:  " + options.Warnings.Count);
					foreach (var warning in options.Warnings) {
						Console.WriteLine ("  " + warning);
					}

					string convertedImages = Path.Combine (convertFolder, "images");
					// A missing images folder or skin.json is reported as 0 images or 0 bytes
					// instead of failing the command.
					int imageCount = Directory.Exists (convertedImages) ? Directory.GetFiles (convertedImages, "*", SearchOption.AllDirectories).Length : 0;
					string convertedManifest = Path.Combine (convertFolder, "skin.json");
					long manifestSize = File.Exists (convertedManifest) ? new FileInfo (convertedManifest).Length : 0;
					Console.WriteLine ("Images:    " + imageCount);
					Console.WriteLine ("Manifest:  " + manifestSize + " bytes");

					if (targetFolder != null) {
						SkinJsonFormat.Pack (convertFolder, targetFolder);
						Console.WriteLine ("Output:    " + targetFolder + " (" + new FileInfo (targetFolder).Length + " bytes)");
					} else {
						Console.WriteLine ("Output:    " + convertFolder);
					}
				} finally {
					// Runs whether conversion or packing succeeded or threw, and only for the temp
					// folder, so a user-chosen output folder is never deleted; delete errors are
					// swallowed so they cannot replace the original exception or turn success into
					// failure.
					if (targetFolder != null && Directory.Exists (convertFolder)) {
						try {
							Directory.Delete (convertFolder, true);
						} catch {
						}
					}
				}

				// Reached only on success; any exception above lands in the catch, which prints
				// the full exception and sets exit code 1.
				LogStartup ("CLI convert: " + inputFile + " -> " + outputPath + " (warnings " + options.Warnings.Count + ")");
			} catch (Exception e) {
				Console.WriteLine ("ERROR: " + e);
				LogStartup ("CLI convert failed: " + e);
				exitCode = 1;
			}

			// Always true because the command was handled even if it failed; exitCode carries the
			// outcome.
			return true;
		}

		static bool RunPackCommand (string[] args, out int exitCode)
		{
			exitCode = 0;
			EnsureConsole ();

			if (args.Length < 2) {
				Console.WriteLine ("ERROR: --pack requires a skin folder.");
				Console.WriteLine ();
				ShowHelp ();
				exitCode = 1;
				return true;
			}

			string packFolder;
			string packFile;
			try {
				packFolder = Path.GetFullPath (args [1]);
				// Without an output, trailing separators are trimmed before appending the
				// extension, so "C:\Work\Skin1\" becomes "C:\Work\Skin1.xskinz" rather than
				// "C:\Work\Skin1\.xskinz".
				packFile = args.Length >= 3 ? Path.GetFullPath (args [2]) : packFolder.TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + ".xskinz";
			} catch (Exception e) {
				Console.WriteLine ("ERROR: invalid path: " + e.Message);
				exitCode = 1;
				return true;
			}

			try {
				SkinJsonFormat.Pack (packFolder, packFile);
				Console.WriteLine ("Packed:  " + packFolder);
				Console.WriteLine ("Archive: " + packFile);
				Console.WriteLine ("Size:    " + new FileInfo (packFile).Length + " bytes");
				LogStartup ("CLI pack: " + packFolder + " -> " + packFile);
			} catch (Exception e) {
				Console.WriteLine ("ERROR: " + e);
				LogStartup ("CLI pack failed: " + e);
				exitCode = 1;
			}

			return true;
		}

		static void EnsureConsole ()
		{
			try {
				// Output already redirected to a pipe or file has a destination, so attaching is
				// skipped.
				if (Console.IsOutputRedirected) {
					return;
				}
				if (AttachConsole (ATTACH_PARENT_PROCESS)) {
					// Auto-flushing writers over freshly opened standard streams make each line
					// appear in the attached console as soon as it is written.
					Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });
					Console.SetError (new StreamWriter (Console.OpenStandardError ()) { AutoFlush = true });
				}
			} catch {
			}
		}

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			MainForm.ShowException((Exception)e.ExceptionObject);
		}

		internal static SkinAppInfo FindDefaultApp()
		{
			try {
				string assemblyPath = Assembly.GetExecutingAssembly().Location;
				if (string.IsNullOrEmpty(assemblyPath)) {
					return null;
				}
				FileInfo editorFile = new FileInfo(assemblyPath);
				if (!editorFile.Exists) {
					return null;
				}
				// Element 0 of GetCommandLineArgs is the executable, so it is dropped to match
				// Main's args; e.g. ["SkinEditor.exe", "C:\App\Host.exe"] becomes
				// ["C:\App\Host.exe"], and a single element yields an empty array.
				string[] allArgs = Environment.GetCommandLineArgs();
				string[] args = new string[allArgs.Length > 0 ? allArgs.Length - 1 : 0];
				if (allArgs.Length > 1) {
					Array.Copy(allArgs, 1, args, 0, args.Length);
				}
				return FindDefaultApp(editorFile, args);
			} catch (Exception e) {
				// Any failure is logged and reported as null instead of propagating to the caller.
				LogStartup("FindDefaultApp failed: " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// Candidates are tried in order and the first that TryCreateAppInfo accepts wins: existing
		/// .exe arguments, the remembered path, known names beside the editor, fixed relative paths
		/// under the editor's directory and its ancestors, then every other executable beside the
		/// editor.
		/// </summary>
		static SkinAppInfo FindDefaultApp(FileInfo editorFile, string[] args)
		{
			string startupDirectory = editorFile.Directory.FullName;
			LogStartup("Searching application. Editor: " + editorFile.FullName);

			SkinAppInfo appInfo;

			if (args != null) {
				foreach (string argument in args) {
					// Only arguments ending in .exe that exist on disk are tried, so a skin file
					// argument is ignored here.
					if (!string.IsNullOrEmpty(argument) && argument.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) && File.Exists(argument)) {
						if (TryCreateAppInfo(argument, out appInfo)) {
							return appInfo;
						}
					}
				}
			}

			string rememberedFileName = LoadRememberedApplication();
			if (!string.IsNullOrEmpty(rememberedFileName) && TryCreateAppInfo(rememberedFileName, out appInfo)) {
				return appInfo;
			}

			string[] commonFileNames = new string[] {
				"ProgDvbNet.exe",
				"ProgDVB.exe",
			};

			foreach (string commonFileName in commonFileNames) {
				string fileName = Path.Combine(startupDirectory, commonFileName);
				if (File.Exists(fileName) && TryCreateAppInfo(fileName, out appInfo)) {
					return appInfo;
				}
			}

			string[] development = new string[] {
				@"bin\x86\ProgDvbNet.exe",
				@"bin\x64\ProgDvbNet.exe",
				@"Install\net\ProgDvbNet.exe",
				@"Install\ProgDVB\files\x32\_BeforeObfucater\ProgDvbNet.exe",
				@"Install\ProgDVB\files\x64\_BeforeObfucater\ProgDvbNet.exe",
			};

			DirectoryInfo current = editorFile.Directory;
			// Checks the editor's directory and up to seven ancestors, eight levels in all,
			// stopping early when Parent becomes null at the root.
			for (int i = 0; i < 8 && current != null; i++, current = current.Parent) {
				foreach (string relativePath in development) {
					string fileName = Path.Combine(current.FullName, relativePath);
					if (File.Exists(fileName) && TryCreateAppInfo(fileName, out appInfo)) {
						return appInfo;
					}
				}
			}

			// Last resort; the editor's own file and *.vshost.exe files are excluded from the
			// candidates.
			foreach (FileInfo file in editorFile.Directory.GetFiles("*.exe")) {
				if (!string.Equals(file.Name, editorFile.Name, StringComparison.OrdinalIgnoreCase) &&
					!file.Name.EndsWith(".vshost.exe", StringComparison.OrdinalIgnoreCase) &&
					TryCreateAppInfo(file.FullName, out appInfo)) {
					return appInfo;
				}
			}

			LogStartup("No skin application found near '" + startupDirectory + "'.");
			return null;
		}

		/// <summary>
		/// A null result from Create and any exception both become false with a log line, letting
		/// the search move on to the next candidate.
		/// </summary>
		static bool TryCreateAppInfo(string fileName, out SkinAppInfo info)
		{
			info = null;

			try {
				info = SkinAppInfo.Create(Path.GetFullPath(fileName));
				if (info == null) {
					LogStartup("Cannot load application: " + fileName);
					return false;
				}

				LogStartup("Application loaded: " + fileName);
				return true;
			} catch (Exception e) {
				LogStartup("Cannot load application: " + fileName + " : " + e.Message);
				return false;
			}
		}

		internal static void RememberApplication(string fileName)
		{
			if (string.IsNullOrEmpty(fileName)) {
				return;
			}

			string settingsPath = GetSettingsFilePath();
			// After a successful primary write the fallback copy is removed, so an older value
			// there cannot be read if the primary file later disappears; the fallback is written
			// only when the primary write fails.
			if (TryWriteSettings(settingsPath, fileName)) {
				TryDeleteSettings(GetFallbackSettingsFilePath());
				return;
			}

			string fallbackSettingsPath = GetFallbackSettingsFilePath();
			TryWriteSettings(fallbackSettingsPath, fileName);
		}

		static string LoadRememberedApplication()
		{
			// The fallback is consulted only when the primary file is missing, unreadable, empty
			// or names a file that no longer exists.
			string fileName = TryReadSettings(GetSettingsFilePath());
			if (fileName == null) {
				fileName = TryReadSettings(GetFallbackSettingsFilePath());
			}
			return fileName;
		}

		static string GetSettingsFilePath()
		{
			try {
				string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				if (!string.IsNullOrEmpty(directory)) {
					return Path.Combine(directory, "SkinEditor.app");
				}
			} catch {
			}

			// Without a directory for the executing assembly, the primary path is the same as the
			// fallback path.
			return GetFallbackSettingsFilePath();
		}

		static string GetFallbackSettingsFilePath()
		{
			try {
				return Path.Combine(
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ProgDVB"),
					"SkinEditor.app");
			} catch {
				// Null means no usable path; every caller treats null or empty as absent.
				return null;
			}
		}

		static bool TryWriteSettings(string settingsPath, string fileName)
		{
			if (string.IsNullOrEmpty(settingsPath)) {
				return false;
			}

			try {
				string directory = Path.GetDirectoryName(settingsPath);
				if (!string.IsNullOrEmpty(directory)) {
					// Creates the settings folder on first write; any I/O failure returns false so
					// the caller can try the next location.
					Directory.CreateDirectory(directory);
				}
				File.WriteAllText(settingsPath, fileName);
				return true;
			} catch {
				return false;
			}
		}

		static string TryReadSettings(string settingsPath)
		{
			if (string.IsNullOrEmpty(settingsPath) || !File.Exists(settingsPath)) {
				return null;
			}

			try {
				string fileName = File.ReadAllText(settingsPath).Trim();
				// The stored path is trimmed and returned only if it is non-empty and still
				// exists, so a stale entry reads as null.
				return fileName.Length > 0 && File.Exists(fileName) ? fileName : null;
			} catch {
				return null;
			}
		}

		static void TryDeleteSettings(string settingsPath)
		{
			if (string.IsNullOrEmpty(settingsPath)) {
				return;
			}

			try {
				if (File.Exists(settingsPath)) {
					File.Delete(settingsPath);
				}
			} catch {
			}
		}

		static void LogStartup(string message)
		{
			string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine;

			try {
				string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				if (!string.IsNullOrEmpty(directory)) {
					string fileName = Path.Combine(directory, "SkinEditor.log");
					try {
						FileInfo fileInfo = new FileInfo(fileName);
						// Once the log exceeds 1 MiB (1,048,576 bytes) it is deleted and this line
						// starts a new file; a failed delete is ignored and appending continues.
						if (fileInfo.Exists && fileInfo.Length > 1024 * 1024) {
							File.Delete(fileName);
						}
					} catch {
					}
					File.AppendAllText(fileName, line);
					// A successful write beside the executable ends here; any exception falls
					// through to the copy under local application data.
					return;
				}
			} catch {
			}

			try {
				string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ProgDVB");
				Directory.CreateDirectory(directory);
				File.AppendAllText(Path.Combine(directory, "SkinEditor.log"), line);
			} catch {
			}
		}

		internal static void LogMessage(string message)
		{
			LogStartup(message);
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			string assemblyName = args.Name.Split(",".ToCharArray())[0];

			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in assemblies)
			{
				if (assembly.GetName().Name == assemblyName) {
					return assembly;
				}
			}

			return null;
		}
	}
}

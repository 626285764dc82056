/*
 * Runs the skin editor executable under mono as a child process and checks its exit code and
 * output files. The jobs covered are packing a folder, converting an old XML skin, refusing a
 * malformed one and rejecting an unknown command. Each test instance gets its own temp folder,
 * which Dispose removes with everything in it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>The skin editor's command-line jobs, run as its own process.</summary>
	public class SkinEditorTests : IDisposable
	{
		readonly string _dir = Path.Combine(Path.GetTempPath(), "SkinEditorTests_" + Guid.NewGuid().ToString("N"));

		public SkinEditorTests()
		{
			Directory.CreateDirectory(_dir);
		}

		public void Dispose()
		{
			Directory.Delete(_dir, true);
		}

		/// <summary>
		/// Looks for SkinEditor.exe next to the test assembly and quotes every argument so that
		/// paths with spaces stay whole. Output is read to the end before waiting, because a full
		/// redirected pipe would block the child and WaitForExit would never return. Returns the
		/// exit code, which these tests expect to be 0 on success and 1 on refusal.
		/// </summary>
		static int Run(params string[] args)
		{
			string exe = Path.Combine(Path.GetDirectoryName(typeof(SkinEditorTests).Assembly.Location), "SkinEditor.exe");
			ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			using (Process p = Process.Start(psi)) {
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode;
			}
		}

		/// <summary>Unpacks the file and gives its folder.</summary>
		string Unpack(string zip)
		{
			// Extracts next to the archive into a folder named after it plus .out, inside the test
			// folder, so Dispose removes it.
			string folder = zip + ".out";
			ZipFile.ExtractToDirectory(zip, folder);
			return folder;
		}

		/// <summary>
		/// Base64 of the BinaryFormatter bytes, the form in which the legacy skin XML below carries
		/// its property values.
		/// </summary>
		static string Binary(object value)
		{
			using (MemoryStream ms = new MemoryStream()) {
				new BinaryFormatter().Serialize(ms, value);
				return Convert.ToBase64String(ms.ToArray());
			}
		}

		[Fact]
		public void PackPutsTheFolderIntoOneFile()
		{
			string folder = Path.Combine(_dir, "Skin1");
			Directory.CreateDirectory(Path.Combine(folder, "images"));
			File.WriteAllText(Path.Combine(folder, "skin.json"), "{\"info\":{\"name\":\"Skin1\",\"mode\":\"GUI\"},\"objects\":[]}");
			using (Bitmap b = new Bitmap(2, 2))
				b.Save(Path.Combine(folder, "images", "back.png"));

			Assert.Equal(0, Run("--pack", folder));

			// --pack writes the archive beside the folder, named after the folder plus .xskinz.
			string unpacked = Unpack(folder + ".xskinz");
			Assert.True(File.Exists(Path.Combine(unpacked, "skin.json")));
			Assert.True(File.Exists(Path.Combine(unpacked, "images", "back.png")));
		}

		[Fact]
		public void ConvertTurnsALegacySkinIntoJsonAndPacksIt()
		{
			string xskin = Path.Combine(_dir, "Old.xskin");
			using (Bitmap b = new Bitmap(4, 3))
				File.WriteAllText(xskin, "<Skin><SkinInfo><Name>Old</Name><Mode>GUI</Mode></SkinInfo>" +
					"<Object name=\"mainForm\" type=\"System.Windows.Forms.Form\">" +
					"<BackColor>" + Binary(Color.Navy) + "</BackColor><BackgroundImage>" + Binary(b) + "</BackgroundImage>" +
					"</Object></Skin>");

			string folder = Path.Combine(_dir, "New");
			// With a folder target, conversion writes skin.json and the background bitmap as a
			// single file under images; with an .xskinz target, the result is packed instead.
			Assert.Equal(0, Run("--convert", xskin, folder));
			string json = File.ReadAllText(Path.Combine(folder, "skin.json"));
			Assert.Contains("\"mainForm\"", json);
			Assert.Contains("Navy", json);
			Assert.Single(Directory.GetFiles(Path.Combine(folder, "images")));

			string packed = Path.Combine(_dir, "New.xskinz");
			Assert.Equal(0, Run("--convert", xskin, packed));
			Assert.True(File.Exists(Path.Combine(Unpack(packed), "skin.json")));

			// the skin library loads the packed skin and applies it to the form of that name
			using (DaldeRix.Skins.SkinForm form = new DaldeRix.Skins.SkinForm()) {
				form.Name = "mainForm";
				form.SetSkins(packed);
				Assert.Equal(Color.Navy.ToArgb(), form.BackColor.ToArgb());
			}
		}

		[Fact]
		public void AMalformedSkinIsRefused()
		{
			string xskin = Path.Combine(_dir, "Bad.xskin");
			File.WriteAllText(xskin, "<Skin><Object name=\"mainForm\">");
			string folder = Path.Combine(_dir, "Bad");
			Assert.Equal(1, Run("--convert", xskin, folder));
			Assert.False(File.Exists(Path.Combine(folder, "skin.json")));
		}

		[Fact]
		public void AnUnknownCommandFails()
		{
			Assert.Equal(1, Run("--x"));
		}
	}
}

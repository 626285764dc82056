/*
 * Checks that the ini reader and writer carry values through the file on disk and fall back to the
 * given default. Each test works on its own randomly named temp file and deletes it at the end.
 */
using System.IO;
using IniFiles;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The settings files (ini) that every part of the program reads and writes.
	/// </summary>
	public class SettingsFileTests
	{
		/// <summary>
		/// Only builds a unique path under the temp folder; the file itself is not created here.
		/// </summary>
		static string NewIni()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
			return path;
		}

		[Fact]
		public void Values_written_are_read_back_from_the_file_by_a_new_reader()
		{
			string path = NewIni();
			CIniFile ini = new CIniFile(path);
			ini.WriteBool("Main", "Mute", true);
			ini.WriteInt("Main", "Volume", -5);
			ini.WriteString("Look", "Skin", "dark");

			// A second instance on the same path shows the values reached the file. The lowercase
			// section and key in the next line show that names match regardless of case.
			CIniFile again = new CIniFile(path);
			Assert.True(again.ReadBool("main", "mute", false));
			Assert.Equal(-5, again.ReadInt("Main", "Volume", 0));
			Assert.Equal("dark", again.ReadString("Look", "Skin", ""));
			File.Delete(path);
		}

		[Fact]
		public void Missing_keys_give_the_default_and_any_non_zero_number_reads_as_true()
		{
			string path = NewIni();
			File.WriteAllText(path, "[Main]\r\nFlag=2\r\nOff=0\r\nText=abc\r\n");
			CIniFile ini = new CIniFile(path);
			Assert.True(ini.ReadBool("Main", "Flag", false));
			Assert.False(ini.ReadBool("Main", "Off", true));
			Assert.True(ini.ReadBool("Main", "Missing", true));
			// Text that is not a number gives the default, so 7 comes back for abc.
			Assert.Equal(7, ini.ReadInt("Main", "Text", 7));
			Assert.Equal("x", ini.ReadString("Other", "Text", "x"));
			File.Delete(path);
		}
	}
}

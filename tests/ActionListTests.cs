/*
 * Tests drive hotkey handling through the shared CActionList instance against a stub OSD that
 * reports no open dialog and counts its Cancel requests. The static constructor creates PEMain.st
 * with a data folder only if none exists yet, installs the stub and enables the action list, so
 * all three tests share that state and the Controls.ini in that folder. Each test binds or saves
 * keys, reloads with Load, and then compares the Cancel count with its value at the test's start,
 * because the count is never reset between tests.
 */
using System.IO;
using System.Windows.Forms;
using ElmeVex;
using ElmeVex.Actions;
using IniFiles;
using NoPCLImp;
using ProvidersEngine;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// Hotkeys: a binding in Controls.ini, the key through the action list, the action runs.
	/// </summary>
	public class ActionListTests
	{
		/// <summary>OSD with no dialog open; counts the Cancel requests of the OsdCancel action.</summary>
		class NoDialogOsd : IOSDManager
		{
			/// <summary>
			/// Grows across all tests, since the stub is one static instance; tests compare against
			/// a snapshot, never against zero.
			/// </summary>
			public int Cancels;
			public bool Actions_IsDialogPresent(COSDManager.EDialogType type) { return false; }
			public bool Actions_IsNeedThisKey(COSDManager.EKeys key) { return false; }
			public bool Actions_ShowVolume(CAction act) { return true; }
			public bool Actions_ShowTimeShift(CAction act) { return true; }
			public bool Actions_ShowChannelList(CAction act) { return true; }
			public bool Actions_ShowEqualizerPanel(CAction act) { return true; }
			public bool Actions_ShowMainDialog(CAction act) { return true; }
			public bool Actions_ShowZoom(CAction act) { return true; }
			public void Actions_Zoom(CAction act) { }
			public bool Actions_Teletext(CAction act) { return true; }
			public void Actions_RefreshSmallMenuIfOpened(CAction act) { }
			public void Actions_EnableSubtitles(bool en) { }
			public bool Actions_SendRcKey(COSDManager.EKeys key) { return false; }
			/// <summary>
			/// The only member with an effect; the OsdCancel action is observed through this count.
			/// </summary>
			public bool Actions_Cancel() { Cancels++; return true; }
			public bool Actions_Info(CAction act, bool isRecordMode) { return true; }
			public void Actions_Epg(CAction act, bool osd) { }
			public void Actions_Scheduler(CAction act) { }
			public void Actions_ShowGlobalNumberMode(COSDManager.EKeys Key) { }
			public void Actions_ExitConfirmation(bool show, CAction act, out bool skipEvent) { skipEvent = false; }
		}

		static readonly NoDialogOsd Osd = new NoDialogOsd();

		static ActionListTests()
		{
			// Another test may already have created PEMain.st; it is then reused, and ControlsIni
			// points into its data folder instead.
			if (PEMain.st == null)
			{
				// A random name gives each run a fresh folder, so no binding left by an earlier
				// run is read.
				string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(dir);
				PEMain.st = new PEMain(new InitParameters { ApplicationDataPath = new PclFolderImp(dir) }, null, null);
			}
			// The OsdCancel action is expected to reach the stub through this field; the tests see
			// it only by its Cancel count.
			UIApi.m_pOsdManager = Osd;
			CActionList._m.Enable();
		}

		static CIniFile ControlsIni()
		{
			// A new CIniFile on each call, resolved inside the current data folder.
			return new CIniFile(PEMain.st.InitParameters.ApplicationDataPath.OpenFileInfo("Controls.ini").GetLongFileName());
		}

		[Fact]
		public void A_key_bound_in_Controls_ini_runs_its_action()
		{
			// Binds F5 with no modifier to OsdCancel; Load must follow, or the list keeps its old
			// bindings.
			ControlsIni().WriteInt("OsdCancel", "KeyboardKeyCmd", (int)Keys.F5);
			ControlsIni().WriteInt("OsdCancel", "KeyboardModifers", (int)Keys.None);
			CActionList._m.Load();
			int before = Osd.Cancels;

			bool handled;
			// The test expects handled to report a matching binding and the return value to be the
			// action's result, both true here.
			bool done = CActionList._m.SendKey(Keys.F5, out handled);

			Assert.True(handled);
			Assert.True(done);
			Assert.Equal(before + 1, Osd.Cancels);
			// The same key with Ctrl is another binding.
			CActionList._m.SendKey(Keys.F5 | Keys.Control, out handled);
			// The count stays the same: F5 with Control does not match the binding stored with
			// modifier None.
			Assert.Equal(before + 1, Osd.Cancels);
		}

		[Fact]
		public void A_changed_binding_is_saved_and_loaded_back()
		{
			// Load first so the Mute entry matches the file; clearing its fields before the second
			// Load proves the values then come from the file and not from the object.
			CActionList._m.Load();
			CAction mute = CActionList._m.FindByAlias("Mute");
			mute.m_Key = Keys.F6;
			mute.m_KbModifier = Keys.Control;
			mute.m_RcKey = "MuteKey";
			CActionList._m.Save();

			mute.m_Key = Keys.None;
			mute.m_KbModifier = Keys.None;
			mute.m_RcKey = "";
			CActionList._m.Load();

			Assert.Equal(Keys.F6, mute.m_Key);
			Assert.Equal(Keys.Control, mute.m_KbModifier);
			Assert.Equal("MuteKey", mute.m_RcKey);
			// Checks the file itself: the key is stored as its integer value in the Mute section.
			Assert.Equal((int)Keys.F6, ControlsIni().ReadInt("Mute", "KeyboardKeyCmd", 0));
		}

		[Fact]
		public void An_unknown_command_line_alias_runs_nothing()
		{
			int before = Osd.Cancels;
			Assert.Null(CActionList._m.FindByAlias("NoSuchAction"));
			// An unknown alias gives -1; the "/alias:value" form and an unknown remote key below
			// must also run nothing, so the count stays unchanged.
			Assert.Equal(-1, CActionList._m.ExecCmdLine("NoSuchAction@5"));
			CActionList._m.ExecuteCommandLine("/NoSuchAction:5", false);
			CActionList._m.RemoteControlKey("NoSuchKey");
			Assert.Equal(before, Osd.Cancels);
		}
	}
}

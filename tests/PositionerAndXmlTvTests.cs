using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using NoPCLImp;
using Providers;
using Providers.Satellite.Objects;
using Tools;
using Xunit;

namespace ElmeVex.Tests
{
	/// <summary>
	/// The older desktop dialogs joined to the current program: the positioner and USALS dialogs
	/// (008), and the guide import of the older XMLTV forms (002).
	/// </summary>
	public class PositionerAndXmlTvTests
	{
		static T Field<T>(object form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		static void Click(object form, string button)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<Button>(form, button), new object[] { EventArgs.Empty });
		}

		static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			return dir;
		}

		[Fact]
		public void Each_positioner_button_sends_its_command_with_the_position_entered()
		{
			StandInEngine engine = (StandInEngine)EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
			IEnginePlatformApi.g_EnginePlatformApi = engine;
			// A satellite tuner with a positioner that moves one LNB.
			DvbTunerProviderType tuner = new DvbTunerProviderType(new DeviceIDWT(0, 1, ETunerTypes.DVB_S));
			Positioner positioner = new Positioner(tuner);
			tuner.SetPort(0, positioner);
			positioner.SetPort(0, new Lnb(positioner));

			using (DiseqPositionerForm f = new DiseqPositionerForm(positioner))
			{
				Field<NumericUpDown>(f, "PositionNumericUpDown1").Value = 7;
				var expected = new[] {
					Tuple.Create("GotoButton", EDiseq12PositionerCmd.GotoPosition, 7),
					Tuple.Create("StoreButton", EDiseq12PositionerCmd.Store, 7),
					Tuple.Create("EastButton", EDiseq12PositionerCmd.StepEast, 1),
					Tuple.Create("WestButton", EDiseq12PositionerCmd.StepWest, 1),
					Tuple.Create("StopButton", EDiseq12PositionerCmd.Stop, 0),
					Tuple.Create("EastLimitButton", EDiseq12PositionerCmd.SetEastLimit, 0),
					Tuple.Create("WestLimitButton", EDiseq12PositionerCmd.SetWestLimit, 0),
					Tuple.Create("ResetLimitButton", EDiseq12PositionerCmd.ResetLimit, 0),
				};
				foreach (var e in expected)
				{
					Click(f, e.Item1);
					Assert.Equal(e.Item2, engine.LastDiseqCommand);
					Assert.Equal(e.Item3, engine.LastDiseqParam);
				}
				// Another position goes with the next goto.
				Field<NumericUpDown>(f, "PositionNumericUpDown1").Value = 12;
				Click(f, "GotoButton");
				Assert.Equal(EDiseq12PositionerCmd.GotoPosition, engine.LastDiseqCommand);
				Assert.Equal(12, engine.LastDiseqParam);
			}
		}

		[Fact]
		public void Usals_site_position_is_saved_to_the_settings_and_read_back()
		{
			NoPLCImpementation.Init(null);
			string dir = NewDir();
			string ini = Path.Combine(dir, "engine.ini");
			EnginesSettings._Ini = new NetIniFile(new PclFileImp(ini));
			using (UsalsForm f = new UsalsForm())
			{
				Field<CheckBox>(f, "EnableUsalsCheckBox").Checked = true;
				Field<TextBox>(f, "LatitudeTextBox").Text = "55.75";
				Field<TextBox>(f, "LongitudeTextBox").Text = "37.62";
				Click(f, "OkButton");
			}

			DVBEngineSettings back = new DVBEngineSettings();
			back.Load(new NetIniFile(new PclFileImp(ini)));
			Assert.True(back.m_Usals.m_bEnabled);
			Assert.Equal(55.75, back.m_Usals.m_Latitude, 6);
			Assert.Equal(37.62, back.m_Usals.m_Longitude, 6);

			// The dialog opened again shows the saved site.
			EnginesSettings.DVBEngine = back;
			using (UsalsForm f = new UsalsForm())
			{
				f.Show();
				Application.DoEvents();
				Assert.True(Field<CheckBox>(f, "EnableUsalsCheckBox").Checked);
				Assert.Equal(55.75, double.Parse(Field<TextBox>(f, "LatitudeTextBox").Text, System.Globalization.CultureInfo.InvariantCulture), 6);
				Assert.Equal(37.62, double.Parse(Field<TextBox>(f, "LongitudeTextBox").Text, System.Globalization.CultureInfo.InvariantCulture), 6);
				f.Close();
			}
			Directory.Delete(dir, true);
		}

		[Fact]
		public void An_xmltv_file_imported_by_the_xmltv_thread_lands_in_the_main_guide_storage()
		{
			NoPLCImpementation.Init(null);
			string dir = NewDir();
			// The channel list has the channel the file describes.
			ChannelID id = new ChannelID();
			id.m_DevID = new DeviceID(0, 1);
			id.m_SID = 5;
			Channel ch = new Channel(id);
			ch.m_Caption = "Test One";
			ChannelList list = new ChannelList(new PclFolderImp(dir));
			list.Save(ch);

			DateTime start = DateTime.UtcNow.AddHours(1);
			string file = Path.Combine(dir, "guide.xml");
			File.WriteAllText(file,
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<tv>\n" +
				" <channel id=\"one\"><display-name>Test One</display-name></channel>\n" +
				" <programme start=\"" + start.ToString("yyyyMMddHH0000") + " +0000\" stop=\"" + start.AddHours(1).ToString("yyyyMMddHH0000") +
				" +0000\" channel=\"one\"><title>Evening news</title></programme>\n</tv>\n");

			XmlTVThread thread = new XmlTVThread(file, null);
			thread.Start();
			EPG.Data.EpgChannel found = null;
			for (int i = 0; i < 100 && found == null; i++)
			{
				Thread.Sleep(100);
				found = EPG.EpgInstance.MainStorage.Find(id);
			}

			Assert.NotNull(found);
			Assert.Contains(found.Events, e => e.GetDefaultCaption() == "Evening news");
			Directory.Delete(dir, true);
		}
	}
}

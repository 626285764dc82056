/*
 * Looks up localized strings with a fallback chain and adds small label and audio-text helpers.
 * GetString tries m_Map, then the resource set registered by Init, then the default map, and
 * finally returns the key marked with "##". Localization files are read as .txt files from
 * Localization\MeldaTra under the application path.
 */
using System;
using System.Text;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

namespace ElmeVex
{
	public class PLoc : CPC.Loc
	{
		public static PLoc P = new PLoc();
		private static ResourceManager _Strings = null;

		public static void Init(Assembly assemblyWithText)
		{
			_Strings = new ResourceManager("ElmeVex.CD.Resources.MyStrings", assemblyWithText);
		}

		protected override Stream CreateStreamWithLocalizationText(string name)
		{
			// A name without an extension gets ".txt"; for example, "en" becomes "en.txt".
			if (Path.GetExtension(name) == "")
				name += ".txt";

			string path = Path.Combine(Tools.MyFolders.GetApplicationPath().GetPath(), @"Localization\MeldaTra", name);
			if (!File.Exists(path))
				return null;

			// The caller receives an open FileStream and must dispose it.
			return new FileStream(path, FileMode.Open, FileAccess.Read);
		}

		/// <summary>
		/// Because this uses new rather than override, calls made through a CPC.Loc reference reach
		/// the base version, not this one.
		/// </summary>
		public new string GetString(string s)
		{
			string r;
			if (m_Map.TryGetValue(s, out r))
				return r;

			// Resources are skipped until Init has run, and empty results fall through to the
			// default map.
			if (_Strings != null)
			{
				r = _Strings.GetString(s);
				if (!string.IsNullOrEmpty(r))
					return r;
			}
			if(m_DefaultMap == null)
				InitDefaultMap();
			if (m_DefaultMap.TryGetValue(s, out r))
				return r;

			return "##" + s;
		}

		public static string LocalizationOfAudioInformation(string s)
		{
			if (s == null)
				return "";

			// Translations come from CPC.Loc.g, not from P.
			if (s.IndexOf("Stereo") >= 0)
			{
				s = s.Replace("Stereo", CPC.Loc.g.GetString("Stereo"));
			}
			if (s.IndexOf("Mono") >= 0)
			{
				s = s.Replace("Mono", CPC.Loc.g.GetString("Mono"));
			}
			return s;
		}
		public static void SetAutoSizeFromRight(Label label, Control rightControl, string newText)
		{
			label.Text = newText;
			label.AutoSize = true;
			label.Tag = rightControl;
			label.SizeChanged += new EventHandler(OwnerNamelabel1_SizeChanged);
			OwnerNamelabel1_SizeChanged(label, null);
		}
		static void OwnerNamelabel1_SizeChanged(object sender, EventArgs e)
		{
			Label label = (Label)sender;
			Control rightControl = (Control)label.Tag;
			// Keeps the label's right edge 5 px left of the control; for example, control Left 200
			// and label width 60 give label Left 135.
			label.Left = rightControl.Left - label.Width - 5;
		}
	}
}

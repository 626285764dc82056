using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Net.NetworkInformation;
using System.Text;

namespace CPC
{
	public static partial class PlatformDepended
	{
		/// <summary>
		/// Facts about the machine. The codec lists of mobile systems are empty here.
		/// </summary>
		public static class PlatformDeviceInfo
		{
			public static bool IsMediaCodecsPossible() { return false; }

			public static List<string> GetCodecList(CPC.Engines.Settings.EChannelCodecClass type, bool all = false)
			{
				return new List<string>();
			}

			public static void GetCodecsText(string caption, StringBuilder sb, bool audio)
			{
				sb.AppendLine(caption);
			}

			public static void AddOSInfo(StringBuilder sb, bool debug)
			{
				sb.AppendLine("OS: " + Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " x64" : ""));
				sb.AppendLine("Runtime: " + (Type.GetType("Mono.Runtime") != null ? "Mono " : ".NET ") + Environment.Version);
				if (debug)
				{
					sb.AppendLine("CPU: " + Environment.ProcessorCount);
					sb.AppendLine("Machine: " + Environment.MachineName);
				}
			}

			/// <summary>
			/// MAC address of the first working network adapter, "" when there is none.
			/// </summary>
			public static string GetMAC()
			{
				try
				{
					foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
						if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
							return n.GetPhysicalAddress().ToString();
				}
				catch (NetworkInformationException)
				{
				}
				return "";
			}

			public static string GetSerialNumber() { return ""; }

			/// <summary>
			/// Model of a TV box or phone, for device presets; "" on the desktop.
			/// </summary>
			public static string GetDeviceModelID() { return ""; }

			/// <summary>
			/// Whether the connection is a mobile one; never on the desktop.
			/// </summary>
			public static bool IsGsm(out bool isGsm)
			{
				isGsm = false;
				return false;
			}

			public static List<string> GetFontList()
			{
				List<string> r = new List<string>();
				using (InstalledFontCollection fc = new InstalledFontCollection())
					foreach (FontFamily f in fc.Families)
						r.Add(f.Name);
				return r;
			}

			/// <summary>
			/// External players by package name; the desktop has no package list.
			/// </summary>
			public static Dictionary<string, string> GetExtPlayersListPkgToCaption(out string current)
			{
				current = CPC.Engines.Settings.EnginesSettings.ExternalPlayerPackageName;
				return new Dictionary<string, string>();
			}
		}
	}
}

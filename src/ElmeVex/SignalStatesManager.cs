/*
 * Fetches tuner signal state from BaseEngine.StaticDevice and formats signal and network state as
 * text. Both GetTunerState overloads pass their result through CheckSignalInfo, which either calls
 * the ShowErrorDialog callback or offers a Yes/No error box for a missing-component network
 * status. Each such status prompts at most once per instance, tracked by the three flags.
 */
using System;
using System.Linq;
using System.Text;

using IxroTor.Tools;

namespace ElmeVex
	{
	public class SignalStatesManager 
		{
		public NoPCL.SimpleEventHandler ShowErrorDialog = null;

		public BaseEngine.SignalInfo GetTunerState(BaseTypes.DeviceID devID)
			{
			BaseEngine.SignalInfo res =  BaseEngine.StaticDevice.GetTunerState(devID);
			CheckSignalInfo(res);
			return res;
			}

		public BaseEngine.SignalInfo GetTunerState(BaseEngine.GraphID gr)
			{
			BaseEngine.SignalInfo res= BaseEngine.StaticDevice.GetTunerState(gr);
			CheckSignalInfo(res);

			return res;
			} 

		/// <summary>
		/// Each flag is set before its box is shown, so the prompt does not return for this
		/// instance even when the user answers No.
		/// </summary>
		bool g_bAceNotInstalledProcessed = false;
		bool g_bAceNoNoAdsProcessed = false;
		bool g_bWindowsMediaNotInstalledProcessed = false;

		void ShowNotInstalledErrorMessage(string txt, string url)
			{
			// Puts the link in place of the {0} placeholder when the localized text has one.
			if (!(txt.IndexOf("{0}") < 0))
				txt = txt.Replace("{0}", url);
			var dr = System.Windows.Forms.MessageBox.Show(UIApi._m.ActionList_GetDialogParent(),
				txt, PLoc.P.GetString("Error"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Error);
			if (dr == System.Windows.Forms.DialogResult.Yes)
				{
				try
					{
					// A failure to open the link is ignored, so the signal query still returns its
					// result.
					System.Diagnostics.Process.Start(url);
					}
				catch { }
				}
			}

		void CheckSignalInfo(BaseEngine.SignalInfo si)
			{
			if (si == null)
				return;

			// With the error flag set and a callback attached, only the callback runs for this
			// call; otherwise the network status is checked.
			if (si.m_bErrorMessagePresent && ShowErrorDialog != null)
				{
				ShowErrorDialog();
				}
			else if (si.m_NetworkStatus == BaseEngine.ENetworkConnectionStatus.NetError_NoAdsOnly &&
				!g_bAceNoNoAdsProcessed)
				{
				g_bAceNoNoAdsProcessed = true;

				var url = "http://acestream.org";
				string txt = PLoc.P.GetString("AceNoAdsOnly_Msg");

				ShowNotInstalledErrorMessage(txt, url);
				}
			else if (si.m_NetworkStatus == BaseEngine.ENetworkConnectionStatus.NetError_AceNotInstalled &&
				!g_bAceNotInstalledProcessed)
				{
				g_bAceNotInstalledProcessed = true;

				var url = "http://acestream.org";
				string txt = PLoc.P.GetString("AceNotInstalled_Msg");
				ShowNotInstalledErrorMessage(txt, url);
				}
			else
			if (si.m_NetworkStatus == BaseEngine.ENetworkConnectionStatus.NetError_WindowsMediaNotInstalled &&
				!g_bWindowsMediaNotInstalledProcessed)
				{
				g_bWindowsMediaNotInstalledProcessed = true;

				var url = "http://windows.microsoft.com/en-us/windows/windows-media-player";
				string txt = PLoc.P.GetString("WindowsMediaNotInstalled_Msg");
				ShowNotInstalledErrorMessage(txt, url);
				}
			}

		public void ForceRefresh(BaseTypes.DeviceID devID)
			{
			}

		public static string GetSignalLevelText(BaseEngine.SignalInfo state)
			{
			// A non-null state shows a level other than -1000000 clamped at zero (-35 gives "0"),
			// else LevelOrQuality as a percentage (70 gives "70%").
			if (state == null)
				return "";
			else if (state.m_LevelMDecibelOrMinus2 != -1000000)
				{
				return  string.Format("{0}", Math.Max(0, state.m_LevelMDecibelOrMinus2));
				}
			else
				{
				return  state.LevelOrQuality.ToString()+"%";
				}
			}

		public static string GetNetworkTextState(BaseEngine.ENetworkConnectionStatus state, BaseEngine.GraphID grID, int buffering, int peers)
			{
			return CPC.Engines.GraphStatus.GetNetworkTextState(state, buffering, peers, "");
			}

		public static SignalStatesManager _m = new SignalStatesManager();
		}
	}

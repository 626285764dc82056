/*
 * Implements ICpcOwnerApi for the host by sending localization-file lookups to a Localization
 * folder under the application path, restarts through MyCrashManager, and UI-thread work through
 * the sync controller in PEMain.st.InitParameters. Most other members return zero, false, null or
 * IntPtr.Zero, or have empty bodies. The Threads_ methods need PEMain.st and its InitParameters to
 * be set before they are called.
 */
using System;
using System.IO;
using BaseEngine;
using BaseEngineCP;
using CPC;
using CPC.CpcApi;
using CPC.Helpers;
using ElmeVex.bc;
using UIC.Engines;
using UIC.Engines.ProgEngine.UIPlayerForProgEngine.MediaPlayerPlus;

namespace ElmeVex.CD.UICWrapper
{
	class    CPCOwnerApiWrapper : ICpcOwnerApi
	{
			
			public void SaveTextHandler(string fname, string text, bool isAppnedOrNew)
			{
			}
			public Stream CreateStreamWithLocalizationText(string name)
			{
				// A name without an extension gets ".txt" added, so "ru" becomes "ru.txt", while
				// "ru.lang" is kept as it is.
				if(Path.GetExtension(name)=="")
					name=name+".txt";
				string	s=Path.Combine(MyFolders.GetApplicationPath().GetPath(), @"Localization", name);
				// A missing file gives null rather than an exception, so callers must check the
				// result; otherwise they get a read-only stream that they must dispose.
				if(!File.Exists(s))
					return null;
				return new  FileStream(s,FileMode.Open,FileAccess.Read);
			}
			public bool IsAc3PossibleForProgEngine()
			{
				return true;
			}
			/// <summary>
			/// The literal 0 converts implicitly to any enum type, so this returns the enum's zero
			/// value, whichever member that is.
			/// </summary>
			public IEnginePlatformApi.EEngineCodecsCaps GetEngineCodecsCaps()
			{return 0;}
			
			
			public  CPC.Engines.EnginesSettings.EAc3PlaybackWay  GetDefaultAc3Way()
			{
				return 0;
			}
			
			
			public void   RequestExternalStoragePermissionsIfNeed()
			{
			}
			
			
			public void   Beep_Error()  {}
			public void   System_CloseApp(){}
			public void   System_Sleep(){}
			public void 	System_RestartApp(){ MyCrashManager._m.CallNormalRestart(); }
			public void   System_SetBrightness(double v){}
			public double System_GetBrightness() { return 0; }
			public void   System_ClearConfigAndRestartProgDVB()
			{
			  // Configs are marked first, and then the same restart as System_RestartApp is
			  // requested.
			  MyDebug.MarkConfigsForDelete();
			  MyCrashManager._m.CallNormalRestart();
            }
			public void   System_PowerOff(bool IsNeedDialog){}
			public void   System_TryRunAceStreamEngine(){}
			public void   System_OpenUrl(string url){}
			public IntPtr GetMainWinHandleForEngineStart()
			{
				return IntPtr.Zero;
			}
			
			
			public IBaseEngine Engines_CreatePlaybackEngine(GraphID graphID, CPC.Engines.EPlaybackEngineType way,   ref string error)
			{
				return null;
			}
			public CPC.Engines.MP.BaseUIPlayerImplementation  IMediaPlayerPlusOwner_CreatePlayerImplementation(MediaPlayerOwnerForEngine owner){return null;}
			public UIC.Engines.ProgEngine.UIPlayerForProgEngine.IEnginePlusImpBase  IMediaPlayerPlusOwner_CreatePlusPlayer(UIPlayerForProgEngineManager  own,UIC.Engines.ProgEngine.UIPlayerForProgEngine.EUIPlayerType uitype){return null;}
			public bool Engines_IsChromecastEnabled()
			{
				return false;
			}
			
			
			//HIDE
			public bool HideKeyboardIfNeed()
			{return false;}
			
			
			//Threads
			public void Threads_UIRun(Action action)  {PEMain.st.InitParameters.SyncController.SyncController_Invoke(action,null);}
			/// <summary>
			/// Threads_UIRun uses Invoke while this uses BeginInvoke; Threads_AlwaysAsyncUIRun
			/// makes the identical call, so the two behave the same.
			/// </summary>
			public void Threads_AsyncUIRun(Action action) {PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action,null);}
			public void Threads_AlwaysAsyncUIRun(Action action){PEMain.st.InitParameters.SyncController.SyncController_BeginInvoke(action,null);}
			/// <summary>
			/// Always returns true, writing a console line on every call.
			/// </summary>
			public bool  Threads_IsAppNotStoped(){Console.WriteLine("Threads_IsAppNotStoped not impl!");return true;}
			
			
			
			//MESSAGE BOX
			public void MessageBox_WithCustom(string caption, string text, SimpleHandler evOk, string custom, SimpleHandler evCustom)
			{}
			public void  MessageBox_List(System.Collections.Generic.List<string> list, int current, string caption, SelectItemEventHandler ev){}
			public void  MessageBox_Chromecast(System.Collections.Generic.List<CPC.Engines.ChromecastDeviceInfo> list, int current, string caption, SelectShromecastItemEventHandler ev){}
	}
}

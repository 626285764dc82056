/*
 * Drives one LibVLC media player for the base UI player abstraction: it creates the native player,
 * starts media, reports connection state, volume, tracks, media properties and time-shift data to
 * the owner and engine events, and tears the player down. Native calls that may hang go through
 * RunNative, which lets only one run at a time and bounds each wait to five seconds. The player
 * and equalizer are published and cleared under _sync, and _destroying stops a running init from
 * publishing while teardown is in progress. Play2 resets the old playback, calls InitMediaPlayer
 * and then starts the Media on the native thread. LibVLC events then drive OnPlayStatus,
 * OnPrepared and UpdateVideoResolution, and each event handler returns at once when _bTerminated
 * is set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using CPC.Engines.SystemPlayers;
using static CPC.Engines.SystemPlayers.BaseUIPlayerImplementation;
using LibVLCSharp.Shared;

using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Loc;
using CPC.PlatformDepended;

using UIC.Managers;
using UIC.AppOptions;

using BaseEngine;
using BaseTypes;

using CPC.Customization;

using Tools;
using EngineCustomization;
using LibVLCSharp;
using CPC;
using NoPCL;
using System.Threading.Tasks;
using System.Threading;


namespace PriroRel.PlaybackEngines
{
	/// <summary>
	/// LibVLC-backed player; the owner must be a LibVLCEngine, because _LibVLC and
	/// OnInitFromNativeRenderer cast it to that type.
	/// </summary>
	class LibVLCPlayerImp : BaseUIPlayerImplementation
	{
		/// <summary>
		/// Set only under _sync, by InitMediaPlayer, and cleared by DestroyMediaPlayer. Most
		/// readers copy it into a local and null-check that copy, so a concurrent destroy cannot
		/// null it in the middle of a method.
		/// </summary>
		private MediaPlayer _MediaPlayer;
		/// <summary>
		/// Created with the player on the native thread, handed out by GetOrCreateEqualizer and
		/// destroyed on the native thread during teardown.
		/// </summary>
		private LibVlcEqualizer _LibVlcEqualizer;

		internal MediaPlayer MediaPlayer
		{
			get
			{
				return _MediaPlayer;
			}
		}

		/// <summary>
		/// Used twice per native call, once for the gate wait and once for the task wait, so a
		/// caller can block for up to about ten seconds.
		/// </summary>
		private const int NativeCallTimeoutMs = 5000;

		/// <summary>
		/// Guards _MediaPlayer, _LibVlcEqualizer, _destroying and the snapshots of
		/// _VideoWindowController.
		/// </summary>
		private readonly object _sync = new object();
		/// <summary>
		/// With a count of one, at most one native call runs at a time. The task releases it, not
		/// the caller, so after a timeout the gate stays closed until the native call really
		/// returns.
		/// </summary>
		private readonly SemaphoreSlim _nativeGate = new SemaphoreSlim(1, 1);
		/// <summary>
		/// True only while DestroyMediaPlayer runs. A second destroy returns at once, and
		/// InitMediaPlayer will not publish a player while it is set.
		/// </summary>
		private bool _destroying;

		/// <summary>
		/// Read fresh from the owning engine on every access and may be null; InitMediaPlayer and
		/// Play2 copy it once and check it.
		/// </summary>
		private LibVLC _LibVLC
		{
			get { return ((LibVLCEngine)SystemPlayerImpOwner)._LibVLC; }
		}

		/// <summary>
		/// Counts as inited only while a player is published.
		/// </summary>
		public override bool intIsInited()
		{
			return _MediaPlayer != null;
		}

		internal LibVLCPlayerImp(ISystemPlayerImpOwner own)
			: base(own)
		{
		}

		public void OnInitFromNativeRenderer(string[] vlcparams)
		{
			((LibVLCEngine)SystemPlayerImpOwner).OnInitFromNativeRenderer(vlcparams);
		}

		// ==== background/native call discipline ==============================

		private bool RunNative(string name, Action action)
		{
			// Never queue another native call behind a stuck one.
			if (!_nativeGate.Wait(NativeCallTimeoutMs))
			{
				CPC.Engines.Log.WriteLine("VLC." + name + " skipped: previous native call is still busy");
				return false;
			}

			// The action runs on a LongRunning thread so a hung call does not hold a pool thread.
			// The result is true only if the action finished within the timeout without throwing.
			// Example: Stop hangs for 7 s, so the caller gets false after 5 s, and the next
			// RunNative waits up to 5 s on the gate and is skipped if the gate is still held.
			var t = System.Threading.Tasks.Task.Factory.StartNew(() =>
			{
				try
				{
					action();
					return true;
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("VLC." + name + " " + ex.Message);
					return false;
				}
				finally
				{
					// The release happens inside the task so the gate reflects the real native
					// call, not the caller's patience.
					_nativeGate.Release();
				}
			}, System.Threading.CancellationToken.None,
			   System.Threading.Tasks.TaskCreationOptions.LongRunning,
			   System.Threading.Tasks.TaskScheduler.Default);

			// On timeout the task is abandoned. It keeps running, its result is ignored, and it
			// frees the gate whenever it ends.
			if (!t.Wait(NativeCallTimeoutMs))
			{
				CPC.Engines.Log.WriteLine("VLC." + name + " timeout " + NativeCallTimeoutMs + "ms");
				return false;
			}
			return t.Result;
		}

		/// <summary>
		/// Asks the current controller, read under lock, to rebuild its surface. Failures are only
		/// logged.
		/// </summary>
		private void RequestRecreateOfSurface()
		{
			BaseEngine.IVideoWindowController vw;
			lock (_sync)
			{
				vw = _VideoWindowController;
			}
			if (vw != null)
			{
				try
				{
					vw.IVideoWindowController_RequestRecreateOfSurface();
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("VLC.RequestRecreateOfSurface " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Builds and publishes a MediaPlayer only when none exists, a LibVLC instance is present
		/// and no teardown runs. The player is constructed and wired on the native thread,
		/// published under lock, and only then attached to the window and video surface.
		/// </summary>
		private void InitMediaPlayer()
		{
			// Snapshot once: never capture the property inside the closure.
			var lib = _LibVLC;

			bool need;
			lock (_sync)
			{
				need = _MediaPlayer == null && lib != null && !_destroying;
			}
			if (!need)
			{
				// With a player already published, or none possible, the surface is asked to
				// recreate instead of a new player being built.
				RequestRecreateOfSurface();
				return;
			}

			MediaPlayer player = null;
			LibVlcEqualizer equalizer = null;

			// Returns without publishing when the native call failed, timed out or left no player
			// behind.
			if (!RunNative("InitMediaPlayer", () =>
			{
				CPC.Engines.Log.WriteLine("VLC.new");
				player = new MediaPlayer(lib);

				player.Playing += _MediaPlayer_Playing;
				player.Buffering += _MediaPlayer_Buffering;
				// Network caching takes the configured buffering time in milliseconds.
				player.NetworkCaching = (uint)EnginesSettings.BufferingMS;
				player.EncounteredError += _MediaPlayer_EncounteredError;
				player.Vout += _MediaPlayer_Vout;
				player.EndReached += _MediaPlayer_EndReached;
				player.VolumeChanged += _MediaPlayer_VolumeChanged;

				equalizer = new LibVlcEqualizer(player);

				// Hardware decoding and the audio device are set before the player is given any
				// media.
				player.EnableHardwareDecoding = EnginesSettings.LibVlc.bUseHardware;
				if (!String.IsNullOrEmpty(EnginesSettings.LibVlc.AudioDevice))
				{
					player.SetAudioOutput(EnginesSettings.LibVlc.AudioDevice);
				}
				CPC.Engines.Log.WriteLine("VLC.new OK");
			}) || player == null)
			{
				CPC.Engines.Log.WriteLine("VLC.InitMediaPlayer failed");
				return;
			}

			bool raced;
			lock (_sync)
			{
				// Teardown (or a re-entrant init) may have won the race while the
				// native thread was busy: only the winner publishes the player.
				raced = _destroying || _MediaPlayer != null;
				if (!raced)
				{
					_MediaPlayer = player;
					_LibVlcEqualizer = equalizer;
					_bTerminated = false;
				}
			}
			// The losing player was never published, so it is destroyed here through the gate and
			// its errors are swallowed.
			if (raced)
			{
				RunNative("InitMediaPlayer.Stray", () =>
				{
					try { equalizer?.Destroy(); } catch { }
					try { player.Dispose(); } catch { }
				});
				return;
			}

			// This subscription is undone in DestroyMediaPlayer.
			var br = VideoColorsController.GetBrightnessColorParameter();
			if (br != null)
			{
				br.OnChanged += this.OnBrightnessChanged;
			}

			// HWND + video surface wiring stays on the UI side.
			try
			{
				// The TV window's HWND becomes the render target. A failure, such as a null
				// window, is logged and init continues.
				System.Windows.Interop.WindowInteropHelper wnd = new System.Windows.Interop.WindowInteropHelper((Window)PriroRel.WPF.App.g_TvWindowOrNull);
				player.Hwnd = wnd.Handle;
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.SetHwnd " + ex.Message);
			}

			// The controller is read again because it may have changed while the native call ran.
			BaseEngine.IVideoWindowController vw;
			lock (_sync)
			{
				vw = _VideoWindowController;
			}
			if (vw != null)
			{
				try
				{
					vw.IVideoWindowController_OnPlayerEngineConnect(VideoSurface.EVideoSurfaceType.WpfControl,
						SystemPlayerImpOwner.ISystemPlayerImpOwner_GetVideoPanelOfPlayer());
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("VLC.Connect surface " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Only the first non-null controller is connected at once to the player's video panel.
		/// Later assignments, including null, just replace the reference.
		/// </summary>
		public override void intSetVideoWindowController(BaseEngine.IVideoWindowController ipi)
		{
			if (_VideoWindowController == null && ipi != null)
			{
				_VideoWindowController = ipi;
				_VideoWindowController.IVideoWindowController_OnPlayerEngineConnect(VideoSurface.EVideoSurfaceType.WpfControl, SystemPlayerImpOwner.ISystemPlayerImpOwner_GetVideoPanelOfPlayer());
			}
			else
			{
				_VideoWindowController = ipi;
			}
		}

		void OnBrightnessChanged()
		{
		}

		/// <summary>
		/// Each colour handler reads the player without locking, converts the stored option with
		/// VideoColorsController.ToFloat and only logs failures.
		/// </summary>
		void OnContrastChanged()
		{
			var player = _MediaPlayer;
			if (player == null)
			{
				return;
			}
			try
			{
				player.SetAdjustFloat(VideoAdjustOption.Contrast, VideoColorsController.ToFloat(CpcEnginesOptions.Contrast));
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.OnContrastChanged " + ex.Message);
			}
		}

		void OnSaturationChanged()
		{
			var player = _MediaPlayer;
			if (player == null)
			{
				return;
			}
			try
			{
				player.SetAdjustFloat(VideoAdjustOption.Saturation, VideoColorsController.ToFloat(CpcEnginesOptions.Saturation));
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.OnSaturationChanged " + ex.Message);
			}
		}

		void OnHueChanged()
		{
			var player = _MediaPlayer;
			if (player == null)
			{
				return;
			}
			try
			{
				player.SetAdjustFloat(VideoAdjustOption.Hue, VideoColorsController.ToFloat(CpcEnginesOptions.Hue));
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.OnHueChanged " + ex.Message);
			}
		}

		/// <summary>
		/// End of media is reported on the UI thread as playback finished for the media player
		/// graph.
		/// </summary>
		void _MediaPlayer_EndReached(object sender, EventArgs e)
		{
			if (_bTerminated)
			{
				return;
			}
			try
			{
				Sync.UIRunAsync(() =>
				{
					StaticEngineEvents.DoPlaybackFinished(GraphID.MediaPlayerGraphID());
				});
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.EndReached " + ex.Message);
			}
		}

		/// <summary>
		/// Tracked locally and flipped by intPause; it is not read back from LibVLC.
		/// </summary>
		private volatile bool _Paused;
		/// <summary>
		/// Set once UpdateVideoResolution sees a non-zero width, which stops further size polling
		/// and updates until Play2 clears it.
		/// </summary>
		private volatile bool _bStillNoOnVideoChange;

		/// <summary>
		/// On a video output change, the size of output 0 is reported if no resolution has been
		/// seen yet. The stored zoom is applied again every time.
		/// </summary>
		void _MediaPlayer_Vout(object sender, MediaPlayerVoutEventArgs e)
		{
			if (_bTerminated)
			{
				return;
			}
			var player = _MediaPlayer;
			if (player == null)
			{
				return;
			}
			try
			{
				if (!_bStillNoOnVideoChange)
				{
					uint w = 0, h = 0;
					if (player.Size(0, ref w, ref h) && w > 0)
					{
						UpdateVideoResolution((int)w, (int)h);
					}
				}
				VideoWindow_SetZoom2(_LastZoom);
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.Vout " + ex.Message);
			}
		}

		/// <summary>
		/// Any LibVLC error is reported to the owner as CANNOT_ESTABLISH.
		/// </summary>
		void _MediaPlayer_EncounteredError(object sender, EventArgs e)
		{
			if (_bTerminated)
			{
				return;
			}
			SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.CANNOT_ESTABLISH);
		}

		/// <summary>
		/// Applies zoom, ratio and saved tracks when playback starts, then polls the video size in
		/// the background until one is found.
		/// </summary>
		void _MediaPlayer_Playing(object sender, EventArgs e)
		{
			if (_bTerminated)
			{
				return;
			}
			var player = _MediaPlayer;
			if (player == null)
			{
				return;
			}
			try
			{
				OnPlayStatus();
				OnPrepared();
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.Playing " + ex.Message);
			}

			// Poll the video size off the engine (message pump) thread and hop to
			// the UI thread for each native call -- never block the pump.
			System.Threading.Tasks.Task.Run(() =>
			{
				// Polls up to 20 times, 100 ms apart, for about 2 s (i = 2000, 1900, … 100). The
				// loop stops early once the player is terminated or a size has been seen.
				for (int i = 2000; i > 0; i -= 100)
				{
					if (_bTerminated || _bStillNoOnVideoChange)
					{
						break;
					}
					Sync.UIRunAsync(() =>
					{
						// The flags are checked again on the UI thread because they can change
						// between queueing and running.
						if (_bTerminated || _bStillNoOnVideoChange)
						{
							return;
						}
						try
						{
							uint w = 0, h = 0;
							if (player.Size(0, ref w, ref h) && w > 0)
							{
								UpdateVideoResolution((int)w, (int)h);
							}
						}
						catch (Exception ex)
						{
							CPC.UILog.Log(ex.ToString());
						}
					});
					System.Threading.Thread.Sleep(100);
				}
			});
		}

		/// <summary>
		/// Tears down the published player once. With forRecreate and no player it does nothing.
		/// State is detached under lock; then events are unhooked, the equalizer and playback are
		/// stopped on the native thread, the surface is disconnected, the HWND is cleared and the
		/// player is disposed on the native thread.
		/// </summary>
		public override void DestroyMediaPlayer(string debugSource, bool forRecreate)
		{
			CPC.Engines.Log.WriteLine("VLC.DestroyMediaPlayer - " + debugSource);

			MediaPlayer player;
			LibVlcEqualizer equalizer;
			BaseEngine.IVideoWindowController vw;

			// One-shot: no second thread may destroy the same player concurrently.
			lock (_sync)
			{
				if (forRecreate && _MediaPlayer == null)
				{
					return;
				}
				if (_destroying)
				{
					return;
				}
				// Flags are set and fields cleared in the same lock, so handlers and
				// InitMediaPlayer never see a half-removed player.
				_destroying = true;
				_bTerminated = true;
				_bVlcReadyForVolume = false;

				player = _MediaPlayer;
				_MediaPlayer = null;
				equalizer = _LibVlcEqualizer;
				_LibVlcEqualizer = null;

				vw = _VideoWindowController;
			}

			try
			{
				if (player != null)
				{
					try
					{
						// Handlers are removed before Stop so callbacks raised during stopping do
						// not reach this object.
						player.Playing -= _MediaPlayer_Playing;
						player.Buffering -= _MediaPlayer_Buffering;
						player.EncounteredError -= _MediaPlayer_EncounteredError;
						player.Vout -= _MediaPlayer_Vout;
						player.EndReached -= _MediaPlayer_EndReached;
						player.VolumeChanged -= _MediaPlayer_VolumeChanged;
					}
					catch (Exception ex)
					{
						CPC.Engines.Log.WriteLine("VLC.Detach events " + ex.Message);
					}
				}

				var br = VideoColorsController.GetBrightnessColorParameter();
				if (br != null)
				{
					br.OnChanged -= this.OnBrightnessChanged;
				}

				// Bounded: a hung Stop/Dispose must never block (UI) forever.
				RunNative("Destroy.Stop", () =>
				{
					try { equalizer?.Destroy(); }
					catch (Exception ex) { CPC.Engines.Log.WriteLine("VLC.Destroy equalizer " + ex.Message); }

					if (player != null)
					{
						try { player.Stop(); }
						catch (Exception ex) { CPC.Engines.Log.WriteLine("MPStop " + ex.Message); }
					}
				});

				Log.g_EngineLog?.WriteLine("VLC.RCB");

				try
				{
					if (vw != null)
					{
						vw.IVideoWindowController_OnPlayerEngineDisconnect();
					}
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("VLC.Disconnect surface " + ex.Message);
				}

				if (player != null)
				{
					// The HWND is cleared after the surface disconnects and before Dispose.
					try { player.Hwnd = IntPtr.Zero; }
					catch (Exception ex) { CPC.Engines.Log.WriteLine("VLC.ClearHwnd " + ex.Message); }
				}

				if (player != null)
				{
					Log.g_EngineLog?.WriteLineNoEOF("VLC.Dispose MediaPlayer ");
					RunNative("Destroy.Dispose", () =>
					{
						try { player.Dispose(); }
						catch (Exception ex) { CPC.Engines.Log.WriteLine("VLC.Crash in MediaPlayer.Dispose " + ex.Message); }
					});
					Log.Write("VLC.4");
				}
			}
			finally
			{
				// Cleared in finally so a later init can publish even if teardown threw.
				lock (_sync)
				{
					_destroying = false;
				}
				Log.Write("VLC.OK\r\n");
			}
		}

		/// <summary>
		/// Stops playback but keeps the player. Play2 clears _bTerminated right after calling this.
		/// </summary>
		void ResetPlayer()
		{
			CPC.Engines.Log.WriteLine("VLC.ResetPlayer");

			_bTerminated = true;
			_bVlcReadyForVolume = false;
			MPStop();
		}

		private volatile bool _bVlcReadyForVolume;

		/// <summary>
		/// Cache is a percentage: 100 reports BUFFERISED, and any other value reports BUFFERISE
		/// with the truncated value, e.g. 47.6 gives 47.
		/// </summary>
		void _MediaPlayer_Buffering(object sender, MediaPlayerBufferingEventArgs e)
		{
			if (_bTerminated)
			{
				return;
			}
			if ((int)e.Cache == 100)
			{
				SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.BUFFERISED);
			}
			else
			{
				SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.BUFFERISE, (int)e.Cache);
			}
		}

		/// <summary>
		/// The stop is bounded, so this returns even when an earlier native call is stuck.
		/// </summary>
		public override void MPStop()
		{
			MediaPlayer player;
			lock (_sync)
			{
				player = _MediaPlayer;
			}
			if (player == null)
			{
				return;
			}
			// Bounded; returns even if a previous native call is stuck.
			RunNative("MPStop", () => player.Stop());
		}

		/// <summary>
		/// Mute flag kept at this level; DoMute applies the last volume again only when the flag
		/// actually changes.
		/// </summary>
		private bool _MuteGraphLevel;

		public override void DoMute(bool mute)
		{
			if (_MuteGraphLevel != mute)
			{
				_MuteGraphLevel = mute;
				SetVolume(_LastVolumeLog, _LastVolumeLine);
			}
		}

		/// <summary>
		/// Last requested volumes, starting at full. Only the line value reaches LibVLC.
		/// </summary>
		private float _LastVolumeLog = 1f;
		private float _LastVolumeLine = 1f;

		/// <summary>
		/// DoPause and DoPlay call intPause only when the state differs, because intPause toggles.
		/// </summary>
		public override void DoPause()
		{
			if (!_Paused)
			{
				intPause();
			}
		}

		public override void DoPlay()
		{
			if (_Paused)
			{
				intPause();
			}
		}

		/// <summary>
		/// LibVLC Pause toggles the state. _Paused flips even when Pause threw. The result is Error
		/// when there is no player or the media cannot pause.
		/// </summary>
		public override BaseEngine.Graph.EPauseResult intPause()
		{
			var player = _MediaPlayer;
			if (player != null)
			{
				if (player.CanPause)
				{
					try
					{
						player.Pause();
					}
					catch (Exception ex)
					{
						CPC.Engines.Log.WriteLine("Pause " + _Paused.ToString() + " " + ex.Message);
					}
					_Paused = !_Paused;
					return _Paused ? BaseEngine.Graph.EPauseResult.Paused : BaseEngine.Graph.EPauseResult.Playing;
				}
			}
			return BaseEngine.Graph.EPauseResult.Error;
		}

		public override bool IsPaused()
		{
			return _Paused;
		}

		internal void TryReopenLastChannel()
		{
			if (_LastPlayParams != null)
			{
				Play2(_LastPlayParams);
			}
		}

		/// <summary>
		/// Resets playback, stores the play parameters, checks the URL, creates the player if
		/// needed and starts the media on the native thread. It returns false only for an
		/// unreadable URL that is not the delayed-channel marker.
		/// </summary>
		public override bool Play2(PlayParams p)
		{
			ResetPlayer();
			_bTerminated = false;
			_LastMediaProperties = null;
			_AutoRatio = CpcEnginesCustomManager.Current.GetForceRatio();

			_bStillNoOnVideoChange = false;

			_Paused = false;

			_LastPlayParams = p;

			if (_LastPlayParams.Channel != null)
			{
				_LastZoom = _LastPlayParams.Channel.m_Zoom;
				_LastRatio = _LastPlayParams.Channel.m_Ratio;
			}
			else
			{
				SetDefaultChannelParams();
			}

			// An unreadable URL is checked first: the delayed-channel marker reports RETUNING and
			// returns true, and anything else reports URL_NOT_READABLE and returns false. State
			// reports go through pool threads so the caller is not blocked.
			string fileOrStreamUrl = p.GetFixedUrl();
			int dotDotIndex = fileOrStreamUrl.IndexOf('\\');
			if (!Channel.IsReadableUrl(fileOrStreamUrl))
			{
				if (Channel.CHANNEL_DELAYED_URL == fileOrStreamUrl)
				{
					System.Threading.Tasks.Task.Run(() =>
					{
						SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.RETUNING);
					});
					return true;
				}
				System.Threading.Tasks.Task.Run(() =>
				{
					SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.URL_NOT_READABLE);
				});
				return false;
			}

			if (String.IsNullOrEmpty(fileOrStreamUrl))
			{
				System.Threading.Tasks.Task.Run(() =>
				{
					SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.NONE);
				});
				return true;
			}
			System.Threading.Tasks.Task.Run(() =>
			{
				SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.OPENING);
			});

			// This time becomes the engine start time in time-shift status.
			_LastSetChannelTime = DateTime.UtcNow;
			try
			{
				// An init exception is reported as an unsupported format, but the code below still
				// tries to play with whatever player is published.
				InitMediaPlayer();
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.Init Error: " + ex.Message);
				System.Threading.Tasks.Task.Run(() =>
				{
					SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(CPC.Loc.g.GetString("Format not supported")));
				});
			}

			// LibVLC native calls run on a bounded background thread:
			// never on the UI thread, never queued behind a hang.
			LibVLC lib = _LibVLC;
			MediaPlayer player;
			lock (_sync)
			{
				player = _MediaPlayer;
			}
			// Without both a LibVLC instance and a player, no media starts, yet Play2 still
			// returns true.
			if (lib != null && player != null)
			{
				if (RunNative("Play", () =>
				{
					// Network vs local, and optional resume for file/network URLs.
					var fromType = MyUrl.IsLocalStrict(fileOrStreamUrl) ? FromType.FromPath : FromType.FromLocation;

					Media media = new Media(lib, fileOrStreamUrl, fromType);
					// The start time is passed in whole seconds, e.g. 90.7 s gives
					// ":start-time=90"; zero adds no option.
					if (p.FileStartPosition != TimeSpan.Zero)
					{
						media.AddOption(":start-time=" + (int)p.FileStartPosition.TotalSeconds);
					}
					if (!String.IsNullOrEmpty(p.UserAgent))
					{
						media.AddOption($":http-user-agent={p.UserAgent}");
					}

					player.Media = media;
					player.Play();

					// LibVLC is told not to handle mouse and keyboard events on the video window.
					player.EnableMouseInput = false;
					player.EnableKeyInput = false;
				}))
				{
					// Volume is applied again after a successful start; SetVolume only reaches the
					// player once OnPrepared has set _bVlcReadyForVolume.
					SetVolume(_LastVolumeLog, _LastVolumeLine);
				}
				else if (!intIsInited())
				{
					// Native work could not be started (gate busy or timeout):
					// do not leave the UI waiting forever.
					SystemPlayerImpOwner.ISystemPlayerImpOwner_SetErrorFromProvider(new TextErrorMsg(CPC.Loc.g.GetString("Format not supported")));
				}
			}
			return true;
		}

		public override void SetSurface(VideoSurface.VideoSurfaceWrapper s, bool possibleForStartPlayStatus, string debugStr)
		{
		}

		/// <summary>
		/// Only disconnects the controller; the player is left untouched.
		/// </summary>
		public override void OnDestroySurface()
		{
			BaseEngine.IVideoWindowController vw;
			lock (_sync)
			{
				vw = _VideoWindowController;
			}
			try
			{
				if (vw != null)
				{
					vw.IVideoWindowController_OnPlayerEngineDisconnect();
				}
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.OnDestroySurface " + ex.Message);
			}
		}

		public override void SetVolume(float volumeLog, float volumeLine)
		{
			if (_bTerminated)
			{
				return;
			}
			_LastVolumeLine = volumeLine;
			_LastVolumeLog = volumeLog;
			if (_bVlcReadyForVolume)
			{
				if (Log.g_EngineLog != null && Log.g_EngineLog.IsLogEnabled)
				{
					CPC.Engines.Log.WriteLine("VLC.SetVolume " + _LastVolumeLine.ToString());
				}
				float v = _MuteGraphLevel ? 0f : _LastVolumeLine;
				var player = _MediaPlayer;
				if (player == null)
				{
					return;
				}
				try
				{
					player.Mute = _MuteGraphLevel;
					player.Volume = (int)(v * 100f);
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("VLC.SetVolume " + ex.Message);
				}
			}
		}

		/// <summary>
		/// When the reported volume differs from the effective one, it is stored as the line
		/// volume, so the next SetVolume uses it.
		/// </summary>
		void _MediaPlayer_VolumeChanged(object sender, MediaPlayerVolumeChangedEventArgs e)
		{
			if (_bTerminated)
			{
				return;
			}
			if ((_MuteGraphLevel ? 0f : _LastVolumeLine) != e.Volume)
			{
				_LastVolumeLine = e.Volume;
			}
		}

		/// <summary>
		/// A negative player ratio means unknown and is replaced by the base auto ratio.
		/// </summary>
		public override void OnRatio(int width, int height, float playerRatio, bool notDoubleSetlayout)
		{
			if (_bTerminated)
			{
				return;
			}
			base.OnRatio(width, height, (playerRatio < 0 ? base.OnRatio_AUTO_RATIO : playerRatio), notDoubleSetlayout);
		}

		/// <summary>
		/// Parses the player's forced ratio "X:Y", e.g. "16:9" gives Ratio(16, 9). An empty string,
		/// a string without exactly two parts, or parts outside 0..255 give a default Ratio.
		/// </summary>
		private Ratio GetRatio()
		{
			var player = _MediaPlayer;
			if (player == null)
			{
				return new Ratio();
			}
			string aspectratio = player.AspectRatio;
			if (!String.IsNullOrEmpty(aspectratio))
			{
				string[] sizes = aspectratio.Split(':');
				if (sizes.Length == 2)
				{
					int x = MyStrings.SafeToInt(sizes[0]);
					int y = MyStrings.SafeToInt(sizes[1]);

					if (x <= 255 && y <= 255 && x >= 0 && y >= 0)
					{
						return new Ratio((byte)x, (byte)y);
					}
				}
			}
			return new Ratio();
		}

		/// <summary>
		/// Rounds to hundredths: 25.0 gives 25000+5 = 25005, /10 = 2500, printed as "25"; 29.97
		/// gives 2997, printed as "29.97". The comma is replaced so cultures with a comma decimal
		/// separator still print a dot.
		/// </summary>
		string Fps2String(Single v)
		{
			var intV = ((int)(v * 1000f) + 5) / 10;

			if (intV % 100 == 0)
			{
				return (intV / 100).ToString();
			}
			else
			{
				return (intV / (100.0d)).ToString("F2").Replace(",", ".");
			}
		}

		/// <summary>
		/// Fills properties from the player, swallowing errors, so a partial result may be
		/// returned. DoMediaProperties is raised on the first call or when width, height, frame
		/// rate or audio channels change. The result is always stored as the last properties.
		/// </summary>
		public override MediaProperties intGetMediaInfo()
		{
			MediaProperties ret = new MediaProperties();

			var player = _MediaPlayer;
			if (player != null && !_bTerminated)
			{
				try
				{
					uint width = 0;
					uint height = 0;

					if (player.Size(0, ref width, ref height))
					{
						ret.m_Width = (int)width;
						ret.m_Height = (int)height;

						if (player.Fps > 0)
						{
							ret.m_FrameRate = Fps2String(player.Fps);
						}
						ret.m_AspectRatio = GetRatio();
						ret.m_VideoPid = 100;

						if (width > 0 && !_bStillNoOnVideoChange)
						{
							UpdateVideoResolution((int)width, (int)height);
						}
					}
					AudioOutputChannel ch = player.Channel;

					switch (ch)
					{

#pragma warning disable 618
						case AudioOutputChannel.Error:
							break;
						case AudioOutputChannel.Mono:
							break;
#pragma warning restore 618
						case AudioOutputChannel.Stereo:
							ret.m_AudioChannels = 2;
							break;
						case AudioOutputChannel.RStereo:
							ret.m_AudioChannels = 2;
							break;
						case AudioOutputChannel.Left:
							ret.m_AudioChannels = 1;
							break;
						case AudioOutputChannel.Right:
							ret.m_AudioChannels = 2;
							break;
						case AudioOutputChannel.Dolbys:
							ret.m_AudioChannels = 5;
							break;
						default:
							break;
					}

					// Audio track data overrides the channel count taken from the output mode;
					// with several audio tracks, the last one listed wins.
					if (player.Media != null
						&& player.Media.Tracks != null)
					{
						foreach (var track in player.Media.Tracks)
						{
							switch (track.TrackType)
							{
								case TrackType.Audio:
									ret.m_AudioChannels = (int)track.Data.Audio.Channels;
									ret.m_AudioBitrate = (int)track.Data.Audio.Rate;
									break;
								default:
									break;
							}
						}
					}

					if (player.AudioTrackCount > 1)
					{
						ret.m_AudioStreams = player.AudioTrackCount - 1; // first streams = 'disable' stream
						ret.m_AudioPid = 100;
					}

					if (player.SpuCount > 0)
					{
						ret.m_IsSubtitlesPresent = true;
					}
				}
				catch
				{
				}
			}

			if (_LastMediaProperties == null
				|| _LastMediaProperties.m_Width != ret.m_Width
				|| _LastMediaProperties.m_Height != ret.m_Height
				|| _LastMediaProperties.m_FrameRate != ret.m_FrameRate
				|| _LastMediaProperties.m_AudioChannels != ret.m_AudioChannels)
			{
				StaticEngineEvents.DoMediaProperties(GraphID.MediaPlayerGraphID(), ret);
			}
			_LastMediaProperties = ret;
			return ret;
		}

		/// <summary>
		/// Lists audio or subtitle descriptions with Id &gt;= 0 in LibVLC order. current is the
		/// list index of the active one, or -1. Example: Disable(-1), A(1), B(2) with B active
		/// gives [A, B] and current 1.
		/// </summary>
		public override List<StreamItem> intGetTracks(Channel ch, bool needAudio, out int current)
		{
			current = -1;
			List<StreamItem> tracks = new List<StreamItem>();

			var player = _MediaPlayer;
			if (player != null)
			{
				try
				{
					if (needAudio)
					{
						for (int i = 0; i < player.AudioTrackCount; i++)
						{
							var streamDescr = player.AudioTrackDescription[i];

							// The first stream is 'Disable'.
							// It has Id -1, but SetAudioTrack(-1) don't switch audio to "Disable".
							if (streamDescr.Id >= 0)
							{
								if (player.AudioTrack == streamDescr.Id)
								{
									current = tracks.Count;
								}
								tracks.Add(new StreamItem(ch, streamDescr.Name,
															streamDescr.Id,
															!needAudio));
							}
						}
					}
					else
					{
						if (ch != null
							&& ch.Mpeg != null
							&& ch.Mpeg.m_rawCurrentSubtitle >= 0)
						{
							var langStream = ch.Mpeg.m_LngStreams[ch.Mpeg.m_rawCurrentSubtitle];
						}
						for (int i = 0; i < player.SpuCount; i++)
						{
							var streamDescr = player.SpuDescription[i];

							if (streamDescr.Id >= 0)
							{
								if (player.Spu == streamDescr.Id)
								{
									current = tracks.Count;
								}
								tracks.Add(new StreamItem(ch, streamDescr.Name,
															streamDescr.Id,
															!needAudio));
							}
						}
					}
				}
				catch
				{
				}
			}

			return tracks;
		}

		/// <summary>
		/// A null item disables subtitles. A subtitle item is applied only when subtitles are
		/// enabled in settings, otherwise -1 is used. Any other item selects the audio track.
		/// Always returns true.
		/// </summary>
		public override bool SetSubtitlesTrack(BaseEngine.StreamItem item)
		{
			var player = _MediaPlayer;
			if (player != null)
			{
				try
				{
					if (item == null)
					{
						player.SetSpu(-1);
					}
					else if (item.IsSubtitles)
					{
						player.SetSpu(EnginesSettings.bEnableSubtitles ? item.IndexFromPid : -1);
					}
					else
					{
						player.SetAudioTrack(item == null ? -1 : item.IndexFromPid);
					}
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("MP::SetSubtitles crash! " + ex.ToString());
				}
			}
			return true;
		}

		/// <summary>
		/// Sliding time-shift applies to URL-tuner channels, or to playing or paused media longer
		/// than 60 s that can seek. In that case times are laid out from today's local midnight in
		/// UTC; otherwise the status is LIVE.
		/// </summary>
		public override void intUpdateTimeShiftStatus(ref TimeShiftStatus tss)
		{
			var player = _MediaPlayer;
			if (tss == null || player == null)
			{
				return;
			}
			if (_bTerminated)
			{
				return;
			}

			long duration = (player.Media != null ? player.Media.Duration : 0L);
			bool slidingTimeShiftSupport = (_LastPlayParams != null && _LastPlayParams.Channel != null && _LastPlayParams.Channel.m_TunerType == ETunerType.ETUNER_TYPE_URL);
			if (_Paused || player.IsPlaying)
			{
				if (duration > 60000 && player.IsSeekable)
				{
					slidingTimeShiftSupport = true;
				}
			}
			if (slidingTimeShiftSupport)
			{
				try
				{
					// Position is a fraction of Duration in ms; negative values are clamped.
					// Example: 3,600,000 ms at 0.25 puts the view time 15 minutes after the begin
					// time and the end time 60 minutes after it.
					var cur = (long)(player.Position * duration);
					if (cur < 0) cur = 0;

					tss.m_UtcEngineStartTime = this._LastSetChannelTime;
					tss.m_UtcBeginTime = DateTime.Now.Date.ToUniversalTime();
					tss.m_UtcEndTime = tss.m_UtcBeginTime + TimeSpan.FromMilliseconds(duration);
					tss.m_UtcViewTime = tss.m_UtcBeginTime + TimeSpan.FromMilliseconds(cur);
					tss.m_BufferUsedPercent = 100.0f;
					tss.m_Type = EPlaybackType.VOD;
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("MP::Engine_UpdateTimeShiftStatus crash! " + ex.ToString());
				}
			}
			else
			{
				tss.m_Type = EPlaybackType.LIVE;
			}
		}

		/// <summary>
		/// An offset is added to the current time Position × Duration, e.g. 0.5 of 600,000 ms plus
		/// 30 s seeks to 330 s. Otherwise the value is an absolute target. Returns false with no
		/// player or on error.
		/// </summary>
		public override bool intNavChangePosition(TimeSpan seconds, bool isOffset, int generation)
		{
			var player = _MediaPlayer;
			if (player != null)
			{
				try
				{
					if (isOffset && player.Media != null)
					{
						player.SeekTo(TimeSpan.FromMilliseconds(player.Position * player.Media.Duration) + seconds);
					}
					else
					{
						player.SeekTo(seconds);
					}
					return true;
				}
				catch (Exception ex)
				{
					CPC.Engines.Log.WriteLine("VLC.Engine_NavChangePosition Error " + ex.Message);
				}
			}
			return false;
		}

		/// <summary>
		/// When the LibVLC equalizer is possible, the player's equalizer is returned; it is null
		/// while no player exists.
		/// </summary>
		public override IEqualizerImplementation GetOrCreateEqualizer(bool force, out bool isPossibleNow)
		{
			if (LibVlcEqualizer.IsPossible)
			{
				isPossibleNow = true;
				return _LibVlcEqualizer;
			}
			return base.GetOrCreateEqualizer(force, out isPossibleNow);
		}

		/// <summary>
		/// Applies the channel's saved subtitle and audio choice, enables volume and reports the
		/// first known video size. Each step is skipped once terminated.
		/// </summary>
		void OnPrepared()
		{
			// Snapshot under lock.
			MediaPlayer player;
			lock (_sync)
			{
				player = _MediaPlayer;
				if (player == null || _bTerminated)
				{
					return;
				}
			}
			try
			{
				if (_LastPlayParams != null
					&& _LastPlayParams.Channel != null
					&& _LastPlayParams.Channel.Mpeg != null)
				{
					int subIndex;
					if (!EnginesSettings.bEnableSubtitles)
					{
						subIndex = -1;
					}
					else
					{
						subIndex = _LastPlayParams.Channel.Mpeg.GetSubtitlesIndexOrMinus();
					}
					if (subIndex >= 0)
					{
						// A subtitle or audio track is chosen only when more than one exists, since
						// the first entry is the disable stream.
						if (player.SpuCount > 1)
						{
							player.SetSpu(_LastPlayParams.Channel.Mpeg.m_LngStreams[subIndex].ID);
						}
					}

					subIndex = _LastPlayParams.Channel.Mpeg.slowGetAudioIndex();
					if (subIndex >= 0)
					{
						if (player.AudioTrackCount > 1)
						{
							player.SetAudioTrack(_LastPlayParams.Channel.Mpeg.m_LngStreams[subIndex].ID);
						}
					}
				}

				// From here on SetVolume may reach the player. The values are captured now and
				// pushed from a pool thread.
				_bVlcReadyForVolume = true;
				float vLog = _LastVolumeLog;
				float vLine = _LastVolumeLine;
				System.Threading.Tasks.Task.Run(() => SetVolume(vLog, vLine));

				uint width = 0;
				uint height = 0;
				player.Size(0, ref width, ref height);
				if (width == 0)
				{
					UIC.DisplayState ds = UIC.AppWindows.AppWindowsManager.PlaybackWindow.DisplayState;
					width = (uint)ds.ScreenWidthPixels;
					height = (uint)ds.ScreenHeightPixels;
				}
				else
				{
					if (Log.g_EngineLog.IsLogEnabled)
					{
						CPC.Engines.Log.WriteLine(string.Format("VLC.OnPrepared size {0}x{1}", width, height));
					}
					// Last known size; Playing/Vout update again when ready.
					if (!_bTerminated && width > 0 && !_bStillNoOnVideoChange)
					{
						UpdateVideoResolution((int)width, (int)height);
					}
				}
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.OnPrepared " + ex.Message);
			}
		}

		/// <summary>
		/// Applies the stored zoom and ratio again, raises the after-init playback event, reports
		/// BUFFERISED and refreshes media info, which may raise DoMediaProperties.
		/// </summary>
		internal void OnPlayStatus()
		{
			VideoWindow_SetZoom2(_LastZoom);
			VideoWindow_SetRatio(_LastRatio);

			VideoSurface.EngineEvents.AsyncRaiseAfterInitPlayback(GraphID.MediaPlayerGraphID());

			SystemPlayerImpOwner.ISystemPlayerImpOwner_SetState(true, ENetworkConnectionStatus.BUFFERISED);
			intGetMediaInfo();
		}

		/// <summary>
		/// A non-zero width latches _bStillNoOnVideoChange. The player's forced ratio, or -1 when
		/// it is unknown, is passed on so OnRatio picks auto.
		/// </summary>
		internal void UpdateVideoResolution(int width, int height)
		{
			Ratio r;

			if (width > 0)
			{
				_bStillNoOnVideoChange = true;
			}

			r = GetRatio();

			OnRatio(width, height, r.FloatValue, false);
		}

		/// <summary>
		/// Used when the play parameters carry no channel: zoom 100 and an unknown ratio.
		/// </summary>
		void SetDefaultChannelParams()
		{
			_LastZoom = 100;
			_LastRatio = Ratio.Unknow();
		}

		float _ProgDVB_ViewWidth = 0;
		float _ProgDVB_ViewHeight = 0;
		private BaseEngine.MediaProperties _LastMediaProperties = null;

		private int _LastZoom;
		private BaseTypes.Ratio _LastRatio;

		public int VideoWindow_GetZoom()
		{
			return _LastZoom;
		}

		public void OnSize(int width, int height)
		{
			_ProgDVB_ViewWidth = width;
			_ProgDVB_ViewHeight = height;

			VideoWindow_SetZoom2(_LastZoom);
		}

		/// <summary>
		/// Only records the zoom; nothing here sends it to the player.
		/// </summary>
		public void VideoWindow_SetZoom2(int v)
		{
			_LastZoom = v;
		}

		public BaseTypes.Ratio VideoWindow_GetRatio()
		{
			return _LastRatio;
		}

		/// <summary>
		/// An auto or unknown ratio clears the forced aspect ratio (null). Otherwise "X:Y" is set,
		/// e.g. 4:3, which GetRatio later reads back.
		/// </summary>
		public void VideoWindow_SetRatio(BaseTypes.Ratio r)
		{
			var player = _MediaPlayer;
			if (player == null)
			{
				return;
			}
			try
			{
				if (r.IsAutoOrUnknow)
				{
					player.AspectRatio = null;
				}
				else
				{
					player.AspectRatio = String.Format("{0}:{1}", r.X, r.Y);
				}
			}
			catch (Exception ex)
			{
				CPC.Engines.Log.WriteLine("VLC.VideoWindow_SetRatio " + ex.Message);
			}
		}

		public BaseTypes.ELetterBox VideoWindow_GetLetterBox()
		{
			return BaseTypes.ELetterBox.ELETTER_BOX_NONE;
		}

		public void VideoWindow_SetLetterBox(BaseTypes.ELetterBox lb)
		{
		}

		public static float CalcScale(Xamarin.Forms.View v, VideoSurface.VideoSurfaceLayoutParams p)
		{
			if (p.WidthPx <= 0 || p.HeightPx <= 0)
			{
				return 0;
			}

			if (p.VideoPanelWidthPx <= 0 || p.VideoPanelHeightPx <= 0)
			{
				return 0;
			}

			return 0;
		}
	}
}

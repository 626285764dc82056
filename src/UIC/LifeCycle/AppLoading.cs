using System;
using System.Threading;
using Tools;
using BaseTypes;
using EPG;
using UIC.AppWindows;
using UIC.Customization;
using UIC.Helpers;
using UIC.PlatformDepended;
using UIC.RightSide;
using UIC.UIElementModels;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Scheduler;

namespace UIC.LifeCycle {
	/// <summary>
	/// Base class for app initialization cycle. The cycle is semi-synchronous but part of code can execute in parallel.
	/// Methods that begin from prefix "PrePre" must be run only synchronous, "Pre" running inside splash screen,
	/// "Init" - concurrent, some part in splash screen, "App" - in main activity grid.
	/// This class trigget only basic Init and Start inside Init and Start state, so can be and should be extended.
	/// 
	/// App init cycle
	/// Now it is empty.
	/// 
	/// App start cycle
	/// Now it is empty.
	/// </summary>
	public class AppLoading : ProvidersEngine.IInitProgress {
		public interface IOwner {
			/// <param name="additionDelay">true if step was called not from initialization thread</param>
			void SplashLoading_OnStep(bool additionDelay);

			void SplashLoading_AddDelayTime(int additionTime);
		}

		private enum EInitState {
			First = 0,
			Preiniting = 1,
			Preinited = 2,
			WaitingInitAndStart = 3,
			InitAndStartProcess = 4,
			InitAndStartFinished = 5,
		}

		private const int DELAY_STEPS = 5;

		IOwner _Owner;

		private bool _bSkipStartMainActivity;

		public virtual void PrePrePreInit_InitFileSystem() {
			CPC.PlatformDepended.Localization = new UICLocalization();
		}

		protected void PrePreInit( UIC.PlatformDepended.AppInfo info) {
			_AppInfo = info;

			if( _InitState == EInitState.First ) {

				Console.WriteLine( "Sp.PrePreInit" );

				AppVersion.Init( info.Version );

				Manager.InitCustomization( info.PackageName, info.Name, info.LongName, CreateCustomMode );

				OSDependedFirstPreinit();
			}
		}

		private EInitState _InitState = EInitState.First;

		private object _csInitState = new object();
		/// <summary>
		/// Moves to newState only when the current state equals old. Returns the state seen before
		/// the call, so callers can tell whether they made the transition.
		/// </summary>
		private EInitState ChangeInitStateAndReturnPrev( EInitState old, EInitState newState ) {
			lock( _csInitState ) {
				// by purpose not return current because unchanged case not interest
				EInitState prev = _InitState;
				if( _InitState == old ) {
					_InitState = newState;
				}

				return prev;
			}
		}

		public static BaseCustom CreateCustomMode( EProgTVCustomMode mode, out CpcEnginesBaseCustom cpcCustom ) {
			switch( mode ) {
			case EProgTVCustomMode.GalnoTor:
				cpcCustom = new PelroFenCustomCPC();
				return new PelroFenCustom();
			default:
				cpcCustom = null;
				return null;
			}
		}

		System.DateTime _WaitTime = System.DateTime.MinValue;

		public void SetOwner( IOwner own ) {
			_Owner = own;
		}

		private PlatformDepended.AppInfo _AppInfo;
		/// <summary>
		/// Preinitialize app
		/// </summary>
		public void Preinit() {
			Console.WriteLine( "Sp.PreInit" );

			if( _InitState == EInitState.First ) {
				OSDependedInitEngineAPI(); // IUIOutLink must be initialized

				Console.WriteLine( "Sp.MM.PreInit" );
			}

			try {
				// Only the first caller gets isFirst true; repeated Preinit calls do the second
				// phase without the one-time setup.
				Boolean isFirst = ChangeInitStateAndReturnPrev( EInitState.First, EInitState.Preiniting ) == EInitState.First;

				MainLifeCycle._m.Preinitialization2( isFirst );

				ChangeInitStateAndReturnPrev( EInitState.Preiniting, EInitState.Preinited );
			} catch( Exception ex ) {
				Console.WriteLine( "Sp.MM.PreInit ex: " + ex.ToString() );
			}

			StartupLog.stWriteLine( "Sp.PreInit ok" );
		}

		public virtual string GetProVersionUrl() {
			return "";
		}

		public virtual void SkipDelay() {
			_WaitTime = DateTime.MinValue;
		}
		/// <param name="addDelay">set delay if required</param>
		public virtual void OnStart( Boolean addDelay ) {
			// Has an effect only after a successful Preinit; otherwise ThreadProc skips StartApp.
			ChangeInitStateAndReturnPrev( EInitState.Preinited, EInitState.WaitingInitAndStart );

			_bSkipStartMainActivity = false;

			// We start thread here but user can quickly destroy screen. It should be detected in thread
			if( addDelay ) {
				const int _delayTimeStep = 5;
				_WaitTime = DateTime.UtcNow + TimeSpan.FromSeconds( _delayTimeStep );
				// The same 5 seconds are reported to the owner so the splash progress can match
				// the extra wait.
				_Owner.SplashLoading_AddDelayTime( _delayTimeStep );
			}

			// Taken under the same lock as ThreadProc, so the thread cannot pass its skip check
			// until m_hThread has been assigned.
			lock( _csSkipStartMainActivity ) {

				m_hThread = new System.Threading.Thread( new ThreadStart( ThreadProc ) );
				m_hThread.Name = "Loading";
				m_hThread.Start();
			}
		}

		private Thread m_hThread = null;

		private Boolean _IsPossibleUpdate = true;
		object _csIsPossibleUpdate = new object();

		void ThreadProc() {
			lock( _csLoading ) {
				lock( _csSkipStartMainActivity ) {
					if( _bSkipStartMainActivity )
						return;
				}

				// Do long loading

				Tools.StartupLog.stWriteLine( "Init and start" );
				// StartApp runs at most once; a restarted splash that finds the state already past
				// Waiting only logs.
				if( ChangeInitStateAndReturnPrev( EInitState.WaitingInitAndStart, EInitState.InitAndStartProcess ) == EInitState.WaitingInitAndStart ) {
					Console.WriteLine( "Sp.MM.Start" );
					CPC.UicCPCMainManager.Parameters parameters = new CPC.UicCPCMainManager.Parameters();
					parameters.m_Dialogs = new CPC.PEWrapper.MyUICDialogsInterface();
					MainLifeCycle._m.StartApp( parameters, this );
	
					ChangeInitStateAndReturnPrev( EInitState.InitAndStartProcess, EInitState.InitAndStartFinished );
				} else
					StartupLog.stWriteLine( "Splash" );

				Tools.StartupLog.stWriteLine( "MainActivity starting" );

				MainLifeCycle._m.PreinitAudio();

				if( GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.another ) {
					Console.WriteLine( "Sp.MA Starting engine" );

					// [cp] engine is very long initializing device. To avoid step 
					BaseEngine.AboutEngineInfo info = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.GetAboutEngineInfo2();
					// Engines whose name contains "[cp]" skip creation here because they
					// initialise slowly; the progress step is still sent.
					if( info == null || info.m_ExtName.IndexOf( "[cp]" ) < 0 ) {
						CPC.PlatformDepended.Sync.UIRunSyncAndWait( delegate {
							Main.CreatePlaybackWayEngineIfNeed( BaseTypes.DeviceID.Empty(), null, BaseTypes.EPlayerWay.Null, false, false );
						} );
					}


					// simulate step that was inside CreatePlaybackWayEngine
					InitProgress_AfterStep( false );
				}

				Console.WriteLine( "Sp.MA Starting" );

				// OnDestroy sets this flag without the lock, so it is checked again here after the
				// long start.
				if( _bSkipStartMainActivity )
					return;

				// We can add to delay little more before wait b'tree
				if( _WaitTime > DateTime.MinValue ) {
					const int _loop_steps = 5;
					const int _step_delay = 5;

					// The remaining wait is spread over 5 progress steps, each with 5 sleeps. For
					// example, 4000 ms left gives 800 ms per step and 160 ms per sleep.
					int delay = ( int ) ( _WaitTime - DateTime.UtcNow ).TotalMilliseconds / _loop_steps;

					// Can be no delay in tests app with small number of channels
					if( delay > 0 ) {
						int iStepDelay = delay / _step_delay;
						for( int i = 0; i < _loop_steps && _IsPossibleUpdate; i++ ) {
							for( int j = 0; j < _step_delay && _IsPossibleUpdate; j++ ) {
								Thread.Sleep( iStepDelay );
							}

							InitProgress_AfterStep( true );
						}
					}
				}

				lock( _csIsPossibleUpdate ) {
					_IsPossibleUpdate = false;
				}

				// The main activity is started on the UI thread, and only if the splash was not
				// destroyed in the meantime.
				CPC.PlatformDepended.Sync.UIRunAsync( () => {
						lock( _csSkipStartMainActivity ) {
							if( !_bSkipStartMainActivity ) {
								StartMainActivity();
								Console.WriteLine( "Sp.MA Started" );
							}
						}
					} );
			}
		}

		object _csSkipStartMainActivity = new object();

		object _csLoading = new object();
			
		/// <summary>
		/// Progress is posted to the UI thread and dropped once updates are closed, so no step
		/// reaches the owner after loading ends or after destroy.
		/// </summary>
		public void InitProgress_AfterStep( Boolean additionDelay ) {
			CPC.PlatformDepended.Sync.UIRunAsync( () => {
					lock( _csIsPossibleUpdate ) {
						if( _IsPossibleUpdate ) {
							_Owner.SplashLoading_OnStep( additionDelay );
						}
					}
				}
			);
		}

		public void OnDestroy() {
			_bSkipStartMainActivity = true;
			lock( _csIsPossibleUpdate ) {
				_IsPossibleUpdate = false;
			}
		}

		protected virtual void OSDependedInitEngineAPI() {
		}

		protected virtual void OSDependedFirstPreinit() {
		}

		protected virtual void StartMainActivity() {
		}
	}
}

/*
 * Defines the checkboxes of an options dialog, each tied to one stored boolean setting or a
 * two-value mode. For each box, GetValue reads the stored setting, GetValueName and GetCaption
 * give its key and localized caption, and OnOK compares the UI state with storage. When they
 * differ, OnOK writes the UI state back and returns Changed or ChangedNeedRefreshChannel;
 * otherwise it returns NoChanged. The AudioProcessor, Agc and AgcFirstPeriod boxes form a chain:
 * SetDepended calls link them, and each toggle re-evaluates which downstream controls are enabled.
 * The audio boxes and SubtitlesBackRect are disabled at construction unless the engine in use is
 * Vlc. AndroidUseExternalDialog and HiContrastFocusOptions also store their value as soon as it is
 * toggled, not only in OnOK.
 */
using System;
using System.Linq;
using System.Text;
using UIC.UIElementModels;
using UIC.DialogPanels;
using Loc = CPC.Loc;
using CPC.Engines.Settings;
using CPC.Engines.AP;
using UIC.UIElementModels.NumberUpDownPanel;
using CPC.Engines;
using static CPC.PlatformDepended;
using UIC.Managers;
using UIC.AppWindows;
using UIC.OptionsElements;

namespace UIC.UIElementModels.CheckBox
{
	/// <summary>
	/// Checkbox for the audio processor's enabled flag in the shared APSettings. It sits at the
	/// head of the dependency chain: its toggles drive the Agc box and, through Agc, the AGC period
	/// controls.
	/// </summary>
	internal class AudioProcessor : BaseModel
	{
		/// <summary>
		/// Downstream Agc box, set by SetDepended; while it is null, toggling this box refreshes
		/// nothing further.
		/// </summary>
		Agc _Agc = null;
		public AudioProcessor( BaseDlgPanel context ): base( context, null )
		{
            // Under any other engine the box is greyed out from the start, and GetValue also
            // reports false, so it shows unchecked.
            if ( EnginesSettings.UsedEngine != EnginesSettings.EEngine.Vlc ) SetEnabled( false );
		}
        /// <summary>
        /// Links this box and the Agc box in both directions. agc._AP is assigned before the
        /// refresh because Agc.UpdateDependedButtons reads _AP to compute its own enabled state.
        /// </summary>
        public void SetDepended( Agc agc )
        {
            _Agc = agc;
            agc._AP = this;
            UpdateDependedButtons();
        }
        /// <summary>
        /// After the base handling, re-evaluates the downstream boxes, so unchecking the processor
        /// greys out AGC at once, before OnOK runs.
        /// </summary>
        public override void OnChanged2( bool v )
        {
            base.OnChanged2( v );
            UpdateDependedButtons();
        }
        void UpdateDependedButtons()
        {
            if ( _Agc != null ) _Agc.UpdateDependedButtons();
        }
        /// <summary>
        /// Writes to APSettings only when Vlc is in use and a settings object exists; every other
        /// case returns NoChanged. Example: bEnabled stored false and box checked gives bEnabled =
        /// true and ChangedNeedRefreshChannel.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if ( EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc )
            {
                AudioProcessorSettings a = AudioProcessorSettings.APSettings;
                if ( a != null )
                {
                    if ( a.bEnabled != GetValueFromUI() )
                    {
                        a.bEnabled = GetValueFromUI();
                        return EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        /// <summary>
        /// Unchecked when APSettings is null or the engine is not Vlc, whatever the stored flag
        /// says.
        /// </summary>
        protected override bool GetValue()
        {
            AudioProcessorSettings a = AudioProcessorSettings.APSettings;
            if ( a != null )
                return EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc && a.bEnabled;
            return false;
        }
        protected override string GetValueName()
        {
            return "Options_AP";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Audio processor" );
        }
	}

    /// <summary>
    /// Checkbox for automatic gain control (bAgcEnabled). It is enabled only while the processor
    /// box is checked, and it in turn enables or disables the first-period and period-length
    /// controls.
    /// </summary>
    internal class Agc : BaseModel
    {
        /// <summary>
        /// Downstream controls stored together by SetDepended; both are null until then.
        /// </summary>
        AgcFirstPeriod _AgcFirst = null;
        AudioAgcPeriodMS _AudioAgcPeriodMS = null;
        /// <summary>
        /// Upstream processor box. AudioProcessor.SetDepended assigns it; this class does not.
        /// </summary>
        internal AudioProcessor _AP = null;
		public Agc( BaseDlgPanel context ) : base( context, null )
		{
            if (EnginesSettings.UsedEngine != EnginesSettings.EEngine.Vlc) SetEnabled( false );
		}

        /// <summary>
        /// Stores the two downstream controls, then applies the current enabled rules to them at
        /// once.
        /// </summary>
        public void SetDepended( AgcFirstPeriod agcFirst, AudioAgcPeriodMS periodMS )
        {
            _AgcFirst = agcFirst;
            _AudioAgcPeriodMS = periodMS;
            UpdateDependedButtons();
        }

        public override void OnChanged2( bool v )
        {
            base.OnChanged2( v );
            UpdateDependedButtons();
        }

        /// <summary>
        /// Does nothing until SetDepended has supplied the first-period control. Example: processor
        /// checked and AGC unchecked under Vlc gives enabled true and enabled2 false, so AGC stays
        /// clickable while both period controls are greyed out.
        /// </summary>
        internal void UpdateDependedButtons()
        {
            if ( _AgcFirst != null )
            {
                // Uses the processor box's UI value, not the stored flag, so an unsaved toggle
                // takes effect immediately.
                bool enabled = _AP.GetValueFromUI() && EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc;
                SetEnabled( enabled );
                // The non-short-circuit & still calls GetValueFromUI when enabled is false; the
                // result equals that of &&.
                bool enabled2 = GetValueFromUI() & enabled;
                _AgcFirst.SetEnabled( enabled2 );
                _AudioAgcPeriodMS.SetEnabled( enabled2 );
            }
        }
        /// <summary>
        /// Same pattern as AudioProcessor.OnOK, applied to bAgcEnabled: only under Vlc with
        /// non-null settings, and a change requests a channel refresh.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            if ( EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc )
            {
                AudioProcessorSettings a = AudioProcessorSettings.APSettings;
                if ( a != null )
                    if ( a.bAgcEnabled != GetValueFromUI() )
                    {
                        a.bAgcEnabled = GetValueFromUI();
                        return EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
            }
            return EApplyDialogResult.NoChanged;
        }
        /// <summary>
        /// Unchecked when APSettings is null or the engine is not Vlc.
        /// </summary>
        protected override bool GetValue()
        {
            AudioProcessorSettings a = AudioProcessorSettings.APSettings;
            if ( a != null )
                return EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc && a.bAgcEnabled;
            return false;
        }
        protected override string GetValueName()
        {
            return "Options_AGC";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Automatic gain control" );
        }
	}

    /// <summary>
    /// Checkbox for the middle flag of the AGC settings triple exposed by
    /// GetAgcSettings/SetAgcSettings. Agc.UpdateDependedButtons drives its enabled state.
    /// </summary>
    internal class AgcFirstPeriod : BaseModel
    {
		public AgcFirstPeriod( BaseDlgPanel context ) : base( context, null )
		{
            if (EnginesSettings.UsedEngine != EnginesSettings.EEngine.Vlc) SetEnabled( false );
		}

        /// <summary>
        /// Reads the whole triple and writes it back with only the middle flag replaced, so the
        /// first flag and the TimeSpan keep their values. The write happens even when nothing
        /// changed; the result compares the value read before the write with the UI. Example:
        /// current false and box checked gives SetAgcSettings(b, true, dt) and Changed.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            bool b, current; TimeSpan dt;

            AudioProcessorSettings a = AudioProcessorSettings.APSettings;
            if ( a != null && EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc )
            {
                a.GetAgcSettings(out b, out current, out dt );
                a.SetAgcSettings( b, GetValueFromUI(), dt );
                // Unlike the two boxes above, this one returns plain Changed, so no channel
                // refresh is requested.
                if (current == GetValueFromUI()) return EApplyDialogResult.NoChanged; else return EApplyDialogResult.Changed;
            } else return EApplyDialogResult.NoChanged;
        }
        protected override bool GetValue()
        {
            // The flags start false, so a null APSettings leaves current false and the box
            // unchecked.
            bool b = false, current = false; TimeSpan dt;

            AudioProcessorSettings a = AudioProcessorSettings.APSettings;
            if ( a != null )
            {
                a.GetAgcSettings( out b, out current, out dt );
            }
            // Under any engine other than Vlc the box reads unchecked, whatever is stored.
            return current && EnginesSettings.UsedEngine == EnginesSettings.EEngine.Vlc;
        }
        protected override string GetValueName()
        {
            return "Options_FirstPeriod";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "AGC Only by first period" );
        }
    }

    /// <summary>
    /// Checkbox for a rectangular subtitle background, stored in AVSettings. It keeps the
    /// transparency scale control in step with its live state.
    /// </summary>
    internal class SubtitlesBackRect : BaseModel
    {
        /// <summary>
        /// Public so the dialog can attach the transparency control after construction; while it is
        /// null, toggles affect only this box.
        /// </summary>
        public SubtitlesBackTransparencyScale _SubtitlesBackTransparencyScale = null;
        public SubtitlesBackRect( BaseDlgPanel context ) : base( context, (Action)null )
        {
            if (EnginesSettings.UsedEngine != EnginesSettings.EEngine.Vlc) SetEnabled( false );
        }
        public override void OnChanged2( bool v )
        {
            base.OnChanged2( v );
			// Uses the live value v, so the transparency control follows the box before anything
			// is saved.
			if ( _SubtitlesBackTransparencyScale != null ) _SubtitlesBackTransparencyScale.Enable( v );
        }
        /// <summary>
        /// Unlike the audio boxes, saving does not depend on the engine. A change also raises
        /// g_OptionsHelperChanged before requesting a channel refresh.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            bool v = GetValueFromUI();
            if ( v != AVSettings.bSubtitlesBackRect )
            {
                AVSettings.bSubtitlesBackRect = v;
                AVSettings.g_OptionsHelperChanged = true;
				return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
			else return EApplyDialogResult.NoChanged;
        }
        protected override bool GetValue()
        {
            return AVSettings.bSubtitlesBackRect;
        }
        protected override string GetValueName()
        {
            return "Options_SubsBlackRect";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Rectangular background" );
        }
    }

    /// <summary>
    /// Checkbox for VideoOptionsManager.bUseOpenGl, with a localized tooltip; any change requests a
    /// channel refresh.
    /// </summary>
    internal class OpenGLRenderer : BaseModel
	{
		public OpenGLRenderer( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
		public override EApplyDialogResult OnOK()
		{
			if ( VideoOptionsManager.bUseOpenGl == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
			else
			{
				VideoOptionsManager.bUseOpenGl = GetValueFromUI();
				return EApplyDialogResult.ChangedNeedRefreshChannel;
			}
		}
		protected override bool GetValue()
		{
			return VideoOptionsManager.bUseOpenGl;
		}
		protected override string GetValueName()
		{
			return "Options_OpenGL";
		}
		protected override string GetCaption()
		{
			return Loc.g.GetString( "Use OpenGL renderer" );
		}
		protected override string GetToolTip()
		{
			return Loc.g.GetString( "OpenGL renderer tooltip" );
		}
	}

	/// <summary>
	/// Checkbox for EnginesSettings.VideoRenderer32bppMode; any change requests a channel refresh.
	/// </summary>
	internal class VideoRendererX32 : BaseModel
	{
		public VideoRendererX32( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
		public override EApplyDialogResult OnOK()
		{
			if ( EnginesSettings.VideoRenderer32bppMode == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
			else
			{
				EnginesSettings.VideoRenderer32bppMode = GetValueFromUI();
                return EApplyDialogResult.ChangedNeedRefreshChannel;
			}
		}
		protected override bool GetValue()
		{
			return EnginesSettings.VideoRenderer32bppMode;
		}
		protected override string GetValueName()
		{
			return "Options_VideoRendererX32";
		}
		protected override string GetCaption()
		{
			return Loc.g.GetString( "32 BPP Video renderer" );
		}
		protected override string GetToolTip()
		{
			return Loc.g.GetString( "Only for FFmpeg and MediaCodec modes" );
		}
	}

	/// <summary>
	/// Checkbox for the record setting m_AndroidMediaStoreMode. Saving it returns plain Changed.
	/// </summary>
	internal class AndroidMediaStoreMode : BaseModel
	{
		public AndroidMediaStoreMode( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        /// <summary>
        /// Loads the box from a supplied AllSettings object instead of the live EnginesSettings. A
        /// later OnOK then compares that value with the live record and can report Changed.
        /// </summary>
        public void UpdateValue( AllSettings s )
        {
            SetValue( s.Record.m_AndroidMediaStoreMode );
        }
		public override EApplyDialogResult OnOK()
		{
			if ( !IsChanged() ) return EApplyDialogResult.NoChanged;
			else
			{
				EnginesSettings.Record.m_AndroidMediaStoreMode = GetValueFromUI();
				return EApplyDialogResult.Changed;
			}
		}
        /// <summary>
        /// Compares the live record with the UI. It is public, so callers can check for a pending
        /// change without saving.
        /// </summary>
        public bool IsChanged()
        {
            return EnginesSettings.Record.m_AndroidMediaStoreMode != GetValueFromUI();
        }
		protected override bool GetValue()
		{
			return EnginesSettings.Record.m_AndroidMediaStoreMode;
		}
		protected override string GetValueName()
		{
			return "Options_MediaStore";
		}
		protected override string GetCaption()
		{
			return "MediaStore";
		}
	}

	/// <summary>
	/// Checkbox for m_AndroidUseExternalDialog. Unlike most boxes here, it writes the live record
	/// on every toggle, and it measures change against the value captured when the instance was
	/// created.
	/// </summary>
	internal class AndroidUseExternalDialog : BaseModel
	{
        /// <summary>
        /// A field initializer runs when the object is created, before the base constructor, so
        /// this captures the record's value at creation time.
        /// </summary>
        bool _OldValue = EnginesSettings.Record.m_AndroidUseExternalDialog;
		public AndroidUseExternalDialog( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public void UpdateValue( AllSettings s )
        {
            SetValue( s.Record.m_AndroidUseExternalDialog );
        }
		/// <summary>
		/// The record usually already holds the UI value from OnChanged2. Saving reassigns it and
		/// returns Changed when it differs from the captured value.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			if ( !IsChanged() ) return EApplyDialogResult.NoChanged;
			else
			{
				EnginesSettings.Record.m_AndroidUseExternalDialog = GetValueFromUI();
				return EApplyDialogResult.Changed;
			}
		}
		/// <summary>
		/// Compares the live record, not the UI, with the captured value. Because OnChanged2 writes
		/// the record on each toggle, toggling twice makes this false again.
		/// </summary>
		public bool IsChanged()
		{
			return EnginesSettings.Record.m_AndroidUseExternalDialog != _OldValue;
		}
		protected override bool GetValue()
		{
			return EnginesSettings.Record.m_AndroidUseExternalDialog;
		}
		protected override string GetValueName()
		{
			return "ExtDialog";
		}
		protected override string GetCaption()
		{
            return Loc.g.GetString( "Use external dialog" );
        }
        /// <summary>
        /// Stores the toggle immediately, so the record matches the UI even if OnOK never runs.
        /// </summary>
        public override void OnChanged2( bool v )
        {
            base.OnChanged2( v );
			EnginesSettings.Record.m_AndroidUseExternalDialog = v;
		}
	}

	/// <summary>
	/// Checkbox for m_bAllAudioStreams in the live record; saving returns plain Changed.
	/// </summary>
	internal class RecordAllStream : BaseModel
	{
		public RecordAllStream( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        /// <summary>
        /// Same as AndroidMediaStoreMode.UpdateValue: the box shows the supplied settings, and OnOK
        /// compares them with the live record.
        /// </summary>
        public void UpdateValue( AllSettings s )
        {
            SetValue( s.Record.m_bAllAudioStreams );
        }
		public override EApplyDialogResult OnOK()
		{
						if ( EnginesSettings.Record.m_bAllAudioStreams == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
			else
			{
				EnginesSettings.Record.m_bAllAudioStreams = GetValueFromUI();
				return EApplyDialogResult.Changed;
			}
		}
		protected override bool GetValue()
		{
			return EnginesSettings.Record.m_bAllAudioStreams;
		}
		protected override string GetValueName()
		{
			return "Options_RecordAll";
		}
		protected override string GetCaption()
		{
			return Loc.g.GetString( "Record all" );
		}
	}

	/// <summary>
	/// Checkbox for m_bUseTimeshiftEventIfArchive; a change requests a channel refresh.
	/// </summary>
	internal class TimeshiftEvenIfArchive : BaseModel
	{
		public TimeshiftEvenIfArchive( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
		public override EApplyDialogResult OnOK()
		{
			if ( EnginesSettings.TimeShift.m_bUseTimeshiftEventIfArchive == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
			else
			{
				EnginesSettings.TimeShift.m_bUseTimeshiftEventIfArchive = GetValueFromUI();
				return EApplyDialogResult.ChangedNeedRefreshChannel;
			}
		}
        /// <summary>
        /// Shows the supplied settings' value; OnOK later compares it with the live TimeShift
        /// settings.
        /// </summary>
        public void UpdateValue( AllSettings s )
        {
            SetValue( s.TimeShift.m_bUseTimeshiftEventIfArchive );
        }
		protected override bool GetValue()
		{
			return EnginesSettings.TimeShift.m_bUseTimeshiftEventIfArchive;
		}
		protected override string GetValueName()
		{
			return "Options_TimeshiftEVA";
		}
		protected override string GetCaption()
		{
			return Loc.g.GetString( "Timeshift even if archive" );
		}
	}

	/// <summary>
	/// Shows the two-value timeshift mode as a checkbox: checked means AllChannels, unchecked means
	/// OneChannel.
	/// </summary>
	internal class TimeshiftForAllMux : BaseModel
	{
		public TimeshiftForAllMux( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
		public override EApplyDialogResult OnOK()
		{
			// == is left-associative, so this reads (m_TsMode == AllChannels) == UI value.
			// Example: mode OneChannel and box unchecked gives false == false, which is true, so
			// NoChanged.
			if ( EnginesSettings.TimeShift.m_TsMode == BaseEngine.ETimeShiftMode.AllChannels == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
			else
			{
				// Saving an unchecked box always stores OneChannel, even if the stored mode was
				// some other value.
				EnginesSettings.TimeShift.m_TsMode = GetValueFromUI() ? BaseEngine.ETimeShiftMode.AllChannels : BaseEngine.ETimeShiftMode.OneChannel;
				return EApplyDialogResult.ChangedNeedRefreshChannel;
			}
		}
        /// <summary>
        /// Converts the supplied mode with the same AllChannels test that GetValue uses.
        /// </summary>
        public void UpdateValue( AllSettings s )
        {
            SetValue( s.TimeShift.m_TsMode == BaseEngine.ETimeShiftMode.AllChannels );
        }
		protected override bool GetValue()
		{
			return EnginesSettings.TimeShift.m_TsMode == BaseEngine.ETimeShiftMode.AllChannels;
		}
		protected override string GetValueName()
		{
			return "Options_TimeshiftAllS";
		}
		protected override string GetCaption()
		{
			return Loc.g.GetString( "Timeshift all" );
		}
	}

    /// <summary>
    /// Checkbox for Options.bMultiWindow; saving returns plain Changed.
    /// </summary>
    internal class MultiWindow : BaseModel
    {
		public MultiWindow( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bMultiWindow == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bMultiWindow = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bMultiWindow;
        }
        protected override string GetValueName()
        {
            return "MultiWindow";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Multi-window" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bShowAppMenuHeader; saving returns plain Changed.
    /// </summary>
    internal class AppHeaderMainMenu : BaseModel
    {
		public AppHeaderMainMenu( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bShowAppMenuHeader == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bShowAppMenuHeader = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bShowAppMenuHeader;
        }
        protected override string GetValueName()
        {
            return "MainMenu";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "App header menu" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bStartApplicationAfterBoot. A change is also passed on to
    /// SystemFunctions.
    /// </summary>
    internal class StartAppAfterBoot : BaseModel
    {
		public StartAppAfterBoot( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bStartApplicationAfterBoot == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bStartApplicationAfterBoot = GetValueFromUI();
                // Passes the value just stored, so the option and the system call agree. Nothing
                // is called when the value is unchanged.
                SystemFunctions.SetStartApplicationAfterBoot( Options.bStartApplicationAfterBoot );
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bStartApplicationAfterBoot;
        }
        protected override string GetValueName()
        {
            return "OptionsStartAppAfterBoot";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Start application after boot" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bLeftKeyForBack; saving returns plain Changed.
    /// </summary>
    internal class LeftKeyForBack : BaseModel
    {
		public LeftKeyForBack( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bLeftKeyForBack == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bLeftKeyForBack = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bLeftKeyForBack;
        }
        protected override string GetValueName()
        {
            return "Options_bLeftKeyForBack";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Left for back from folder" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bRightChannelDescriptioPanel; saving returns plain Changed.
    /// </summary>
    internal class RightKeyForGuide : BaseModel
    {
		public RightKeyForGuide( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bRightChannelDescriptioPanel == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bRightChannelDescriptioPanel = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bRightChannelDescriptioPanel;
        }
        protected override string GetValueName()
        {
            return "Options_bRightForGuide";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Right for show guide" );
        }
    }

    /// <summary>
    /// Shows the close-list mode as a checkbox: checked means Close, unchecked means NoClose.
    /// </summary>
    internal class CloseListAfterSetChannel : BaseModel
    {
		public CloseListAfterSetChannel( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            // The parenthesized test turns the mode into a bool before comparing. Example: mode
            // Close and box checked gives true == true, so NoChanged.
            if ( ( Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.Close ) == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                // Saving an unchecked box always stores NoClose, so any other mode value becomes
                // NoClose.
                Options.CloseListAfterSetChannel = GetValueFromUI() ? Options.ECloseListAfterSetChannelMode.Close : Options.ECloseListAfterSetChannelMode.NoClose;
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.CloseListAfterSetChannel == Options.ECloseListAfterSetChannelMode.Close;
        }
        protected override string GetValueName()
        {
            return "Options_bCloseListAfterSetCH";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Close list after open channel" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bDoubleClickVolumeButtonsToSwitch; saving returns plain Changed.
    /// </summary>
    internal class DoubleClickVolumeButtonsToSwitch : BaseModel
    {
		public DoubleClickVolumeButtonsToSwitch( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bDoubleClickVolumeButtonsToSwitch == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bDoubleClickVolumeButtonsToSwitch = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bDoubleClickVolumeButtonsToSwitch;
        }
        protected override string GetValueName()
        {
            return "Options_DblVolume";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Double click volume buttons to switch" );
        }
    }

    /// <summary>
    /// Checkbox for the remote-control flag InputTypeManager.bRcPresent; saving returns plain
    /// Changed.
    /// </summary>
    internal class RemoteControlOptions : BaseModel
    {
		public RemoteControlOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( InputTypeManager.bRcPresent == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                InputTypeManager.bRcPresent = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return InputTypeManager.bRcPresent;
        }
        protected override string GetValueName()
        {
            return "Options_RemoteControl";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "UseRemoteControlLabel" );
        }
    }

    /// <summary>
    /// Checkbox for the touch flag InputTypeManager.bTouchPresent; saving returns plain Changed.
    /// </summary>
    internal class TouchControlOptions : BaseModel
    {
		public TouchControlOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( InputTypeManager.bTouchPresent == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                InputTypeManager.bTouchPresent = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return InputTypeManager.bTouchPresent;
        }
        protected override string GetValueName()
        {
            return "Options_TouchControl";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "UseTouchControlLabel" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bCyclicMoving; saving returns plain Changed.
    /// </summary>
    internal class CyclicMoving : BaseModel
    {
		public CyclicMoving( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bCyclicMoving == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bCyclicMoving = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bCyclicMoving;
        }
        protected override string GetValueName()
        {
            return "Options_bCyclicMoving";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "CyclicMovingLabel" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bNextChannelByUpKey; saving returns plain Changed.
    /// </summary>
    internal class NextChannelByUpKey : BaseModel
    {
		public NextChannelByUpKey( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bNextChannelByUpKey == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bNextChannelByUpKey = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bNextChannelByUpKey;
        }
        protected override string GetValueName()
        {
            return "Options_bCyclicMoving";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "NextChannelByUpKey" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bHiContrastFocus. It applies the setting live as well as in OnOK.
    /// </summary>
    internal class HiContrastFocusOptions : BaseModel
    {
		public HiContrastFocusOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bHiContrastFocus == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bHiContrastFocus = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        /// <summary>
        /// Stores the value and queues ApplySkinAndTheme on the UI thread through Sync.UIRunAsync,
        /// so the new focus style shows at once. Because the option is already stored by then, OnOK
        /// finds it equal to the UI after such a toggle.
        /// </summary>
        public override void OnChanged2( bool v )
        {
            base.OnChanged2( v );
			Options.bHiContrastFocus = v;
			Sync.UIRunAsync( () => { AppWindowsManager._m.ApplySkinAndTheme(); } );
        }
        protected override bool GetValue()
        {
            return Options.bHiContrastFocus;
        }
        protected override string GetValueName()
        {
            return "Options_bHiContrastFocus";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "High visible cursor" );
        }
    }

    /// <summary>
    /// Checkbox for the boolean Options.RightMenuMode; saving returns plain Changed.
    /// </summary>
    internal class RightMenuOptions : BaseModel
    {
		public RightMenuOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.RightMenuMode == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.RightMenuMode = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.RightMenuMode;
        }
        protected override string GetValueName()
        {
            return "Options_RightMenuMode";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "RightMenuLabel" );
        }
    }

    /// <summary>
    /// Checkbox for Options.Is24HTimeFormat; saving returns plain Changed.
    /// </summary>
    internal class Is24HTimeFormatOptions : BaseModel
    {
		public Is24HTimeFormatOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.Is24HTimeFormat == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.Is24HTimeFormat = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.Is24HTimeFormat;
        }
        protected override string GetValueName()
        {
            return "Options_24HTime";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "24HTimeFormatLabel" );
        }
    }

    /// <summary>
    /// Checkbox for AnimationManager.IsEnabled; saving returns plain Changed.
    /// </summary>
    internal class AnimationOptions : BaseModel
    {
		public AnimationOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( AnimationManager.IsEnabled == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                AnimationManager.IsEnabled = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return AnimationManager.IsEnabled;
        }
        protected override string GetValueName()
        {
            return "Options_Animation";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Animation" );
        }
    }

    internal class TopmostOptions : BaseModel
    {
		public TopmostOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        /// <summary>
        /// Compares the UI with TopMostOptions.bTopmost but does not assign that flag here. On a
        /// change it only calls IAppMainWindow_SetTopmost on the owning window's platform API.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            bool b = GetValueFromUI();
            if ( b != TopMostOptions.bTopmost )
            {
                _Context.OwnerAppWindow.PlatformDependedWindowApi.IAppMainWindow_SetTopmost( b );
                return EApplyDialogResult.Changed;
            }
            return EApplyDialogResult.NoChanged;
        }
        protected override bool GetValue()
        {
            return TopMostOptions.bTopmost;
        }
        protected override string GetValueName()
        {
            return "Options_Topmost";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Topmost" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bAlwaysToShowTime; saving returns plain Changed.
    /// </summary>
    internal class AlwaysToShowTime : BaseModel
    {
		public AlwaysToShowTime( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bAlwaysToShowTime == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bAlwaysToShowTime = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bAlwaysToShowTime;
        }
        protected override string GetValueName()
        {
            return "Options_AlwaysToShowTime";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "Always to show time" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bMoreFormatInformation; saving returns plain Changed.
    /// </summary>
    internal class ChannelFormatInChannelInfo : BaseModel
    {
		public ChannelFormatInChannelInfo( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bMoreFormatInformation == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bMoreFormatInformation = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bMoreFormatInformation;
        }
        protected override string GetValueName()
        {
            return "Options_MoreFormat";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "More format information" );
        }
    }

    /// <summary>
    /// Checkbox for Options.bShowChannelParameters; saving returns plain Changed.
    /// </summary>
    internal class ShowChannelParamsOptions : BaseModel
    {
		public ShowChannelParamsOptions( BaseDlgPanel context ) : base( context, (Action)null )
		{
		}
        public override EApplyDialogResult OnOK()
        {
            if ( Options.bShowChannelParameters == GetValueFromUI() ) return EApplyDialogResult.NoChanged;
            else
            {
                Options.bShowChannelParameters = GetValueFromUI();
                return EApplyDialogResult.Changed;
            }
        }
        protected override bool GetValue()
        {
            return Options.bShowChannelParameters;
        }
        protected override string GetValueName()
        {
            return "Options_ShowChannelParams";
        }
        protected override string GetCaption()
        {
            return Loc.g.GetString( "ShowChannelParamsLabel" );
        }
    }
}

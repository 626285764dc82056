/*
 * Holds the combo-box option models for a settings page, each tying one global setting to a list
 * of caption strings. The abstract base creates the combo-box view through the context's creator,
 * sets its first text from the saved state bundle or from the live setting, and turns the list a
 * subclass builds into a popup dialog. Each subclass supplies its options, their captions and the
 * key it saves under. When the user picks an entry, only the view text changes; OnOK later reads
 * that text back through GetValueFromUI and matches it against the captions to find the value to
 * write. The caption string is the only link between the view and the setting, and every
 * constructor must call CreateView before any member that uses _View.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Loc;
using UIC.LeftMenuPages;

namespace UIC.UIElemetModels.ComboBox
{
	#region BaseModel
	/// <summary>
	/// Most members below use _View without a null check; only SetValue and GetValueFromUI check
	/// it, so subclasses call CreateView in their constructor.
	/// </summary>
	public abstract class BaseModel : TextBoxBaseModel
	{
		#region Members
		/// <summary>
		/// Null until CreateView runs. After that it is where OnOK, the popup and save-state read
		/// the user's current choice.
		/// </summary>
		protected ITextBoxBaseView _View = null;

		/// <summary>
		/// Raised by OnChanged with the position of the chosen text in the items list and the text
		/// itself.
		/// </summary>
		public delegate void OnChangeEventHandler(int index, string value);
		public OnChangeEventHandler OnChangeEvent = null;
		#endregion

		#region Public interface
		public BaseModel(LeftMenuPageModelContext context)
			: base(context)
		{
		}


		#region abstracts
		abstract protected string GetValue();
		abstract protected string GetCaption();
		#endregion

		#region virtuals
		/// <summary>
		/// The null default is passed straight to the view's SetTooltip by CreateView,
		/// UpdateTooltip and OnChangeLocalization.
		/// </summary>
		virtual protected string GetToolTip()
		{
			return null;
		}

		/// <summary>
		/// Return unique value name for save session
		/// </summary>
		virtual protected string GetValueName()
		{
			return "";
		}

		/// <summary>
		/// The items list is rebuilt through GetItemsList, which is built around the applied
		/// setting and not the view text, just to find the index of v. All of that work is skipped
		/// when no handler is attached.
		/// </summary>
		virtual public void OnChanged(string v)
		{
			if (OnChangeEvent != null)
			{
				int selected;
				List<string> ar = GetItemsList(out selected);

				// IndexOf gives -1 when v is not among the items, and the handler receives that -1
				// as it is.
				int index = ar.IndexOf(v);

				OnChangeEvent(index, v);
			}
		}

		/// <summary>
		/// Lets a subclass keep a picked entry out of the view. OnShowPopupDialog still calls
		/// OnChanged for a refused entry.
		/// </summary>
		virtual protected bool IsPossibleForSelection(string v)
		{
			return true;
		}

		/// <summary>
		/// Overrides append the captions to offer and set current to the position of currentValue.
		/// This base adds nothing, so the list stays empty and current keeps whatever the caller
		/// passed in, which is -1 in both callers here.
		/// </summary>
		public virtual void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
		}
		#endregion
		#endregion

		#region Helpers
		/// <summary>
		/// With no group given, the view goes under the creator's root group. The first text comes
		/// from GetValue() when there is no saved state. Otherwise the state is asked for the
		/// string under GetValueName(), with GetValue() passed along. This lets a restored page
		/// show the choice that was saved, not only the applied setting.
		/// </summary>
		protected void CreateView(LeftMenuPageModelContext context, IGroup group = null)
		{
			if (group == null)
				group = context.Creator.RootGroup;

			_View = context.Creator.CreateComboBoxView(group, this);

			_View.SetValue(context.State == null ? GetValue() : context.State.GetString(GetValueName(), GetValue()));
			_View.SetCaption(GetCaption());

			_View.SetTooltip(GetToolTip());
		}

		/// <summary>
		/// Needs CreateView to have run. It is for subclasses whose tooltip can change after
		/// construction.
		/// </summary>
		protected void UpdateTooltip()
		{
			_View.SetTooltip(GetToolTip());
		}

		/// <summary>
		/// Unlike the other view helpers, this one ignores the call before CreateView instead of
		/// dereferencing a null view.
		/// </summary>
		protected void SetValue(string s)
		{
			if(_View!=null)
				_View.SetValue(s);
		}
		#endregion

		#region Common view logic
		/// <summary>
		/// Starts true and mirrors the last SetVisible call, so IsVisible answers without asking
		/// the view.
		/// </summary>
		private bool _bVisible = true;
		public bool IsVisible()
		{
			return _bVisible;
		}

		public override void SetVisible(bool v)
		{
			_bVisible = v;

			_View.SetVisible(v);
		}

		public void SetMinWidthID(ESetMinWidthIDParam param)
		{
			_View.SetMinWidthID(param);
		}
		#endregion

		public void UpdateCaption()
		{
			_View.SetCaption(GetCaption());
		}

		/// <summary>
		/// Replaces the view text with the caption of the applied setting, so any choice not yet
		/// passed through OnOK is lost.
		/// </summary>
		public virtual void UpdateValue()
		{
			_View.SetValue(GetValue());
		}

		#region Common MenuPageModelElement interface implementation

		public override void OnSkinChanged()
		{
			_View.OnSkinChanged();
		}

		/// <summary>
		/// Only the caption and tooltip are read again here. The view's value text is left as it
		/// is.
		/// </summary>
		public override void OnChangeLocalization()
		{
			_View.SetCaption(GetCaption());
			_View.SetTooltip(GetToolTip());
		}

		public override void SetEnabled(bool en)
		{
			_View.SetEnabled(en);
		}

		public virtual bool IsNeedPropertiesButton()
		{
			return false;
		}

		public virtual void OnOptionsButtonClick()
		{
		}

		/// <summary>
		/// The list is built around the text now in the view, so the highlighted entry is the
		/// pending choice. For example, with "16:9" shown in PixelRatio the list is 1:1, 16:10,
		/// 16:9, 4:3 and current is 2. A pick updates the view if IsPossibleForSelection allows it
		/// and then calls OnChanged. No setting is written until OnOK.
		/// </summary>
		public override void OnShowPopupDialog()
		{
			List<string> list = new List<string>();
			int current = -1;

			OpenPopupMenuHelper(_View.GetValue(), list, ref current);

			PlatformDepended.PlatformDialogs.ShowCustomListDlg(list, current, GetCaption(),
				new PlatformDepended.IPlatformDialogs.SelectItemEventHandler(delegate(int index)
				{
					if (IsPossibleForSelection(list[index]))
						_View.SetValue(list[index]);

					OnChanged(list[index]);
				}), false);
		}

		/// <summary>
		/// Built around GetValue(), the applied setting, so selected points at the applied entry
		/// even when the view shows another. It is -1 when no item matches.
		/// </summary>
		public override List<string> GetItemsList(out int selected)
		{
			List<string> list = new List<string>();
			selected = -1;

			OpenPopupMenuHelper(GetValue(), list, ref selected);

			return list;
		}

		#endregion

		#region Save/Restore
		/// <summary>
		/// Saves the view text and not the applied setting, under the same key CreateView reads. A
		/// pending choice therefore survives a save and restore.
		/// </summary>
		public override void OnSaveInstanceState(MyBundle state)
		{ 
 			state.PutString(GetValueName(), _View.GetValue());
		}
		#endregion

		/// <summary>
		/// Every OnOK below reads the user's choice through this method. Before CreateView, it
		/// returns the applied setting's own caption.
		/// </summary>
		protected string GetValueFromUI()
		{
			if (_View != null)
				return _View.GetValue();
			else
				return GetValue();
		}
	}
	#endregion

	#region Dictionary models
	/// <summary>
	/// Offers the modes from LetterBoxFunctions.GetList, captioned by ToLocString. A changed mode
	/// makes OnOK return ChangedNeedRefreshChannel.
	/// </summary>
	internal class LetterBox : BaseModel
	{
		/// <summary>
		/// Read once per instance. Both the popup order and the OnOK search follow this array.
		/// </summary>
		private BaseTypes.ELetterBox[] modes = Tools.LetterBoxFunctions.GetList();

		public LetterBox(LeftMenuPageModelContext context)
			: base(context)
		{
			CreateView(context);
		}

		protected override string GetValue()
		{
			return Tools.LetterBoxFunctions.ToLocString(CPC.Engines.Settings.EnginesSettings.AV.m_LetterBoxMode);
		}

		protected override string GetValueName()
		{
			return "Video_LetterBox";
		}

		protected override string GetCaption()
		{
			return g.GetString("LetterBox");
		}

		/// <summary>
		/// The mode whose caption equals the view text is written only if it differs from the
		/// current mode. If no caption matches, or the match is already the current mode, the loop
		/// ends and NoChanged is returned.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			var s = GetValueFromUI();

			foreach (BaseTypes.ELetterBox r in modes)
			{
				if (s == Tools.LetterBoxFunctions.ToLocString(r))
				{
					if (CPC.Engines.Settings.EnginesSettings.AV.m_LetterBoxMode != r)
					{
						CPC.Engines.Settings.EnginesSettings.AV.m_LetterBoxMode = r;

						return EApplyDialogResult.ChangedNeedRefreshChannel;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        /// <summary>
        /// current is set to list.Count just before the add, which is the index the matching
        /// caption is about to get. If cur equals the third caption, current becomes 2. With no
        /// match, current keeps the caller's value.
        /// </summary>
        public override void OpenPopupMenuHelper(string cur, List<string> list, ref int current)
		{
			foreach (BaseTypes.ELetterBox m in modes)
			{
				string name = Tools.LetterBoxFunctions.ToLocString(m);

				if (name == cur)
					current = list.Count;

				list.Add(name);
			}
		}
	}


	class PixelRatio : BaseModel
	{
		/// <summary>
		/// In popup order: the unknown ratio, which GetPixelRatioCaption shows as 1:1, then 16:10,
		/// 16:9 and 4:3.
		/// </summary>
		private BaseTypes.Ratio[] modes = new BaseTypes.Ratio[]
            {
				BaseTypes.Ratio.Unknow(),
                new BaseTypes.Ratio(16,10),
                new BaseTypes.Ratio(16,9), 
                new BaseTypes.Ratio(4,3)
            };

		public PixelRatio(LeftMenuPageModelContext context)
			: base(context)
		{
			CreateView(context);
		}

		protected override string GetValue()
		{
			return GetPixelRatioCaption(CPC.Engines.Settings.EnginesSettings.AV.m_DisplayRatio);
		}

		protected override string GetValueName()
		{
			return "Video_PR";
		}

		protected override string GetCaption()
		{
			return g.GetString("PixelRatio");
		}

		public override EApplyDialogResult OnOK()
		{
			var s = GetValueFromUI();

			foreach (BaseTypes.Ratio r in modes)
			{
				if (s == GetPixelRatioCaption(r))
				{
					// Compares the Value of the two ratios, not the ratios themselves, so the
					// change decision rests on Value alone.
					if (CPC.Engines.Settings.EnginesSettings.AV.m_DisplayRatio.Value != r.Value)
					{
						CPC.Engines.Settings.EnginesSettings.AV.m_DisplayRatio = r;

						return EApplyDialogResult.ChangedNeedRefreshChannel;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        public override void OpenPopupMenuHelper(string cur, List<string> list, ref int current)
        {
            foreach (BaseTypes.Ratio r in modes)
            {
                string name = GetPixelRatioCaption(r);

                if (name == cur)
                    current = list.Count;

                list.Add(name);
            }
        }

		/// <summary>
		/// Any ratio flagged auto-or-unknown becomes "1:1"; any other becomes X:Y, so Ratio(16,9)
		/// gives "16:9". A stored ratio outside modes still gets a caption for the view, but OnOK
		/// finds no mode with that caption and writes nothing.
		/// </summary>
		public static string GetPixelRatioCaption(BaseTypes.Ratio r)
		{
			if (r.IsAutoOrUnknow)
				return "1:1";
			else
				return string.Format("{0}:{1}", r.X, r.Y);
		}
	}


	internal class Overscan : BaseModel
	{
		/// <summary>
		/// The three overscan modes in popup order. GetCaption gives each one its text.
		/// </summary>
		UIC.OptionsElements.VideoOptionsManager.EOverscanMode[] modes = 
			new UIC.OptionsElements.VideoOptionsManager.EOverscanMode[]{UIC.OptionsElements.VideoOptionsManager.EOverscanMode.None,
                                                                        UIC.OptionsElements.VideoOptionsManager.EOverscanMode.SD,
                                                                        UIC.OptionsElements.VideoOptionsManager.EOverscanMode.All};


		public Overscan(LeftMenuPageModelContext context)
			: base(context)
		{
            CreateView(context);
		}

		protected override string GetValue()
		{
			return GetCaption(UIC.OptionsElements.VideoOptionsManager.OverscanMode);
		}

		protected override string GetValueName()
		{
			return "Video_Overscan";
		}

		protected override string GetCaption()
		{
			return g.GetString("Overscan");
		}

		/// <summary>
		/// Writes VideoOptionsManager.OverscanMode when the chosen caption maps to a different
		/// mode. Both return statements give NoChanged.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			var s = GetValueFromUI();

			foreach (UIC.OptionsElements.VideoOptionsManager.EOverscanMode r in modes)
			{
				if (s == GetCaption(r))
				{
					if (UIC.OptionsElements.VideoOptionsManager.OverscanMode != r)
					{
						UIC.OptionsElements.VideoOptionsManager.OverscanMode = r;

						return EApplyDialogResult.NoChanged;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        public override void OpenPopupMenuHelper(string cur, List<string> list, ref int current)
        {
            foreach (UIC.OptionsElements.VideoOptionsManager.EOverscanMode m in modes)
            {
                string name = GetCaption(m);

                if (name == cur)
                    current = list.Count;

                list.Add(name);
            }
        }

		/// <summary>
		/// None and All are fetched through g.GetString with the keys shown, and SD uses the fixed
		/// text "&lt;=720". Any other value falls through to an empty string.
		/// </summary>
		public static string GetCaption(UIC.OptionsElements.VideoOptionsManager.EOverscanMode l)
		{
			switch (l)
			{
				case UIC.OptionsElements.VideoOptionsManager.EOverscanMode.None:
					return g.GetString("None");
                case UIC.OptionsElements.VideoOptionsManager.EOverscanMode.SD:
                    return "<=720";
                case UIC.OptionsElements.VideoOptionsManager.EOverscanMode.All:
                    return g.GetString("Logging_Enabled");
			}
			return "";
		}
	}


    /// <summary>
    /// Each instance serves one preference slot. _Index 0, 1 or 2 selects which of the three
    /// default audio languages it reads and writes.
    /// </summary>
    internal class PreferredAudioLng : BaseModel
    {
        /// <summary>
        /// Set in the constructor before CreateView, because GetValue, GetValueName and GetCaption
        /// all depend on it during view creation.
        /// </summary>
        protected int _Index;

        public PreferredAudioLng(LeftMenuPageModelContext context, int index)
            : base(context)
        {
            _Index = index;
            CreateView(context);
        }

        /// <summary>
        /// Virtual so that PreferredSubtitlesLng can point the same slot logic at the subtitle
        /// languages. An index outside 0 to 2 reads as LanguageID.Default().
        /// </summary>
        virtual protected BaseTypes.LanguageID GetByIndex()
        {
            switch (_Index)
            {
                case 0:
                    return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng1;
                case 1:
                    return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng2;
                case 2:
                    return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng3;
            }
            return BaseTypes.LanguageID.Default();
        }

        protected override string GetValue()
        {
            return GetByIndex().GetName();
        }

        protected override string GetValueName()
        {
            // Appends the slot number, giving Audio_PA0, Audio_PA1 and Audio_PA2.
            // PreferredSubtitlesLng does not override this key.
            return "Audio_PA" + _Index;
        }

        /// <summary>
        /// Only slot 0 gets the caption; slots 1 and 2 get an empty one.
        /// </summary>
        protected override string GetCaption()
        {
            if (_Index == 0)
                return g.GetString("Preferred languages");

            return "";
        }

        /// <summary>
        /// Builds a LanguageID from the displayed name and compares it with IsSame, so the
        /// comparison is on languages rather than on caption text. A difference is stored in the
        /// slot and saved at once through SaveAudio. The switch has no default, so for an index
        /// outside 0 to 2 nothing is stored, yet SaveAudio still runs and Changed is returned.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            BaseTypes.LanguageID lng = new BaseTypes.LanguageID();
            lng.SetFromLanguageName(GetValueFromUI());

            if (!GetByIndex().IsSame(lng))
            {
                switch (_Index)
                {
                    case 0:
                        CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng1 = lng;
                        break;
                    case 1:
                        CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng2 = lng;
                        break;
                    case 2:
                        CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultAudioLng3 = lng;
                        break;
                }

                CPC.Engines.Settings.EnginesSettings.Languages.SaveAudio();

                return EApplyDialogResult.Changed;
            }

            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// Offers the sorted language list. current is the position of the view text in it, or -1
        /// if it is absent.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            list.AddRange(BaseTypes.LanguageID.GetSortedLanguagesList());
            current = list.IndexOf(currentValue);
        }
    }


    /// <summary>
    /// Reuses the slot logic of PreferredAudioLng for the three default subtitle languages. The
    /// base constructor sets _Index before CreateView and GetByIndex is virtual, so the first view
    /// text already comes from the subtitle slot.
    /// </summary>
    class PreferredSubtitlesLng : PreferredAudioLng
    {
        public PreferredSubtitlesLng(LeftMenuPageModelContext context, int index)
            : base(context, index)
        {
        }

        override protected BaseTypes.LanguageID GetByIndex()
        {
            switch (_Index)
            {
                case 0:
                    return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng1;
                case 1:
                    return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng2;
                case 2:
                    return CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng3;
            }
            return BaseTypes.LanguageID.Default();
        }
        
        /// <summary>
        /// Same flow as the audio version, but it writes the subtitle slots and saves with
        /// SaveSubtitles.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            BaseTypes.LanguageID lng = new BaseTypes.LanguageID();
            lng.SetFromLanguageName(GetValueFromUI());

            if (!GetByIndex().IsSame(lng))
            {
                switch (_Index)
                {
                    case 0:
                        CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng1 = lng;
                        break;
                    case 1:
                        CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng2 = lng;
                        break;
                    case 2:
                        CPC.Engines.Settings.EnginesSettings.Languages.m_DefaultSubtitleLng3 = lng;
                        break;
                }

                CPC.Engines.Settings.EnginesSettings.Languages.SaveSubtitles();

                return EApplyDialogResult.Changed;
            }

            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            list.AddRange(BaseTypes.LanguageID.GetSortedLanguagesList());
            current = list.IndexOf(currentValue);
        }
    }

	class SubtitlesFont : BaseModel
	{
		/// <summary>
		/// The caller's list, kept by reference. The popup offers it in its given order.
		/// </summary>
		List<string> _Fonts;

		public SubtitlesFont(LeftMenuPageModelContext context, List<string> fonts)	:base(context)
		{
			_Fonts = fonts;
			CreateView(context);
		}

		protected override string GetValue()
		{
			return CPC.Engines.Settings.AVSettings.SubtitlesFont;
		}

		protected override string GetValueName()
		{
			return "SubsFont";
		}

		protected override string GetCaption()
		{
			return g.GetString("Font");
		}

		/// <summary>
		/// Font names are compared as plain strings. A change sets
		/// AVSettings.g_OptionsHelperChanged before storing the new name.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			string f = GetValueFromUI();

			if (f != CPC.Engines.Settings.AVSettings.SubtitlesFont)
			{
				CPC.Engines.Settings.AVSettings.g_OptionsHelperChanged = true;
				CPC.Engines.Settings.AVSettings.SubtitlesFont = f;
				return EApplyDialogResult.Changed;
			}

			return EApplyDialogResult.NoChanged;
		}

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_Fonts);
			current = list.IndexOf(currentValue);
		}
	}


	class InputTextType : BaseModel
	{
		/// <summary>
		/// Filled after CreateView. That order works because GetValue reads only RcKeyboardMode,
		/// and _Modes is first used when the popup opens or OnOK runs.
		/// </summary>
		UIC.Managers.InputTypeManager.ETextInputType[] _Modes;

		public InputTextType(LeftMenuPageModelContext context)
			: base(context)
		{
			CreateView(context);
			_Modes = UIC.Managers.InputTypeManager.GetInputTypesList();
		}

		protected override string GetValue()
		{
			return UIC.Managers.InputTypeManager.GetWayCaption(UIC.Managers.InputTypeManager.RcKeyboardMode);
		}

		protected override string GetValueName()
		{
			return "Controls_InputType";
		}

		protected override string GetCaption()
		{
			return g.GetString("Way of input text");
		}

		public override EApplyDialogResult OnOK()
		{
			var s = GetValueFromUI();

            foreach (UIC.Managers.InputTypeManager.ETextInputType r in _Modes)
			{
				if (s == UIC.Managers.InputTypeManager.GetWayCaption(r))
				{
					if (UIC.Managers.InputTypeManager.RcKeyboardMode != r)
					{
						UIC.Managers.InputTypeManager.RcKeyboardMode = r;

						return EApplyDialogResult.Changed;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
            foreach (UIC.Managers.InputTypeManager.ETextInputType m in _Modes)
			{
				string name = UIC.Managers.InputTypeManager.GetWayCaption(m);

				if (name == currentValue)
					current = list.Count;

				list.Add(name);
			}
		}
	}


	class SetLastChannelMode : BaseModel
	{
		/// <summary>
		/// The full set of four modes, replaced in the constructor on one platform.
		/// </summary>
		Options.ESetLastChannelMode[] _Modes = new Options.ESetLastChannelMode[]
			{Options.ESetLastChannelMode.None, Options.ESetLastChannelMode.SetLastChannel,
				Options.ESetLastChannelMode.SetFirstChannelInList, Options.ESetLastChannelMode.ChannelList};

		public SetLastChannelMode(LeftMenuPageModelContext context)
			: base(context)
		{
			// On Android_KitKat only None and SetLastChannel are offered. If the stored mode is
			// one of the other two, its caption still shows, but it matches no offered entry, so
			// the popup marks no current item and OnOK writes nothing.
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Helpers.EPlatform.Android_KitKat)
				_Modes = new Options.ESetLastChannelMode[] { Options.ESetLastChannelMode.None, Options.ESetLastChannelMode.SetLastChannel, };
			CreateView(context);
		}

		public override EApplyDialogResult OnOK()
		{
			var s = GetValueFromUI();

			foreach (Options.ESetLastChannelMode r in _Modes)
			{
				if (s == GetModeCaption(r))
				{
					if (Options.SetLastChannelOnStartMode != r)
					{
						Options.SetLastChannelOnStartMode = r;

						return EApplyDialogResult.Changed;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (Options.ESetLastChannelMode m in _Modes)
            {
                string name = GetModeCaption(m);

                if (name == currentValue)
                    current = list.Count;

                list.Add(name);
            }
        }

		protected override string GetValue()
		{
			return GetModeCaption(Options.SetLastChannelOnStartMode);
		}

		protected override string GetValueName()
		{
			return "Options_SetLastChannel";
		}

		protected override string GetCaption()
		{
			return g.GetString("SetLastChannelMode");
		}

		/// <summary>
		/// Shared by the popup, GetValue and OnOK, so all three agree on the text for each mode.
		/// </summary>
		public static string GetModeCaption(Options.ESetLastChannelMode mode)
		{
			switch (mode)
			{
				case Options.ESetLastChannelMode.None:
					return g.GetString("None");
				case Options.ESetLastChannelMode.SetLastChannel:
					return g.GetString("SetLastChannelLabel");
				case Options.ESetLastChannelMode.SetFirstChannelInList:
                    return g.GetString("SetFirstChannelInList");
                case Options.ESetLastChannelMode.ChannelList:
                    return g.GetString("Channel list");
			}
			return "";
		}
	}


	class StartupWindowPosition : BaseModel
	{
		/// <summary>
		/// Default, Stored and Fullscreen in popup order. The captions come from GetModeCaption.
		/// </summary>
		Options.EStartupWindowPosition[] _Modes = new Options.EStartupWindowPosition[]{Options.EStartupWindowPosition.Default, Options.EStartupWindowPosition.Stored,
                                                                                        Options.EStartupWindowPosition.Fullscreen};

		public StartupWindowPosition(LeftMenuPageModelContext context)
			: base(context)
		{
			CreateView(context);
		}

		/// <summary>
		/// Writes Options.StartupWindowPosition only when the caption maps to a different mode.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			var s = GetValueFromUI();

			foreach (Options.EStartupWindowPosition r in _Modes)
			{
				if (s == GetModeCaption(r))
				{
					if (Options.StartupWindowPosition != r)
					{
						Options.StartupWindowPosition = r;

						return EApplyDialogResult.Changed;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (Options.EStartupWindowPosition m in _Modes)
            {
                string name = GetModeCaption(m);

                if (name == currentValue)
                    current = list.Count;

                list.Add(name);
            }
        }

		protected override string GetValue()
		{
			return GetModeCaption(Options.StartupWindowPosition);
		}

		protected override string GetValueName()
		{
			return "Options_SWP";
		}

		protected override string GetCaption()
		{
			return g.GetString("Startup window position");
		}

		public static string GetModeCaption(Options.EStartupWindowPosition mode)
		{
			switch (mode)
			{
				case Options.EStartupWindowPosition.Default:
					return g.GetString("Default");
				case Options.EStartupWindowPosition.Stored:
					return g.GetString("Saved");
				case Options.EStartupWindowPosition.Fullscreen:
					return g.GetString("Action_Fullscreen");
			}
			return "";
		}
	}


	class LeftRightControl : BaseModel
	{
        /// <summary>
        /// Zoom, Volume, List_Properties and Timeshift in popup order. The captions come from
        /// GetLeftRightModeCaption.
        /// </summary>
        Options.ELeftRightActions[] _Modes = new Options.ELeftRightActions[]{Options.ELeftRightActions.Zoom, Options.ELeftRightActions.Volume, 
                                                                                Options.ELeftRightActions.List_Properties, Options.ELeftRightActions.Timeshift};

		public LeftRightControl(LeftMenuPageModelContext context)
			: base(context)
		{
			CreateView(context);
		}

        protected override string GetValue()
        {
            return GetLeftRightModeCaption(Options.LeftRightActions);
        }

        protected override string GetValueName()
        {
            return "Controls_leftRight";
        }

        protected override string GetCaption()
        {
            return g.GetString("LeftRightModeLabel");
        }

        public override EApplyDialogResult OnOK()
        {
            var s = GetValueFromUI();

            foreach (Options.ELeftRightActions r in _Modes)
            {
                if (s == GetLeftRightModeCaption(r))
                {
                    if (Options.LeftRightActions != r)
                    {
                        Options.LeftRightActions = r;

                        return EApplyDialogResult.Changed;
                    }
                }
            }

            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// Calls the caption function twice per mode, once to match currentValue and once to add
        /// it. Both calls must return the same text for current to point at the right entry.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (Options.ELeftRightActions m in _Modes)
            {
                if (GetLeftRightModeCaption(m) == currentValue)
                    current = list.Count;

                list.Add(GetLeftRightModeCaption(m));
            }
        }

        public static string GetLeftRightModeCaption(Options.ELeftRightActions mode)
        {
			switch (mode)
			{
				case Options.ELeftRightActions.Zoom:
					return g.GetString("Zoom");
				case Options.ELeftRightActions.Volume:
					return g.GetString("Volume");
				case Options.ELeftRightActions.List_Properties:
					return g.GetString("List_Properties");
				case Options.ELeftRightActions.Timeshift:
					return g.GetString("Timeshift");
			}
			return "";
        }
    }

    class LongPressInTvModeControl : BaseModel
    {
        /// <summary>
        /// The three actions offered for a long press in TV mode. Their captions come from
        /// ActionsManager._m.GetActionCaption, both for display and for matching in OnOK.
        /// </summary>
        UIC.Actions.EAction[] _Actions = new UIC.Actions.EAction[]{UIC.Actions.EAction.ContextMenu, UIC.Actions.EAction.ChannelList, 
                                                                                UIC.Actions.EAction.Guide};

        public LongPressInTvModeControl(LeftMenuPageModelContext context)
            : base(context)
        {
            CreateView(context);
        }

        protected override string GetValue()
        {
            return UIC.Actions.ActionsManager._m.GetActionCaption(UIC.Managers.VideoTapMode.LongPressAction);
        }

        protected override string GetValueName()
        {
            return "Controls_LongPress";
        }

        protected override string GetCaption()
        {
            return g.GetString("LongPressAction");
        }

        /// <summary>
        /// The chosen caption is mapped back to an action the same way it was produced, and written
        /// to VideoTapMode.LongPressAction if it differs.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            var s = GetValueFromUI();

            foreach (UIC.Actions.EAction r in _Actions)
            {
                if (s == UIC.Actions.ActionsManager._m.GetActionCaption(r))
                {
                    if (UIC.Managers.VideoTapMode.LongPressAction != r)
                    {
                        UIC.Managers.VideoTapMode.LongPressAction = r;

                        return EApplyDialogResult.Changed;
                    }
                }
            }

            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (UIC.Actions.EAction m in _Actions)
            {
                if (UIC.Actions.ActionsManager._m.GetActionCaption(m) == currentValue)
                    current = list.Count;

                list.Add(UIC.Actions.ActionsManager._m.GetActionCaption(m));
            }
        }
    }

	class LockOrientation : BaseModel
	{
		CPC.Helpers.ELockOrientation[] _Modes = new CPC.Helpers.ELockOrientation[]{CPC.Helpers.ELockOrientation.None, CPC.Helpers.ELockOrientation.Portrait, 
                                                                                    CPC.Helpers.ELockOrientation.Landscape};

		public LockOrientation(LeftMenuPageModelContext context)
			: base(context)
		{
			CreateView(context);
		}

		protected override string GetValue()
		{
			return CPC.Helpers.Enum2Caption.LockOrientation(UIC.Managers.LockOrientation.SettingsMode);
		}

		protected override string GetValueName()
		{
			return "Controls_LockOrientation";
		}

		protected override string GetCaption()
		{
			return g.GetString("LockOrientation");
		}

		/// <summary>
		/// Returns NoChanged early when the view text equals the applied caption. Otherwise it
		/// applies the first matching mode through LockOrientation.SetMode rather than assigning
		/// SettingsMode. Changed is returned after the loop whether or not a caption matched.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			string m = GetValueFromUI();

			if (m == GetValue())
				return EApplyDialogResult.NoChanged;

			foreach (CPC.Helpers.ELockOrientation o in _Modes)
			{
				if (m == CPC.Helpers.Enum2Caption.LockOrientation(o))
				{
					UIC.Managers.LockOrientation.SetMode(o);
					break;
				}
			}

			return EApplyDialogResult.Changed;
		}

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (CPC.Helpers.ELockOrientation m in _Modes)
			{
				string name = CPC.Helpers.Enum2Caption.LockOrientation(m);

				if (name == currentValue)
					current = list.Count;

				list.Add(name);
			}
		}
	}


	class SleepTimerDelay : BaseModel
	{
		/// <summary>
		/// Snapshot of Options.SleepTimerDelay taken in the constructor. GetValue and the popup's
		/// current item use this snapshot, while OnOK compares against the live option.
		/// </summary>
		int _CurrentV;
		/// <summary>
		/// Delays in minutes in popup order. 0 is shown with the "None" string.
		/// </summary>
		int [] _Values = new int[]{0, 15, 30, 60, 90, 120};

		public SleepTimerDelay(LeftMenuPageModelContext context)
			: base(context)
		{
			_CurrentV = Options.SleepTimerDelay;
			CreateView(context);
		}

		protected override string GetValue()
		{
			return GetCaption(_CurrentV);
		}

		protected override string GetValueName()
		{
			return "Controls_SPD";
		}

		protected override string GetCaption()
		{
			return g.GetString("Sleeptimer");
		}

		protected override string GetToolTip()
		{
			return g.GetString("Sleeptimer_Tooltip");
		}

		/// <summary>
		/// Every value's caption is checked against the view text. A match is written to
		/// Options.SleepTimerDelay only when it differs from the live option.
		/// </summary>
		public override EApplyDialogResult OnOK()
		{
			string m = GetValueFromUI();

			foreach (int v in _Values)
			{
				if (m == GetCaption(v))
				{
					if (Options.SleepTimerDelay != v)
					{
						Options.SleepTimerDelay = v;

						return EApplyDialogResult.Changed;
					}
				}
			}

			return EApplyDialogResult.NoChanged;
		}

        /// <summary>
        /// current marks the entry for _CurrentV and ignores currentValue, so after the user picks
        /// another entry the highlight still follows the constructor's snapshot.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (int v in _Values)
            {
                string name = GetCaption(v);

                if (v == _CurrentV)
                    current = list.Count;

                list.Add(name);
            }
        }

		/// <summary>
		/// 0 gives the "None" string. Any other value becomes TimeSpan.FromMinutes(v) before
		/// formatting, so 90 is passed to Duration2String as one hour thirty minutes.
		/// </summary>
		private string GetCaption(int v)
		{
			if (v == 0)
				return g.GetString("None");
			return Tools.TimeFormat.Duration2String(TimeSpan.FromMinutes(v));
		}
	}
    #endregion
}

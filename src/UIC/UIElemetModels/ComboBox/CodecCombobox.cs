/*
 * Lets the user pick a codec of one type from ID-to-caption pairs supplied by the engine platform
 * API, and writes the chosen ID into the shared WinCodec on OK. The constructor fills _CodecsList
 * and _CurrentID, and sets codec.ID as a side effect. The UI holds only captions, so FindCurrentID
 * maps the shown caption back to its ID by searching the values. If two codecs share a caption,
 * the first match in dictionary order wins. Exceptions in the constructor are swallowed so the
 * view is still created.
 */
using System;
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Engines.ProgEngine;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// ComboBox for selecting codec (referenced codec dialog)
	///	
	internal class CodecCombobox : BaseModel
	{
		string _Caption;
		string _ToolTip;
		/// <summary>
		/// When true, OnOK reports NoChanged and leaves the codec ID alone.
		/// </summary>
		public bool bNotSetValueInOK = false;

		public Dictionary<string, string> _CodecsList = new Dictionary<string, string>();
		string _CurrentID;
		string _CurrentCodecCaption;
		WinCodec _Codec;

		public CodecCombobox(LeftMenuPageModelContext context, WinCodec codec, string caption, string tooltip = "")
						: base(context)
		{
			_Caption = caption;
			_ToolTip = tooltip;
			_Codec = codec;

			try
			{
				if (CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.GetEnginePlatformApi() != null)
				{
					// EnAPI_EnumCodecs fills _CodecsList and returns the current ID, which is
					// stored both here and in the shared codec object.
					codec.ID = _CurrentID = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.EnAPI_EnumCodecs(_Codec.Type, _CodecsList);
					// For the video renderer, the first entry whose caption contains "mad" in any
					// letter case is checked for window support caps. Without that flag its
					// caption gets a "Not installed" suffix, but the entry stays in the list.
					if (codec == WinCodec.VideoRenderer)
					{
						string sMadId = null;
						string sMadCaption = null;
						foreach (string sCodecId in _CodecsList.Keys)
						{
							string sCodecCaption = _CodecsList[sCodecId];
							if (sCodecCaption.ToLower().IndexOf("mad") >= 0)
							{
								sMadCaption = sCodecCaption;
								sMadId = sCodecId;
								break;
							}
						}

						if (sMadId != null)
						{ 
							if ((CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_GetRenderSupportedCaps(sMadId) & EnAdditionalCareCallParams.EN_SUPPORTED_CAPS_ON_VALID_WINDOW) != EnAdditionalCareCallParams.EN_SUPPORTED_CAPS_ON_VALID_WINDOW)
							{
								_CodecsList[sMadId] = sMadCaption + " (" + CPC.Loc.g.GetString("Not installed") + ")";
							}
						}
					}
					else
					{
						// For other codec types, an all-zero GUID ID and any caption equal to that
						// text are shown as the localized "None". Keys and values are copied first
						// because the dictionary cannot be changed while it is being enumerated.
						if (codec.ID == "00000000-0000-0000-0000-000000000000")
							codec.ID = CPC.Loc.g.GetString("None");

						List<string> keys = new List<string>();
						List<string> values = new List<string>();
						keys.AddRange(_CodecsList.Keys);
						values.AddRange(_CodecsList.Values);
						_CodecsList.Clear();
						for (int i = 0; i < keys.Count; i++)
						{
							string val = values[i];
							if (val == "00000000-0000-0000-0000-000000000000")
								val = CPC.Loc.g.GetString("None");
							_CodecsList[keys[i]] = val;
						}
					}

					// An empty list gets a single "None" entry so the box always has an item.
					// Otherwise the caption for _CurrentID is looked up, and it stays null when
					// that ID is not listed.
					if (_CodecsList.Count == 0)
						_CodecsList.Add("", CPC.Loc.g.GetString("None"));
					else if (_CurrentID != null)
						_CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
				}
				else
					_CurrentID = "";
					// для тестирования без контнента возможны исключения. Просто не обращаем на них внимания
			}
			catch
			{ }
			
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
		}

		/// 
		///  для внутреннего использования - заполняет UI списком значений
		///	
		public override void UpdateValue()
		{
			// Writes to the view directly rather than going through SetValue.
			_CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
			_View.SetValue(GetValue());
		}

		/// 
		/// устанавлиает новое значение в UI компоненте выбранный для конкретного кодека для конкретного кодека
		///		
		public void SetValueByID(string id)
		{
			_CurrentID = id;
			_CodecsList.TryGetValue(_CurrentID, out _CurrentCodecCaption);
			SetValue(_CurrentCodecCaption);
		}

		/// <summary>
		/// The properties button is offered for every codec type except the demultiplexer, the two
		/// audio renderers and the video renderer.
		/// </summary>
		public override bool IsNeedPropertiesButton()
		{
			return _Codec.Type != WinCodec.Demultiplexor.Type && // Не вызываются свойства для CPC demultiplexer
					_Codec.Type != WinCodec.AudioRenderer.Type && // Не вызываются свойства для CPC audio render
					_Codec.Type != WinCodec.AudioAC3Renderer.Type &&
					_Codec.Type != WinCodec.VideoRenderer.Type;
		}

		/// 
		/// отображает диалог доп параметров кодека когда нажимается кнопка свойства
		///
		public override void OnOptionsButtonClick()
		{
			// Does nothing when no platform API is available; otherwise the properties dialog gets
			// both the shown caption and the ID found for it.
			IEnginePlatformApi api = EnginePlatformApiCPCImp.GetEnginePlatformApi();
			if (api != null)
			{
				string id = FindCurrentID();
				api.EnAPI_ShowCodecProperties(IntPtr.Zero, false, GetValueFromUI(), id);
			}
		}

		/// 
		/// возвращает строковое значение из UI без привязки к _WinCodec.ID
		///
		public string GetID()
		{
			return FindCurrentID();
		}

		public override EApplyDialogResult OnOK()
		{
			if (bNotSetValueInOK)
				return EApplyDialogResult.NoChanged;

			// The codec ID may hold the localized "None" set by the constructor. It is turned back
			// into the all-zero GUID form before being compared with the ID found from the UI
			// caption.
			string id = FindCurrentID();
			// берет значение из кодека (UI хранит последнее выбранное пользователем)
			if ((_Codec.ID == CPC.Loc.g.GetString("None") ? "00000000-0000-0000-0000-000000000000" : _Codec.ID) == id)
				return EApplyDialogResult.NoChanged;
			// новое значение в кодек
			_Codec.ID = id;
			// Stores the new ID and asks for a channel refresh; a caption that matches no entry
			// stores "".
			return EApplyDialogResult.ChangedNeedRefreshChannel;
		}

		/// 
		/// вспомогательная ф-ция для нахождения текущего (выбранного в UI) id
		///	
		private string FindCurrentID()
		{
			// Linear search over the values; returns "" when the UI text matches no caption.
			string val = GetValueFromUI();
			foreach (var i in _CodecsList)
				if (i.Value == val)
					return i.Key;
			return "";
		}

		protected override string GetValue()
		{
			return _CurrentCodecCaption;
		}
		/// <summary>
		/// The name includes the codec type so each codec box is keyed separately.
		/// </summary>
		protected override string GetValueName()
		{
			return "Options_" + _Codec.Type;
		}

		protected override string GetCaption()
		{
			return _Caption;
		}

		protected override string GetToolTip()
		{
			return _ToolTip;
		}

		public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			// Selection follows the UI value rather than currentValue; with duplicate captions,
			// current ends on the last match.
			string val = GetValueFromUI();

			foreach (var i in _CodecsList)
			{
				list.Add(i.Value);
				if (val == i.Value)
					current = list.Count - 1;
			}
		}
	}
}

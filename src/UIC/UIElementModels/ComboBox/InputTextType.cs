using static CPC.Loc;
using System;
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels;
using UIC.Managers;

namespace UIC.UIElementModels.ComboBox
{
	/// <summary>
	/// Drop-down for text input mode, matched by caption.
	/// </summary>
	class InputTextType : BaseModel
	{
		private InputTypeManager.ETextInputType[] _Modes;

		public InputTextType(BaseDlgPanel context)
			: base(context)
		{
			// The modes first: the view fills its list from them when it is made.
			_Modes = InputTypeManager.GetInputTypesList();
			CreateView(context);
		}

		protected override string GetValue()
		{
			return InputTypeManager.GetWayCaption(InputTypeManager.RcKeyboardMode);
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
			String val = GetValueFromUI();
			foreach (InputTypeManager.ETextInputType m in _Modes)
			{
				if (val == InputTypeManager.GetWayCaption(m))
				{
					if (InputTypeManager.RcKeyboardMode != m)
					{
						InputTypeManager.RcKeyboardMode = m;
						return EApplyDialogResult.Changed;
					}
					break;
				}
			}
			return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (InputTypeManager.ETextInputType m in _Modes)
			{
				string newVal = InputTypeManager.GetWayCaption(m);
				if (newVal == currentValue) current = list.Count;
				list.Add(InputTypeManager.GetWayCaption(m));
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Text;
using static CPC.Loc;
using UIC.Actions;
using UIC.DialogPanels;
using BaseTypes;

namespace UIC.UIElementModels.ComboBox
{
	/// <summary>
	/// Drop-down for overscan mode, matched by caption.
	/// </summary>
	class Overscan : BaseModel
	{
		private OptionsElements.VideoOptionsManager.EOverscanMode[] modes = new OptionsElements.VideoOptionsManager.EOverscanMode[]
		{
			OptionsElements.VideoOptionsManager.EOverscanMode.None,
			OptionsElements.VideoOptionsManager.EOverscanMode.SD,
			OptionsElements.VideoOptionsManager.EOverscanMode.All
		};

		public Overscan(BaseDlgPanel context)
			: base(context)
		{
			CreateView(context);
		}

		protected override string GetValue()
		{
			return GetCaption(OptionsElements.VideoOptionsManager.OverscanMode);
		}

		protected override string GetValueName()
		{
			return "Video_Overscan";
		}

		protected override string GetCaption()
		{
			return g.GetString("Overscan");
		}

		public override EApplyDialogResult OnOK()
		{
			String val = GetValueFromUI();
			foreach (OptionsElements.VideoOptionsManager.EOverscanMode m in modes)
			{
				if (val == GetCaption(m))
				{
					if (OptionsElements.VideoOptionsManager.OverscanMode != m)
					{
						OptionsElements.VideoOptionsManager.OverscanMode = m;
						// Even a real change reports NoChanged, so callers are not told of it.
						return EApplyDialogResult.NoChanged;
					}
					// Stops at the first matching caption.
					break;
				}
			}
			return EApplyDialogResult.NoChanged;
		}

		public override void OpenPopupMenuHelper(string cur, List<string> list, ref int current)
		{
			foreach (OptionsElements.VideoOptionsManager.EOverscanMode e in modes)
			{
				string newVal = GetCaption(e);
				if (newVal == cur) current = list.Count;
				list.Add(newVal);
			}
		}

		public static string GetCaption(OptionsElements.VideoOptionsManager.EOverscanMode l)
		{
			switch (l)
			{
				case OptionsElements.VideoOptionsManager.EOverscanMode.None: return g.GetString("None");
				// This caption is not localized, unlike the others.
				case OptionsElements.VideoOptionsManager.EOverscanMode.SD: return "<=720";
				case OptionsElements.VideoOptionsManager.EOverscanMode.All: return g.GetString("Enabled");
			}
			// Modes not in the switch get an empty caption.
			return "";
		}
	}
}

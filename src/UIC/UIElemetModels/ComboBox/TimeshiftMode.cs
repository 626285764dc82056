/*
 * Combo box for where timeshift data is stored: disabled, in memory or in a file. OnChanged raises
 * ValueChanged so a listener can react. UpdateValue(AllSettings) pushes another settings object's
 * storage type into the UI and raises the event too. GetCurrentMode reduces the storage type to
 * enabled or disabled.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using UIC.UIElements.LeftMenuWidgets;
using CPC.Engines.Settings;

namespace UIC.UIElemetModels.ComboBox
{
	///
	/// Combobox for select timeshift mode
	///	
	internal class TimeshiftMode : BaseModel
	{
		/// 
		/// необходимо для получения режима таймшифта не только при выборе в списке, но и при нажатии кнопки OK
		///	
		public delegate void OnValueChangedHandler();
		/// 
		/// событие возникающие при выборе элемента из списка
		///	
		public event OnValueChangedHandler ValueChanged;
		/// <summary>
		/// TvOS and Chromium replace this with a two-item list that has no file storage.
		/// </summary>
		BaseEngine.ETimeshiftStoreType[] _Modes = {BaseEngine.ETimeshiftStoreType.c_Disabled, BaseEngine.ETimeshiftStoreType.c_TsInMemory, BaseEngine.ETimeshiftStoreType.c_TsInFile};

		public TimeshiftMode(LeftMenuPageModelContext context)
						: base(context)
		{
			if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.AnyTvOS || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.AnyChromium)
				_Modes = new BaseEngine.ETimeshiftStoreType[] { BaseEngine.ETimeshiftStoreType.c_Disabled, BaseEngine.ETimeshiftStoreType.c_TsInMemory };
			
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
		}
		/// 
		/// возвращает выбранный режим таймшифта из списка в UI
		///	
		public BaseEngine.ETimeshiftStoreType GetCurrentStoreMode()
		{
			// Falls back to Disabled when no caption matches. For example, a saved in-file type on
			// TvOS shows the in-file caption, which matches nothing in the reduced _Modes, so the
			// result is Disabled.
			string val = GetValueFromUI();
			foreach (var m in _Modes)
				if (GetModeCaption(m) == val)
					return m;
			return BaseEngine.ETimeshiftStoreType.c_Disabled;
		}

		public BaseEngine.ETimeShiftMode GetCurrentMode()
		{
			// Any storage type other than Disabled counts as enabled.
			if (GetCurrentStoreMode() == BaseEngine.ETimeshiftStoreType.c_Disabled)
				return BaseEngine.ETimeShiftMode.c_Disabled;
			return BaseEngine.ETimeShiftMode.c_Enabled;
		}
		/// 
		/// обновляет UI в соответствии сновыми значениями(не сохраняет их)
		///		
		public void UpdateValue(AllSettings s)
		{
			// OnChanged is called after SetValue so listeners also fire for a value set from code;
			// the empty argument is ignored.
			SetValue(GetModeCaption(s.TimeShift.m_TsStorageType));
			OnChanged("");
		}

		protected override string GetValue()
		{
			return GetModeCaption(EnginesSettings.TimeShift.m_TsStorageType);
		}
		protected override string GetValueName()
		{
			return "Options_TimeshiftMode";
		}

		protected override string GetCaption()
		{
			return CPC.Loc.g.GetString("SchedulerMode");
		}

		public override void OnChanged(string v)
		{
			if (ValueChanged != null)
				ValueChanged();
		}

		public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
		{
			foreach (var m in _Modes)
			{
				string mode = GetModeCaption(m);
				if (mode == currentValue)
					current = list.Count;
				list.Add(mode);
			}
		}

		/// <summary>
		/// Unknown values give "", which matches no mode.
		/// </summary>
		private static string GetModeCaption(BaseEngine.ETimeshiftStoreType m)
		{
			switch (m)
			{
				case BaseEngine.ETimeshiftStoreType.c_Disabled: return CPC.Loc.g.GetString("TSMode_Disabled");
				case BaseEngine.ETimeshiftStoreType.c_TsInMemory: return CPC.Loc.g.GetString("TSMode_InMemory");
				case BaseEngine.ETimeshiftStoreType.c_TsInFile: return CPC.Loc.g.GetString("TSMode_InFile");
			}
			return "";
		}
	}
}

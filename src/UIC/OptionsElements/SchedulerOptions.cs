/*
 * Keeps scheduler settings in static fields under the "Scheduler" ini section. Load binds the ini
 * that every setter later writes to, so it must run first. Each key that is missing falls back to
 * the field's current value.
 */
using System;
using CPC.Scheduler;
using NoPCL.API;

namespace UIC.OptionsElements
{
	public class SchedulerOptions
	{
		private const string KEY = "Scheduler";

		public static TimeSpan _AdditionTime = new TimeSpan(0, 5, 0);

		private static Tools.NetIniFile _Ini;

		private static ESchedulerMode _SchedulerMode = ESchedulerMode.TV_Standby;

		private static string _SchedulerLogin = "";

		private static string _SchedulerPassword = "";

		public static TimeSpan AdditionTime
		{
			get { return _AdditionTime; }
			set
			{
				_AdditionTime = value;
				_Ini.WriteInt(KEY, "AddTime", (int)_AdditionTime.TotalSeconds);
			}
		}

		public static ESchedulerMode Mode
		{
			get { return _SchedulerMode; }
			set
			{
				_SchedulerMode = value;

				_Ini.WriteInt(KEY, "Mode", (int)_SchedulerMode);
			}
		}

		public static string Login {
			get { return _SchedulerLogin; }
			set
			{
				_SchedulerLogin = value;
				_Ini.WriteString(KEY, "Login", _SchedulerLogin);
			}
		}

		public static string Password {
			get { return _SchedulerPassword; }
			set
			{
				_SchedulerPassword = value;
				// The password is written only after Owner.Crypt_EncodeString and is decoded on
				// Load. Its fallback is the current password passed through the same encoding.
				_Ini.WriteString(KEY, "psw", Owner.Crypt_EncodeString(_SchedulerPassword));
			}
		}

		public static void Load(Tools.NetIniFile ini)
		{
			_Ini = ini;

			_SchedulerMode = (ESchedulerMode)_Ini.ReadInt(KEY, "Mode", (int)_SchedulerMode);
			_SchedulerLogin = _Ini.ReadString(KEY, "Login", _SchedulerLogin);
			_SchedulerPassword = Owner.Crypt_DecodeString(
				_Ini.ReadString(KEY, "psw", Owner.Crypt_EncodeString(_SchedulerPassword)));
			// Stored as whole seconds, so the default 5 minutes is written as 300 and any fraction
			// of a second is dropped by the int cast.
			_AdditionTime = TimeSpan.FromSeconds(
				_Ini.ReadInt(KEY, "AddTime", (int)_AdditionTime.TotalSeconds));
		}

		/// <summary>
		/// Resets only the in-memory values; the ini keeps its contents until a setter runs.
		/// </summary>
		public static void SetDefault()
		{
			_SchedulerMode = ESchedulerMode.TV_Standby;
			_AdditionTime = new TimeSpan(0, 5, 0);
			_SchedulerLogin = "";
			_SchedulerPassword = "";
		}
	}
}

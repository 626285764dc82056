/*
 * Holds scheduler settings in the "Scheduler" ini section. Load captures the ini and reads each
 * value, using the current field as the default. After that, each property setter writes through
 * immediately. SetDefault resets only the fields and does not write to the ini.
 */
using System;
using CPC.Scheduler;
using Tools;
using NoPCL.API;

namespace UIC.OptionsElements
{
	public class SchedulerOptions
	{
		private const string KEY        = "Scheduler";
		private static NetIniFile _Ini;

		public static TimeSpan AdditionTime
		{
			get { return _AdditionTime; }
			set
			{
				_AdditionTime=value;
				// Stored as whole seconds. The default of five minutes is stored as 300.
				_Ini.WriteInt(KEY, "AddTime", (int)_AdditionTime.TotalSeconds); 
			}
		}
		public static TimeSpan _AdditionTime              = new TimeSpan(0, 5, 0);

		public static ESchedulerMode Mode
		{
			get { return _SchedulerMode; }
			set
			{
				_SchedulerMode=value;
				_Ini.WriteInt(KEY, "Mode", (int)_SchedulerMode);
			}
		}
		private static ESchedulerMode _SchedulerMode          = ESchedulerMode.NotNeedPassword;

		public static string Login
		{
			get { return _SchedulerLogin; }
			set
			{
				_SchedulerLogin=value;
				_Ini.WriteString(KEY, "Login", _SchedulerLogin);
			}
		}

		public static string Password
		{
			get { return _SchedulerPassword; }
			set
			{
				_SchedulerPassword=value;
				// The password is stored only in the form produced by Owner.Crypt_EncodeString,
				// and Load reverses it with Crypt_DecodeString.
				_Ini.WriteString(KEY, "psw", Owner.Crypt_EncodeString(_SchedulerPassword));
			}
		}
		private static string _SchedulerLogin                 = "";
		private static string _SchedulerPassword              = "";

		public static void Load(NetIniFile ini)
		{
			_Ini=ini;

			_SchedulerMode = (ESchedulerMode)_Ini.ReadInt(KEY, "Mode", (int)_SchedulerMode); 
			_SchedulerLogin = _Ini.ReadString(KEY, "Login", _SchedulerLogin); 
			// The default passes through the encoder so that it matches the stored form before
			// decoding.
			_SchedulerPassword = Owner.Crypt_DecodeString(_Ini.ReadString(KEY, "psw", Owner.Crypt_EncodeString(_SchedulerPassword))); 
			_AdditionTime = TimeSpan.FromSeconds(_Ini.ReadInt(KEY, "AddTime", (int)_AdditionTime.TotalSeconds));
		}

		/// <summary>
		/// The ini is untouched, so the next Load restores the saved values.
		/// </summary>
		public static void SetDefault()
		{
			_SchedulerMode = ESchedulerMode.NotNeedPassword;
			_AdditionTime = new TimeSpan(0, 5, 0);
			_SchedulerLogin = "";
			_SchedulerPassword = "";
		}
	}
}

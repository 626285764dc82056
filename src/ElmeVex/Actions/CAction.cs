/*
 * Defines a base class for bindable actions and a small class that describes a mouse trigger. Each
 * action holds a remote-control key, a keyboard key with its modifiers, an OSD key and a mouse
 * trigger. Save and Load write and read these values in a shared static ini file, under the
 * section named by GetSaveName, so m_IniFile must be set before either is called. Subclasses
 * override the virtual metadata and Execute methods. Execute() forwards to Execute with an empty
 * string, and AsyncExecute hands AsyncExecuteMethod to a sync controller.
 */
using System;
using System.Text;
using PritaRio.Actions;
using System.Windows.Forms;

namespace ElmeVex.Actions
{
	public class CMouseKey
	{
		public enum EKeys{
			None,
			Middle,
			MiddleDbl,
			XButton1,
			XButton1Dbl,
			XButton2,
			XButton2Dbl,
			WheelUp,
			WheelDown,
			LeftDbl,
			/// <summary>
			/// MaxValue aliases LeftDbl, the last member, so it marks the highest defined key
			/// value.
			/// </summary>
			MaxValue= LeftDbl
		}

		public enum EFlags{
			 Shift = 4,
			 Control = 8,
			 Alt = 16
		}

		public ElmeVex.Actions.CMouseKey.EKeys m_Key ;
		public Keys m_Modifiers ;

		public static string GetKeyCaption( CMouseKey.EKeys key ) {
			switch( key ){
				case CMouseKey.EKeys.None: return "";
				case CMouseKey.EKeys.Middle: return PLoc.P.GetString( "MiddleButtonClick" );
				case CMouseKey.EKeys.MiddleDbl: return PLoc.P.GetString( "MiddleButtonDoubleClick" );
				case CMouseKey.EKeys.LeftDbl: return PLoc.P.GetString( "LeftButtonDoubleClick" );
				case CMouseKey.EKeys.XButton1: return PLoc.P.GetString( "XButton1click" );
				case CMouseKey.EKeys.XButton2: return PLoc.P.GetString( "XButton2click" );
				case CMouseKey.EKeys.XButton1Dbl: return PLoc.P.GetString( "XButton1DoubleClick" );
				case CMouseKey.EKeys.XButton2Dbl: return PLoc.P.GetString( "XButton2DoubleClick" );
				case CMouseKey.EKeys.WheelUp: return PLoc.P.GetString( "MouseWheelUp" );
				case CMouseKey.EKeys.WheelDown: return PLoc.P.GetString( "MouseWheelDown" );
			}
			// Reached for any value outside the enum, such as an out-of-range integer that Load
			// read from the ini file.
			return "unknown mouse key";
		}

		public override string ToString() {
			return GetKeyCaption( m_Key );
		}


	};
	public class CAction
	{
		virtual public string GetSaveName() {
			return "noname";
		}

		virtual public string GetCaption() {
			return "noname";
		}

		virtual public string GetParamHint() {
			return "";
		}

		virtual public EParamType GetParamType() {
			return EParamType.None;
		}

		virtual public bool IsSchedulerAction() {
			return false;
		}

		virtual public bool IsImportantCommandLineAction() {
			return false;
		}

		static internal Tools.NetIniFile m_IniFile ;
		public string m_RcKey = "";
		public Keys m_Key = Keys.None;
		public Keys m_KbModifier = Keys.None;
		public COSDManager.EKeys m_OSDKey = COSDManager.EKeys.None;
		public CMouseKey	m_MouseKey = new CMouseKey();
		public EActionType m_ActionType = 0;

		public string GetKeyboardKeyCaption()
		{
			return KeyToString.GetKeyboardKeyCaption( m_Key ,m_KbModifier );
		}

		/// <summary>
		/// Uses the enum name rather than the localized caption. Each prefix is prepended, so Shift
		/// ends up outermost. For example, Control plus Alt on Middle goes from "Middle" to "Alt
		/// Middle" to "Ctrl Alt Middle".
		/// </summary>
		public string GetMouseKeyCaption()
		{
			if(m_MouseKey.m_Key == CMouseKey.EKeys.None) return "";
			string str = m_MouseKey.m_Key.ToString();
			if( (m_MouseKey.m_Modifiers & Keys.Alt) != 0 ) str = "Alt " + str;
			if( (m_MouseKey.m_Modifiers & Keys.Control) != 0 ) str = "Ctrl " + str;
			if( (m_MouseKey.m_Modifiers & Keys.Shift) != 0 ) str = "Shift " + str;
			return str;
		}

		virtual public object Execute( string cmd ) {
			return false;
		}

		virtual public void Save() {
			m_IniFile.WriteString( GetSaveName() , "WinLircRemoteCmd" ,m_RcKey );
			m_IniFile.WriteInt( GetSaveName() , "KeyboardKeyCmd" ,(int)m_Key );
			m_IniFile.WriteInt( GetSaveName() , "MouseExKeyCmd" ,(int)m_MouseKey.m_Key );
			m_IniFile.WriteInt( GetSaveName() , "MouseExKeyParam" ,(int)m_MouseKey.m_Modifiers );
			m_IniFile.WriteInt( GetSaveName() , "KeyboardModifers" ,(int)m_KbModifier );
		}

		/// <summary>
		/// Each read passes the current field value as the default, so entries missing from the
		/// file keep whatever the field held before Load.
		/// </summary>
		virtual public void Load() {
			m_RcKey = m_IniFile.ReadString( GetSaveName() , "WinLircRemoteCmd" , m_RcKey );
			m_Key = (Keys)m_IniFile.ReadInt( GetSaveName() , "KeyboardKeyCmd" ,(int)m_Key );
			m_MouseKey.m_Key = (CMouseKey.EKeys)m_IniFile.ReadInt( GetSaveName() , "MouseExKeyCmd" ,(int)m_MouseKey.m_Key );
			m_MouseKey.m_Modifiers = (Keys)m_IniFile.ReadInt( GetSaveName() , "MouseExKeyParam" ,(int)m_MouseKey.m_Modifiers );
			m_KbModifier = (Keys)m_IniFile.ReadInt( GetSaveName() , "KeyboardModifers" ,(int)m_KbModifier );
		}

		virtual public object Execute() {
			return Execute("");
		}

		/// <summary>
		/// Returns the text between the first two double quotes. For example, play "song one" now
		/// gives song one. With no quote, or only one, cmd comes back unchanged, and an empty cmd
		/// gives an empty string.
		/// </summary>
		protected string ParseStrParam(string cmd)
		{
			if(cmd.Length<1) return "";
			int pos = cmd.IndexOf('"');
			if(pos>-1){
				int pos2 = cmd.IndexOf('"',pos+1);
				if(pos2>pos)
				{
					cmd = cmd.Substring(pos+1,pos2-pos-1);
				}
			}
			return cmd;
		}

		private delegate void AsyncExecuteMethodHandler(object param);
		private event AsyncExecuteMethodHandler OnAsyncExecuteMethodHandler = null;
		/// <summary>
		/// Clears the event before subscribing, so repeated calls still invoke only one handler.
		/// param is then passed as the single argument through the sync controller's BeginInvoke.
		/// </summary>
		protected void AsyncExecute(object param)
		{
			OnAsyncExecuteMethodHandler = null;
			OnAsyncExecuteMethodHandler += new AsyncExecuteMethodHandler(AsyncExecuteMethod);
			UIApi._m.ActionList_GetSyncController().SyncController_BeginInvoke(OnAsyncExecuteMethodHandler,new object[] {param});
		}

		/// <summary>
		/// Empty by default. Subclasses override it to do the work that AsyncExecute defers.
		/// </summary>
		virtual protected void AsyncExecuteMethod(object obj)
		{
		}
	}

}

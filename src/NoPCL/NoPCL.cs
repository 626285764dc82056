/*
 * Declares the platform-service contract that callers program against: timers, threads, web
 * clients, file streams, string encoding and MD5, folders and files, and a case-insensitive
 * comparer. Timer and thread members take the created Timer or Thread object back as an argument,
 * and both creation methods accept a SimpleEventHandler.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;    // List<>
using System.Text;

using BaseTypes.ChannelsTreeFormat;    // TreeNode

namespace NoPCL
{
	/// <summary>
	/// A void callback with no parameters; Timer_Create and Thread_Create accept it as their work
	/// procedure.
	/// </summary>
	public delegate void SimpleEventHandler( );

	public interface INoPCL
	{
		//##########################################
		// Timer:
		Timer Timer_Create( int intervalMS, SimpleEventHandler proc, int delayAfterMS = 0 );
		void Timer_Destroy( Timer timer );
		void Timer_ChangeInterval( Timer timer, int intervalMS );
		void Timer_Start( Timer timer );
		void Timer_Stop( Timer timer );

		//##########################################
		// Thread:
		Thread Thread_Create( SimpleEventHandler proc, string name, bool lowPriority );
		void Thread_WaitForFinish( Thread thread, TimeSpan delay );
		void Thread_Start( Thread thread );
		bool Thread_IsAlive( Thread thread );
		void Thread_Destroy( Thread thread );

		//##########################################
		// WebClient:
		MyWebClient WebClient_Create( );
		void WebClient_Destroy( MyWebClient client );

		//##########################################
		// Dateisystem
		MyFileStream FileStream_Create(string filename, bool openForRead );

		//##########################################
		// Crypt / Encoding:
		byte[] Crypt_ComputeMD5(string s);
		/// <summary>
		/// The encode and decode members pair up by signature: EncodeString2Bytes with
		/// DecodeStringFromBytes, and EncodeString with DecodeString.
		/// </summary>
		byte[] Crypt_EncodeString2Bytes(string s);
		string Crypt_EncodeString(string s);
		string Crypt_DecodeStringFromBytes(Byte[] buffer);
		string Crypt_DecodeString(string s);

		//##########################################
		// Folder / File:
		PclFolder Folder_Empty();
		PclFolder Folder_FromPath( string path );
		PclFolder Folder_FromPath4Imp( string path );
		/// <summary>
		/// These return the PclFile abstraction declared below rather than a platform file type.
		/// </summary>
		PclFile File_GetTempFile();
		PclFile File_FromUri( string fname );

		// Spezial CreateCaseInsensitiveComparer() == StringComparer.InvariantCultureIgnoreCase fehlt in PCL! also schreibe ich diese neu..
		System.Collections.IComparer GetCaseInsensitiveComparer( );
	}
	
	//##########################################
	// File:
	public interface PclFile
	{
		string GetLongFileName();
		string onlyWin32GetFileName();
		string GetShortFileName2();
		/// <summary>
		/// The encoding parameters default to null, so callers may omit them and leave the choice
		/// to the implementation.
		/// </summary>
		string[] ReadAllLines( System.Text.Encoding encoding = null );    // File.ReadAllLines is missing!!
		string ReadAllText( System.Text.Encoding encoding = null );
		void WriteAllTextUtf8( string text );
		void WriteAllLinesDef( string[] lines );
		void WriteAllLinesEnc(string[] lines, System.Text.Encoding encoding = null);
		void WriteAllTextEnc(string lines, System.Text.Encoding encoding = null);
		void WriteAllBytes( byte[] data );
		byte[] ReadAllBytes();
		void AppendUtfText( string text );
		bool IsExists();
		void DeleteFile();
		/// <summary>
		/// One opener requires an existing file and the other may create it. AfterCloseLastStream
		/// is a separate call made once the streams are closed.
		/// </summary>
		System.IO.Stream OpenExistsStreamForRead();
		System.IO.Stream OpenOrCreateStreamForWrite();
		void AfterCloseLastStream();

		/// <summary>
		/// Copy and move take a PclFile destination, so the target is obtained first, for example
		/// through OpenOtherFileInSameFolder.
		/// </summary>
		void CopyTo( PclFile dest );
		void MoveTo( PclFile dest );
		long GetFileSize();
		DateTime GetWriteDateTime();
		PclFile OpenOtherFileInSameFolder(string name);
		void ClearReadOnlyAttributes();
	}
}

/*
 * Defines a teletext interface whose methods are all virtual and do nothing in this base class:
 * the setters ignore their arguments, GetPage returns null and each query returns false, so null
 * and false mean no teletext data.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BaseEngine
{	
	public class TeletextApi
	{
		public enum ECodePage { PSEVDO_CODEPAGE = 42240, Arabic = 15, Turkish = 14, Swedish = 13, Slovak = 12, Russian = 11, Romaian = 10, Portuguese = 9, Polish = 8, Lithuanian = 7, Italian = 6, German = 5, French = 4, Estonian = 3, Danish = 2, Czech = 1, Unknow = 0 };

		public virtual void EnableParser([MarshalAs(UnmanagedType.U1)] bool enable, TeletextApi.ECodePage cp)
		{
			
		}

		public virtual void SetCodePage(TeletextApi.ECodePage cp)
		{
			
		}

		public virtual string GetPage(int page, int subpage, ref int numberOfUpdate)
		{
			return null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetPresentPageArray(bool[] ar)
	    {
		    return false;
	    }

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetPresentSubPageArray(int page, bool[] ar)
		{
		    return false;
		}

		/// <summary>
		/// The ref counters and lists are left untouched here, so callers keep whatever values they
		/// passed in.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetTeletextState(uint requestMinNumberOfUpdate, ref uint lastNumberOfUpdate, List<int> pages, List<int> subpages, ref int totalcount)
		{
		    return false;
		}
	};
}

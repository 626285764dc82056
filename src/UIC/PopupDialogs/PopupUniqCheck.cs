/*
 * Keeps the captions of open popups in a locked static list so that the same captioned dialog is
 * not raised twice. CheckUniq registers a caption, RemoveUniq releases it and UniqCheckReset
 * clears all of them.
 */
using System.Collections.Generic;

namespace UIC.PopupDialogs
{
	public static class PopupUniqCheck
	{
		public const string NO_CHECK_NAME = "_NO_CHECK_";

		private static List<string> _Dialogs = new List<string>();
		
		public static void UniqCheckReset()
		{
			lock (_Dialogs)
			{
				_Dialogs.Clear();
			}			
		}

		public static bool CheckUniq(string caption)
		{
			// Empty captions and NO_CHECK_NAME are always allowed and never recorded.
			if (string.IsNullOrEmpty(caption) || caption == NO_CHECK_NAME)
				return true;

			lock (_Dialogs)
			{
				if (_Dialogs.IndexOf(caption) >= 0)
				{
					return false;
				}

				_Dialogs.Add(caption);
			}

			return true;
		}

		public static void RemoveUniq(string caption)
		{
			lock (_Dialogs)
			{
				int ind = _Dialogs.IndexOf(caption);
				if (ind >= 0)
					_Dialogs.RemoveAt(ind);
			}
		}
	}
}

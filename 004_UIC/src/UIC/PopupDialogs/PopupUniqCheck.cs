/*
 * Tracks the captions of shown popups in a locked list so the same dialog is not shown twice.
 * CheckUniq registers a caption, and RemoveUniq must be called when that dialog closes or later
 * checks keep failing. UniqCheckReset clears the whole list, and empty captions and NO_CHECK_NAME
 * skip the check.
 */
using System.Collections.Generic;


namespace UIC.PopupDialogs
{
    public static class PopupUniqCheck
    {
        public const string NO_CHECK_NAME = "_NO_CHECK_";
        static List<string> _Dialogs = new List<string>();

        public static void UniqCheckReset()
        {
            lock (_Dialogs)
            {
                _Dialogs.Clear();
            }
        }
        public static bool CheckUniq(string caption)
        {
            if (System.String.IsNullOrEmpty(caption) || caption == NO_CHECK_NAME)
                return true;
            
            lock (_Dialogs)
            {
                if (-1 != _Dialogs.IndexOf(caption))
                    return false; // Такой диалог уже отображается

                _Dialogs.Add(caption); // Диалог еще не отображается
            }
            return true;
        }

        public static void RemoveUniq(string caption)
        {
            lock (_Dialogs)
            {
                // Removes one occurrence of the caption; unknown captions are ignored.
                int ndx = _Dialogs.IndexOf(caption);
                if (-1 != ndx)
                    _Dialogs.RemoveAt(ndx);
            }
        }

    }
}

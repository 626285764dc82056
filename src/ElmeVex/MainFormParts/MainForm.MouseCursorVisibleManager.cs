/*
 * Tracks whether the mouse cursor is hidden and counts down an idle delay that decides when it may
 * be hidden. A caller's timer calls OnHideTimer to count down, and IsHideByCounter turns true at
 * zero. Show2, ResetHideCounter and any mouse wheel event on a channel tree control restart the
 * count at DELAY_FOR_HIDE_CURSOR_S.
 */
using System;
using System.Windows.Forms;


using ChList;
using ElmeVex.PEWrapper;


namespace ElmeVex.MainFormParts
{
    //----------------------------------------------------------------
    internal class MouseCursorVisibleManager
    {
        internal const int DELAY_FOR_HIDE_CURSOR_S = 3;
        /// <summary>
        /// The counter starts full, so IsHideByCounter stays false until three OnHideTimer calls
        /// have run: 3, 2, 1, 0.
        /// </summary>
        internal int m_HideMouseCounter = DELAY_FOR_HIDE_CURSOR_S;

        internal bool IsMouseCursorVisible = true;

        //----
        public MouseCursorVisibleManager()
        {
            ChTreeGuiControl.AnyMouseWheel += ChTreeGuiControl_MouseWheel;
        }
        
        //-------------------------
        private void ChTreeGuiControl_MouseWheel(object sender, EventArgs e)
        {
            m_HideMouseCounter = DELAY_FOR_HIDE_CURSOR_S;
        }
        //--------------------------------
        public void Hide()
        {
            // The flag makes repeated Hide or Show2 calls no-ops, so Cursor.Hide and Cursor.Show
            // are only called on a real state change and stay paired.
            if (IsMouseCursorVisible == true)
            {
                Cursor.Hide();
                IsMouseCursorVisible = false;
            }
        }
        //--------------------------
        public void Show2()
        {
            m_HideMouseCounter = DELAY_FOR_HIDE_CURSOR_S;
            if (IsMouseCursorVisible == false)
            {
                Cursor.Show();
                IsMouseCursorVisible = true;
            }
        }
        //---------------------------
        public void ResetHideCounter()
        {
            m_HideMouseCounter = DELAY_FOR_HIDE_CURSOR_S;
        }
        //-------------------------------
        public void OnHideTimer()
        {
            // The counter stops at zero and never goes negative, so any later reset brings it back
            // to exactly the full delay.
            if (m_HideMouseCounter > 0)
                m_HideMouseCounter--;
        }
        //-------------------------------
        public bool IsHideByCounter
        {
            get
            {
                return m_HideMouseCounter <= 0;
            }
        }
    }//end of class
}

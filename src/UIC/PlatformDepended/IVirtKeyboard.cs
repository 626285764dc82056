/*
 * Virtual-keyboard service with a visibility state, a change event and overridable actions whose
 * defaults report no keyboard. A platform subclass can update the protected State and call
 * RaiseOnKeyboardVisible so subscribers learn whether the keyboard is shown.
 */
using System;

namespace UIC.PlatformDepended
{
    /// <summary>
    /// In mobile versions has platform depended code.
    /// </summary>
    public class IVirtKeyboard
    {
        public enum EState
        {
            Unknow,
            Visibled,
            Hided
        }
#pragma warning disable CA1003 // Используйте обработчики ссылок с событиями
        public delegate void OnKeyboardVisibleHandler(bool visible);
#pragma warning restore CA1003 // Используйте обработчики ссылок с событиями
        /// <summary>
        /// Обработчики: основного окна - скрыть меню, фильтра поиска - скрыть список выбора символов
        /// </summary>
        public event OnKeyboardVisibleHandler OnKeyboardVisible = null;
        /// <summary>
        /// Passes true only for Visibled; Unknow and Hided both report false, and nothing is raised
        /// when there are no subscribers.
        /// </summary>
        public void RaiseOnKeyboardVisible()
        {
            if (OnKeyboardVisible != null) OnKeyboardVisible(State == EState.Visibled);
        }
        /// <summary>
        /// Starts as Unknow, which IsVisible treats as hidden.
        /// </summary>
        protected EState State = EState.Unknow;
        public virtual bool IsVisible()
        {
            return State == EState.Visibled;
        }
        /// <summary>
        /// Public flag behind IsPresent, false until set.
        /// </summary>
        public bool bIsPresent = false;
        public virtual bool IsPresent()
        {
            return bIsPresent;
        }

        public virtual bool IsEventFromVirtualKeyboard(object nativeArg)
        {
            return false;
        }
        public virtual bool HideKeyboardIfNeed()
        {
            return false;
        }

        /// <summary>
        /// преставить на экран нативную овиртуальную клавиатуру
        /// </summary>
        /// <param name="pObj"></param>
        /// <returns></returns>
        public virtual bool ShowKeyboard(object pObj)
        {
            // The default false means no keyboard was shown.
            return false;
        }

        public virtual void HideKeyboard(object pView)
        {}
        public virtual void HideKeyboardForActivity(object activityOrNull)
        {
        }
        public virtual void ShowPopupKeyboardTypeDialog(
            UIC.UIElementModels.SearchPanel.SearchTextPanelModel2 textEdit, 
            bool includeTextByNumbers, 
            EventHandler ev)
        {}

        /// <summary>
        /// The default ignores the display format and enables both touch and remote-control input.
        /// </summary>
        public virtual void DetectInputType(EDisplayFormat displayFormat, ref bool bTouchPressentDefault, ref bool bRcPressentDefault)
        {
            bTouchPressentDefault = true;
            bRcPressentDefault = true;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// A window that lives beside the main window without blocking it. The form is created on first show
    /// and dropped when closed; every such window is known to NotModalFormManager.
    /// </summary>
    public abstract class NotModalFormBase
    {
        internal static readonly List<NotModalFormBase> g_All = new List<NotModalFormBase>();

        protected Form m_Form;
        // raised when the window is shown, hidden or closed
        public EventHandler onVisibleChanged;

        protected NotModalFormBase()
        {
            g_All.Add(this);
        }

        protected abstract Form CreateForm();

        public virtual void OnChangeSelectedChannel(global::ChList.Node selected) { }
        public virtual void OnChannelListChanged() { }

        internal Form Form { get { return m_Form; } }

        public bool IsVisible()
        {
            return m_Form != null && m_Form.Visible;
        }

        public void Show(IWin32Window owner)
        {
            if (m_Form == null || m_Form.IsDisposed)
            {
                m_Form = CreateForm();
                m_Form.VisibleChanged += (o, e) => onVisibleChanged?.Invoke(this, e);
                m_Form.FormClosed += (o, e) =>
                {
                    m_Form = null;
                    onVisibleChanged?.Invoke(this, EventArgs.Empty);
                };
            }
            if (!m_Form.Visible) m_Form.Show(owner);
            m_Form.Activate();
        }

        public void Hide()
        {
            if (m_Form != null) m_Form.Close();
        }

        public void InvertShow(IWin32Window owner)
        {
            if (IsVisible()) Hide();
            else Show(owner);
        }
    }

    /// <summary>A not-modal window whose form has a parameterless constructor.</summary>
    public class NotModalForm<T> : NotModalFormBase where T : Form, new()
    {
        protected override Form CreateForm()
        {
            return new T();
        }
    }
}

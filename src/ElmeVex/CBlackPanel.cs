/*
 * The first time any instance in the process gets a parent, the panel fills that parent with a
 * black web browser showing the customized start-panel HTML, if there is any. Keyboard and mouse
 * messages the panel receives are passed to the application's message filters before normal
 * handling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Security.Principal;

using MinoBex;

using DaldeRix.Skins;
using DaldeRix.Winapi;
// ReSharper disable RedundantUsingDirective
using GlobalResources;
// ReSharper restore RedundantUsingDirective

namespace ElmeVex
{
    class CBlackPanel : SkinPanel
    {
        /// <summary>
        /// This flag is shared by every instance, so only the first parent change in the whole
        /// process can create the browser.
        /// </summary>
        static bool g_isFirstCreate = true;

        internal CBlackPanel()
        {
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (g_isFirstCreate)
            {
                // The flag is cleared before the string is read, so an empty HTML string also
                // means no later instance tries again.
                g_isFirstCreate = false;
                String html = Customization._m.GetString(Customization.EStrings.StartPanelAds);
                if (!String.IsNullOrEmpty(html)) 
                {
                    WebBrowser wb=new WebBrowser();
                    wb.Name = "StartAdsPanelWebBrowser";
                    // The browser goes into the parent, not this panel, and fill docking plus
                    // BringToFront makes it cover its siblings, this panel included.
                    Parent.Controls.Add(wb);
                    wb.Dock = DockStyle.Fill;
                    wb.Visible = true;
                    wb.BringToFront();
                    wb.DocumentText = html;
                    wb.BackColor = Color.Black;
                    wb.BringToFront();
                    wb.ScrollBarsEnabled = false;
                }
            }
        }

        protected override void WndProc( ref Message m )
        {
            switch ( (Messages)m.Msg )
            {
                case Messages.WM_KEYUP:
                    // Application.FilterMessage runs the registered message filters on the
                    // message. Their result is ignored, and base.WndProc still handles every
                    // message.
                    Application.FilterMessage( ref m );
                    break;
                case Messages.WM_KEYDOWN:
                case Messages.WM_CHAR:
                case Messages.WM_SYSKEYUP:
                case Messages.WM_SYSKEYDOWN:
                case Messages.WM_SYSCHAR:
                case Messages.WM_MOUSEMOVE:
                case Messages.WM_LBUTTONDOWN:
                case Messages.WM_LBUTTONUP:
                case Messages.WM_LBUTTONDBLCLK:
                case Messages.WM_RBUTTONDOWN:
                case Messages.WM_RBUTTONUP:
                case Messages.WM_RBUTTONDBLCLK:
                case Messages.WM_MBUTTONDOWN:
                case Messages.WM_MBUTTONUP:
                case Messages.WM_MBUTTONDBLCLK:
                case Messages.WM_MOUSEWHEEL:
                    Application.FilterMessage( ref m );
                    break;
            }
            base.WndProc( ref m );
        }
    }
}

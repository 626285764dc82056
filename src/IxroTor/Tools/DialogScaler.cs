using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using CPC;

namespace IxroTor.Tools {
    /// <summary>
    /// Automatic per-monitor DPI and system font handling for Windows Forms dialogs.
    ///
    /// Each registered dialog remembers the DPI and client size it had when it was
    /// registered. On every pass it compares the current DPI and relative font factor
    /// with the values it last applied and scales only the remaining delta. The factor
    /// is capped so that the dialog still fits the working area of its screen.
    ///
    /// WM_DPICHANGED and WM_DPICHANGED_AFTERPARENT are seen by a NativeWindow hook
    /// and by an application message filter. Both only schedule the work with
    /// BeginInvoke, so it runs after the current SetBounds pass has finished;
    /// Apply is the only caller of Control.Scale for registered forms.
    ///
    /// Fonts are scaled directly, ListView column widths and ToolStrip paddings,
    /// margins and image sizes are scaled for the whole control tree. Detached
    /// strips such as context menus are scaled when they open, when they are added
    /// or when a right click, the menu key or Shift+F10 is about to show them.
    /// </summary>
    public static class DialogScaler {
        // weak-keyed registry: no (un)registration has to be added to any OnShown, and closed forms disappear by themselves
        private static readonly ConditionalWeakTable<Form, State> _states = new ConditionalWeakTable<Form, State>();
        private static readonly ConditionalWeakTable<ToolStrip, ToolStripState> _toolStrips = new ConditionalWeakTable<ToolStrip, ToolStripState>();
        private static readonly ConditionalWeakTable<Control, object> _hookedControls = new ConditionalWeakTable<Control, object>();
        private static readonly HashSet<Form> _pending = new HashSet<Form>();
        private static readonly object _pendingLock = new object();
        private static bool _globalEventsHooked;
        private static bool _messageFilterAdded;
        private static int _uiThreadId = -1;

        private sealed class State {
            public double InitialDpi;
            public Size InitialSize;
            public double LastDpi;
            public double LastRelFont;
            public FormHook Hook;
        }

        private sealed class FormHook : NativeWindow {
            // Native window messages only; WM_DPICHANGED is 0x02E0 and
            // WM_DPICHANGED_AFTERPARENT is 0x02E3.
            private const int WM_SETTINGCHANGE = 0x001A;
            private const int WM_DISPLAYCHANGE = 0x007E;
            private const int WM_CONTEXTMENU = 0x007B;
            private const int WM_DPICHANGED = 0x02E0;
            private const int WM_DPICHANGED_AFTERPARENT = 0x02E3;

            internal Form Form;

            protected override void WndProc(ref Message m) {
                // The menu is prepared before base.WndProc, because the default handling is what
                // raises the Opening event and shows the menu.
                if (m.Msg == WM_CONTEXTMENU) PrepareContextMenuAtPoint(Form, m.LParam);
                base.WndProc(ref m);
                switch (m.Msg) {
                    case WM_SETTINGCHANGE:
                    case WM_DISPLAYCHANGE:
                        // Do not run WinForms/system-metrics scaling directly from the
                        // native message handler. SystemInformation can call back into
                        // WindowsFormsUtils.SetCachedTextBoxInfo while a text box is
                        // receiving its own setting/display message, and that cache is
                        // intentionally not reentrant. Queue the same update instead.
                        ScheduleSystemRefresh(Form);
                        break;
                    case WM_DPICHANGED:
                    case WM_DPICHANGED_AFTERPARENT:
                        ScheduleApply(Form);
                        break;
                }
            }
        }

        private sealed class ToolStripState {
            public double LastGeometry;
            public double LastFont;
            public bool HooksReady;
            public double LastDpi;
        }

        private const int WM_DPICHANGED = 0x02E0;
        private const int WM_DPICHANGED_AFTERPARENT = 0x02E3;
        private const int WM_SETTINGCHANGE = 0x001A;
        private const int WM_DISPLAYCHANGE = 0x007E;
        private const int WM_THEMECHANGED = 0x031A;
        private const int WM_CONTEXTMENU = 0x007B;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_KEYDOWN = 0x0100;
        private const int VK_APPS = 0x5D;
        private const int VK_F10 = 0x79;

        private struct POINT {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(POINT point);

        [DllImport("user32.dll")]
        private static extern int GetMessagePos();

        private sealed class ScalerMessageFilter : IMessageFilter {
            public bool PreFilterMessage(ref Message m) {
                switch (m.Msg) {
                    case WM_DPICHANGED:
                    case WM_DPICHANGED_AFTERPARENT:
                        // Scheduled rather than immediate: DialogScaler.Apply is still the
                        // only Scale/AutoScaleDimensions caller for registered forms.
                        ScheduleForWindow(m.HWnd);
                        break;
                    case WM_SETTINGCHANGE:
                    case WM_DISPLAYCHANGE:
                    case WM_THEMECHANGED:
                        RefreshFromSystemSettings();
                        break;
                    case WM_RBUTTONUP:
                        PrepareMenuUnderCursor(null);
                        break;
                    case WM_CONTEXTMENU:
                        // The low and high words are cast through short so that negative screen
                        // coordinates on monitors left of or above the primary one keep their
                        // sign; -1/-1 marks a keyboard-invoked menu.
                        long lm = m.LParam.ToInt64();
                        int xc = (short)(lm & 0xFFFFL);
                        int yc = (short)((lm >> 16) & 0xFFFFL);
                        // A keyboard request has no position, so the focused control of the active
                        // form is used instead.
                        if (xc == -1 && yc == -1) PrepareMenuForFocusedControl();
                        else PrepareMenuUnderCursor(new Point(xc, yc));
                        break;
                    case WM_KEYDOWN:
                        if ((int)m.WParam == VK_APPS ||
                            ((int)m.WParam == VK_F10 && (Control.ModifierKeys & Keys.Shift) == Keys.Shift))
                            PrepareMenuForFocusedControl();
                        break;
                }
                // Returning false lets every message reach its window; the filter only watches.
                return false;
            }
        }

        /// <param name="form">Form whose current Font/ClientSize is the initial unscaled reference.</param>
        public static void Register(Form form) {
            if (form == null) return;
            // The thread of the first registration is taken as the UI thread; RunOnUi compares
            // against it and posts from any other thread.
            if (_uiThreadId < 0) _uiThreadId = Thread.CurrentThread.ManagedThreadId;
            State existing;
            // A second Register call for the same form does nothing, so the reference DPI and size
            // stay those of the first call.
            if (_states.TryGetValue(form, out existing)) return;
            // Measure the reference DPI and client size once.
            State state = new State();
            state.InitialDpi = UiScale.DpiOf(form);
            if (state.InitialDpi <= 0) state.InitialDpi = UiScale.SystemDensity;
            // ClientSize at registration is the unscaled reference that MaxScaleToFitScreen
            // measures the cap against.
            state.InitialSize = form.ClientSize;
            _states.Add(form, state);

            form.HandleCreated += Form_HandleCreated;
            form.Load += Form_Load;
            if (HasDpiEvents) HookDpiEvents(form, true);
            form.FormClosed += Form_FormClosed;
            form.Activated += Form_Activated;
            HookControlTreeEvents(form);
            HookGlobalEvents();
        }

        public static void Apply(Form form) {
            Apply(form, false);
        }

        public static void ApplyToAll() {
            FormCollection forms = Application.OpenForms;
            for (int i = forms.Count - 1; i >= 0; i--) {
                Form f = forms[i];
                if (f == null || f.IsDisposed) continue;
                Apply(f);
            }
        }

        /// <summary>Geometry scale applied to the form since registration; 1 before the first pass.</summary>
        public static double GetAppliedScale(Form form) {
            State st;
            if (form == null || !_states.TryGetValue(form, out st) || st.LastDpi <= 0 || st.InitialDpi <= 0) return 1.0;
            return st.LastDpi / st.InitialDpi * st.LastRelFont;
        }

        public static bool IsRegistered(Form form) {
            State st;
            return form != null && _states.TryGetValue(form, out st);
        }

        private static void Form_HandleCreated(object sender, EventArgs e) {
            Form f = (Form)sender;
            State state;
            // The hook is attached only once per State, even if the handle is recreated; Apply
            // still runs on every HandleCreated.
            if (_states.TryGetValue(f, out state) && state.Hook == null) {
                try {
                    FormHook hook = new FormHook();
                    hook.Form = f;
                    // Attach to the native handle so the DPI messages are seen;
                    // FormClosed releases it again.
                    hook.AssignHandle(f.Handle);
                    state.Hook = hook;
                } catch (Exception ex) {
                    UILog.Log("DialogScaler: hook error: " + ex.Message);
                }
            }
            // Forced because a new handle may sit on a different monitor while the stored factors
            // still match the old one.
            Apply(f, true);
        }

        private static void Form_Load(object sender, EventArgs e) {
            Apply((Form)sender);
        }

        // Mono's WinForms has no DpiChanged events (the FormHook sees the same DPI messages), so
        // they are named only in a method that runs where the runtime has them.
        static readonly bool HasDpiEvents = typeof(Form).GetEvent("DpiChanged") != null;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void HookDpiEvents(Form form, bool on) {
            if (on) {
                form.DpiChanged += new DpiChangedEventHandler(Form_DpiChanged);
                form.DpiChangedAfterParent += new EventHandler(Form_DpiChangedAfterParent);
            } else {
                form.DpiChanged -= new DpiChangedEventHandler(Form_DpiChanged);
                form.DpiChangedAfterParent -= new EventHandler(Form_DpiChangedAfterParent);
            }
        }

        private static void Form_DpiChanged(object sender, DpiChangedEventArgs e) {
            ScheduleApply((Form)sender);
        }

        private static void Form_DpiChangedAfterParent(object sender, EventArgs e) {
            Apply((Form)sender, true);
        }

        private static void Form_ControlAdded(object sender, ControlEventArgs e) {
            if (e == null || e.Control == null) return;
            Control parent = sender as Control;
            Form form = parent != null ? parent.FindForm() : null;
            if (form == null) return;
            State state;
            if (!_states.TryGetValue(form, out state)) return;
            HookControlTreeEvents(e.Control);
            // Until the first Apply has set LastDpi, added strips are left to that Apply, so they
            // are not scaled twice.
            if (state.LastDpi > 0) ScaleAddedToolStrips(e.Control, form);
            PrepareMenusInTree(e.Control, form);
        }

        private static void Form_Activated(object sender, EventArgs e) {
            Form form = (Form)sender;
            State state;
            if (!_states.TryGetValue(form, out state)) return;
            // Right-click context menus are prepared before their Opening event.
            PrepareMenusInTree(form, form);
        }

        private static void Form_FormClosed(object sender, FormClosedEventArgs e) {
            Form form = (Form)sender;
            form.HandleCreated -= Form_HandleCreated;
            form.Load -= Form_Load;
            if (HasDpiEvents) HookDpiEvents(form, false);
            form.FormClosed -= Form_FormClosed;
            form.ControlAdded -= Form_ControlAdded;
            form.Activated -= Form_Activated;

            State st;
            if (_states.TryGetValue(form, out st)) {
                if (st.Hook != null) {
                    try { st.Hook.ReleaseHandle(); } catch { }
                    st.Hook = null;
                }
            }

            // The form key is dropped right away instead of waiting for collection, so a reopened
            // or reused instance can be registered again.
            _states.Remove(form);
            // A BeginInvoke still queued for this form finds it unregistered; Apply then returns
            // at the registry check.
            lock (_pendingLock) { _pending.Remove(form); }
        }

        private static void Apply(Form form, bool force) {
            if (form == null || form.IsDisposed || !form.IsHandleCreated) return;
            State state;
            if (!_states.TryGetValue(form, out state)) return;

            // First pass: start from the DPI measured at registration.
            if (state.LastDpi <= 0d) {
                state.LastDpi = state.InitialDpi > 0 ? state.InitialDpi : UiScale.SystemDensity;
                state.LastRelFont = 1.0;
            }

            // Scale only the delta against the values applied last time.
            double dpiFactor = UiScale.DpiOf(form);
            double relFactor = UiScale.RelFontFactor(form);
            double dpiK = dpiFactor / state.LastDpi;
            double fontK = relFactor / state.LastRelFont;
            // Geometry follows both changes together. Example: moving from 1.0 to 1.5 DPI with an
            // unchanged font gives k = 1.5; a later font change from 1.0 to 1.25 on the same
            // monitor gives k = 1.25.
            double k = dpiK * fontK;

            // Cap the factor so the scaled form still fits the working area of its screen.
            double maxFit = MaxScaleToFitScreen(form, state);
            double applied = state.LastDpi / state.InitialDpi * state.LastRelFont;
            if (maxFit > 0 && k > 1 && applied * k > maxFit) {
                k = Math.Max(1.0, maxFit / applied);
                // When the cap applies, the DPI part of the change is kept and only the font part
                // shrinks. Example: dpiK 1.5, fontK 1.2 gives k 1.8; with maxFit 1.6, k becomes
                // 1.6 and fontK becomes 1.6 / 1.5 ≈ 1.067.
                fontK = dpiK > 1e-4 ? k / dpiK : k;
            }
            bool needFont = Math.Abs(fontK - 1.0) > 5e-4;
            bool needGeo = Math.Abs(k - 1.0) > 5e-4;
            if (!force && !needFont && !needGeo) return;
            // This check comes after the force test on purpose: a forced pass with an unreadable
            // DPI or font factor still leaves LastDpi and LastRelFont as they were, so the next
            // valid pass scales the full delta.
            if (dpiFactor <= 0 || relFactor <= 0) return;

            SizeF f = new SizeF((float)k, (float)k);
            form.SuspendLayout();
            try {
                // Control.Scale scales positions, sizes and child controls, but not fonts,
                // ListView columns or strip image sizes; the following steps handle those.
                if (needGeo) form.Scale(f);
                // A DPI change alone still matters for fonts in pixel units, which Control.Scale
                // and the point-based factor do not follow.
                if (needFont || Math.Abs(dpiK - 1.0) > 5e-4) ScaleFormFont(form, fontK, dpiK);
                if (needGeo) {
                    ScaleExtras(form, k, fontK, dpiK);
                }
                // Detached tool strips like context menus are found by reflection
                // because Form.Components is protected: their ItemAdded/Opening hooks
                // scale lazily.
                if (needGeo || force) {
                    HookToolStripsInTree(form);
                    ScaleDetachedToolStrips(form, k);
                }
                // The baseline is updated only after every step succeeded; if one throws, the
                // catch below skips this and the next pass scales the same delta again.
                state.LastDpi = dpiFactor;
                state.LastRelFont = state.LastRelFont * fontK;
            } catch (Exception ex) {
                // never break OnShown & Co
                UILog.Log("DialogScaler.Apply error: " + ex.Message);
            } finally {
                form.ResumeLayout(true);
            }
        }

        // Largest factor at which InitialSize still fits the working area of the
        // form's screen, with a small margin; never below 1.
        private static double MaxScaleToFitScreen(Form form, State state) {
            try {
                Size init = state.InitialSize;
                // Returning 0 disables the cap in Apply, since only a positive maxFit is compared.
                if (init.Width <= 0 || init.Height <= 0) return 0;
                Screen s = Screen.FromControl(form);
                Rectangle wa = s.WorkingArea;
                double kw = (double)wa.Width / init.Width;
                double kh = (double)wa.Height / init.Height;
                // Example: a 96 DPI working area of 1920x1040 and an initial client size of
                // 800x600 give min(2.4, 1.733) × 0.98 ≈ 1.699.
                double k = Math.Min(kw, kh) * 0.98;
                // A form already larger than its screen is never shrunk by the cap; it just stops
                // growing.
                if (k < 1) k = 1;
                return k;
            } catch {
                return 0;
            }
        }

        // Pixel fonts follow the DPI change too; point fonts only the relative font factor.
        private static void ScaleFormFont(Form form, double fontK, double dpiK) {
            Font source = form.Font;
            if (source == null) return;
            // Example: with fontK 1.0 and dpiK 1.5 a 12 px font becomes 18 px while a 9 pt font
            // stays at 9 pt.
            double scale = source.Unit == GraphicsUnit.Pixel ? fontK * dpiK : fontK;
            Font target = UiScale.ScaleFont(source, scale);
            // ScaleFont may hand back the same instance when nothing changes; assigning it again
            // would raise FontChanged and a layout pass for nothing.
            if (!ReferenceEquals(target, source))
                form.Font = target;
        }

        // ListView column widths and ToolStrips are not covered by Control.Scale,
        // so scale them for the whole control tree.
        private static void ScaleExtras(Control control, double geometryK, double fontK, double dpiK) {
            ListView lv = control as ListView;
            if (lv != null) {
                for (int i = 0; i < lv.Columns.Count; i++) {
                    ColumnHeader col = lv.Columns[i];
                    col.Width = Scale(col.Width, geometryK);
                }
            }

            ToolStrip ts = control as ToolStrip;
            if (ts != null)
                ScaleToolStrip(ts, geometryK, false, fontK, dpiK);

            for (int j = 0; j < control.Controls.Count; j++)
                ScaleExtras(control.Controls[j], geometryK, fontK, dpiK);
        }

        private static void ScaleToolStrip(ToolStrip toolStrip, double geometryK, bool scalePadding,
                double fontK, double dpiK) {
            if (toolStrip == null) return;
            // A ToolStrip owns its font independently of the parent Form.
            if (Math.Abs(fontK - 1.0) > 5e-4 || Math.Abs(dpiK - 1.0) > 5e-4) {
                Font src = toolStrip.Font;
                if (src != null) {
                    double sk = src.Unit == GraphicsUnit.Pixel ? fontK * dpiK : fontK;
                    Font dst = UiScale.ScaleFont(src, sk);
                    if (!ReferenceEquals(dst, src)) toolStrip.Font = dst;
                }
            }
            // Padding, Margin and MinimumSize only where Scale() does not handle the strip.
            if (scalePadding) {
                toolStrip.Padding = Scale(toolStrip.Padding, geometryK);
                toolStrip.Margin = Scale(toolStrip.Margin, geometryK);
                ToolStripDropDown dropDown = toolStrip as ToolStripDropDown;
                if (dropDown != null) dropDown.MinimumSize = Scale(dropDown.MinimumSize, geometryK);
            }
            // ImageScalingSize is scaled for every strip, attached or detached, because
            // Control.Scale leaves it alone.
            toolStrip.ImageScalingSize = Scale(toolStrip.ImageScalingSize, geometryK);
            ScaleToolStripItems(toolStrip.Items, geometryK);
        }

        private static void ScaleToolStripItems(ToolStripItemCollection items, double k) {
            if (items == null) return;
            for (int i = 0; i < items.Count; i++) ScaleToolStripItem(items[i], k);
        }

        private static void ScaleToolStripItem(ToolStripItem item, double k) {
            if (item == null) return;
            // Auto-sized items get their size from font and image, so only fixed sizes are scaled.
            if (!item.AutoSize) item.Size = Scale(item.Size, k);
            item.Margin = Scale(item.Margin, k);
        }

        // Components of the form without a native Components/Container accessor
        // are still reachable through their instance fields.
        private static void ScaleDetachedToolStrips(Form form, double k) {
            if (form == null) return;
            foreach (object component in GetFormComponents(form)) {
                ToolStrip toolStrip = component as ToolStrip;
                if (toolStrip == null) continue;
                // Attached strips are scaled together with the form; only detached
                // strips (context menus and the like) are prepared here.
                if (toolStrip.FindForm() != null) continue;
                PrepareToolStrip(toolStrip, form);
            }
        }

        // Subscribe item/Opening hooks on ToolStrip-derived controls of the tree.
        private static void HookToolStripsInTree(Control control) {
            if (control == null) return;
            ToolStrip ts = control as ToolStrip;
            if (ts != null) EnsureToolStripHooks(ts);
            for (int i = 0; i < control.Controls.Count; i++) HookToolStripsInTree(control.Controls[i]);
        }

        /// <summary>
        /// Scale a ToolStrip to the DPI at the cursor and the current font factor.
        /// Public for dialogs that rebuild a ContextMenuStrip immediately before Show.
        /// </summary>
        public static void PrepareToolStrip(ToolStrip toolStrip) {
            PrepareToolStrip(toolStrip, null);
        }

        /// <summary>
        /// Scale a ToolStrip to the DPI of the given control, or of the monitor under the
        /// cursor when no control is given. Strips owned by an unregistered form are left
        /// untouched.
        /// </summary>
        public static void PrepareToolStrip(ToolStrip toolStrip, Control context) {
            if (toolStrip == null || toolStrip.IsDisposed) return;
            Form owner = context != null ? context.FindForm() : toolStrip.FindForm();
            // A strip owned by a form that was never registered is left alone; one with no owner
            // at all is still scaled.
            if (owner != null && !IsRegistered(owner)) return;

            double relFont = UiScale.RelFontFactor();
            double dpi = context != null ? UiScale.DpiOf(context) : DpiAtCursor();
            // Fall back to the system density when no DPI could be measured.
            if (dpi <= 0) dpi = UiScale.SystemDensity;
            // The geometry factor is the product of the font factor and the DPI, the same
            // combination Apply uses for forms.
            ApplyToolStrip(toolStrip, relFont * dpi, relFont, dpi);
        }

        private static void ApplyToolStrip(ToolStrip toolStrip,
                double geometry, double font, double dpi) {
            if (toolStrip == null || toolStrip.IsDisposed) return;
            if (geometry <= 0 || font <= 0) return;
            ToolStripState state = _toolStrips.GetOrCreateValue(toolStrip);
            // On the first call there is no baseline, so the whole absolute factor is applied as
            // if the strip had been built at factor 1.0. Example: relFont 1.0 at 1.5 DPI scales a
            // fresh strip by 1.5.
            double geometryDelta = state.LastGeometry > 0 ? geometry / state.LastGeometry : geometry;
            double fontDelta = state.LastFont > 0 ? font / state.LastFont : font;
            // DPI starts at 1.0 on the first call because the geometry delta already carries the
            // DPI; using dpi here as well would double-scale pixel fonts.
            double dpiDelta = state.LastDpi > 0 && dpi > 0 ? dpi / state.LastDpi : 1.0;
            // Attached strips get their font from the owner form; only detached strips
            // follow font and DPI changes here.
            bool attached = toolStrip.FindForm() != null;
            try {
                // Attached strips still get their geometry delta, but font and DPI stay at 1.0
                // because the form's own font pass already covers them.
                double fontFactor = attached ? 1.0 : fontDelta;
                double dpiFactor = attached ? 1.0 : dpiDelta;
                if (Math.Abs(geometryDelta - 1.0) > 5e-4 || Math.Abs(fontFactor - 1.0) > 5e-4
                        || Math.Abs(dpiFactor - 1.0) > 5e-4)
                    ScaleToolStrip(toolStrip, geometryDelta, true, fontFactor, dpiFactor);
            } catch (Exception ex) {
                UILog.Log("DialogScaler.ApplyToolStrip error: " + ex.Message);
            }
            // The baseline is stored even if scaling threw, so a failing strip is not scaled again
            // by the same factor on every opening.
            state.LastGeometry = geometry;
            state.LastFont = font;
            state.LastDpi = dpi;
            EnsureToolStripHooks(toolStrip);
        }

        private static void EnsureToolStripHooks(ToolStrip toolStrip) {
            if (toolStrip == null || toolStrip.IsDisposed) return;
            ToolStripState state = _toolStrips.GetOrCreateValue(toolStrip);
            // Set before subscribing, so hooking a nested dropdown that refers back to this strip
            // cannot subscribe twice.
            if (state.HooksReady) return;
            state.HooksReady = true;
            toolStrip.ItemAdded += ToolStrip_ItemAdded;
            ToolStripDropDown dropDown = toolStrip as ToolStripDropDown;
            if (dropDown != null) dropDown.Opening += ToolStripDropDown_Opening;
            for (int i = 0; i < toolStrip.Items.Count; i++) HookDropDownOf(toolStrip.Items[i]);
        }

        private static void ToolStrip_ItemAdded(object sender, ToolStripItemEventArgs e) {
            if (e == null || e.Item == null) return;
            ToolStrip toolStrip = sender as ToolStrip;
            if (toolStrip == null) return;
            double geometry;
            if (toolStrip.FindForm() != null) {
                // Bring the new item to the geometry factor of the owning form.
                geometry = UiScale.GeometryFactor(toolStrip);
            } else {
                ToolStripState state = _toolStrips.GetOrCreateValue(toolStrip);
                // A detached strip that has not been prepared yet falls back to the global
                // geometry factor for its new items.
                geometry = state.LastGeometry > 0 ? state.LastGeometry : UiScale.GeometryFactor();
            }
            ScaleToolStripItem(e.Item, geometry);
            HookDropDownOf(e.Item);
        }

        private static void ToolStripDropDown_Opening(object sender, CancelEventArgs e) {
            ToolStripDropDown dropDown = sender as ToolStripDropDown;
            if (dropDown == null) return;
            double relFont = UiScale.RelFontFactor();
            double dpi = DpiAtCursor();
            // Unlike PrepareToolStrip there is no fallback here: without a readable DPI the menu
            // opens with its previous scaling.
            if (dpi <= 0) return;
            ApplyToolStrip(dropDown, relFont * dpi, relFont, dpi);
        }

        private static void HookDropDownOf(ToolStripItem item) {
            ToolStripDropDownItem ddi = item as ToolStripDropDownItem;
            if (ddi == null) return;
            try {
                ToolStripDropDown dd = ddi.DropDown;
                if (dd != null) EnsureToolStripHooks(dd);
            } catch { }
        }

        private static double DpiAtCursor() {
            try {
                // Menus open where the cursor is, so they follow that monitor's DPI rather than
                // the owner form's. 96 DPI counts as 1.0.
                return Screen.FromPoint(Cursor.Position).GetDpi() / (double)UiScale.DesignDpi;
            } catch {
                return UiScale.SystemDensity;
            }
        }


        private static void HookControlTreeEvents(Control control) {
            if (control == null) return;
            object hooked;
            // Each control gets only one ControlAdded handler, however often its subtree is walked
            // again.
            if (_hookedControls.TryGetValue(control, out hooked)) return;
            _hookedControls.Add(control, null);
            control.ControlAdded += Form_ControlAdded;
            for (int i = 0; i < control.Controls.Count; i++) HookControlTreeEvents(control.Controls[i]);
        }

        // Covers chrome which is built or replaced after Register and therefore
        // never reaches Load/DpiChanged.
        private static void ScaleAddedToolStrips(Control control, Form form) {
            if (control == null || form == null) return;
            ToolStrip ts = control as ToolStrip;
            if (ts != null) {
                if (ts.FindForm() != null) {
                    // An attached strip is brought to the form's current geometry and font factor.
                    ScaleToolStrip(ts, UiScale.GeometryFactor(form), true, UiScale.RelFontFactor(form), 1.0);
                    EnsureToolStripHooks(ts);
                } else {
                    PrepareToolStrip(ts, form);
                }
            }
            for (int i = 0; i < control.Controls.Count; i++) ScaleAddedToolStrips(control.Controls[i], form);
        }

        private static void PrepareMenusInTree(Control control, Form form) {
            if (control == null || form == null) return;
            ContextMenuStrip menu = control.ContextMenuStrip;
            if (menu != null) PrepareToolStrip(menu, form);
            for (int i = 0; i < control.Controls.Count; i++) PrepareMenusInTree(control.Controls[i], form);
        }

        private static void PrepareContextMenuAtPoint(Form form, IntPtr lParam) {
            if (form == null) return;
            try {
                long raw = lParam.ToInt64();
                int x = (short)(raw & 0xFFFF);
                int y = (short)((raw >> 16) & 0xFFFF);
                // Keyboard invocation reports -1/-1: prepare the focused control, not
                // every button in the form.
                if (x == -1 && y == -1) {
                    Control focused = form.ActiveControl;
                    ContainerControl focusedContainer = focused as ContainerControl;
                    // Descend through nested containers to the innermost focused control, whose
                    // menu is the one a keyboard request would show.
                    while (focusedContainer != null && focusedContainer.ActiveControl != null) {
                        focused = focusedContainer.ActiveControl;
                        focusedContainer = focused as ContainerControl;
                    }
                    PrepareMenuForControl(focused, form);
                    return;
                }
                Point screenPoint = new Point(x, y);
                Control hit = form;
                // Walk down to the deepest child under the point; GetChildAtPoint returns the
                // control itself or null at the bottom.
                while (true) {
                    Point client = hit.PointToClient(screenPoint);
                    Control child = hit.GetChildAtPoint(client);
                    if (child == null || child == hit) break;
                    hit = child;
                }
                // Only the nearest menu up the parent chain is prepared, as that is the one the
                // click opens.
                for (Control c = hit; c != null; c = c.Parent) {
                    if (c.ContextMenuStrip != null) {
                        PrepareToolStrip(c.ContextMenuStrip, form);
                        break;
                    }
                }
                // The form's own menu is prepared as well, since a child without a menu of its own
                // passes the request to it.
                if (form.ContextMenuStrip != null) PrepareToolStrip(form.ContextMenuStrip, form);
            } catch (Exception ex) {
                UILog.Log("DialogScaler.PrepareContextMenu error: " + ex.Message);
            }
        }

        // Field values of the form and its base types, with IContainer fields
        // expanded to their components.
        private static IEnumerable<object> GetFormComponents(Form form) {
            // The walk stops at object and includes base types, because the designer's components
            // field and the menu fields can be declared on a base form.
            for (Type type = form.GetType();
                 type != null && type != typeof(object);
                 type = type.BaseType) {
                FieldInfo[] fields = type.GetFields(
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public |
                    BindingFlags.DeclaredOnly);
                for (int i = 0; i < fields.Length; i++) {
                    object value;
                    try {
                        // A field that cannot be read is skipped, so that one field does not end
                        // the search.
                        value = fields[i].GetValue(form);
                    } catch {
                        continue;
                    }
                    if (value == null) continue;
                    IContainer container = value as IContainer;
                    if (container != null) {
                        // IContainer fields are opened up so that components kept only in the
                        // designer container are found as well.
                        foreach (IComponent component in container.Components)
                            if (component != null) yield return component;
                    } else {
                        yield return value;
                    }
                }
            }
        }

        private static void HookGlobalEvents() {
            // Global hooks are added once per process, no matter how many forms register.
            if (_globalEventsHooked) return;
            _globalEventsHooked = true;
            try {
                SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
            } catch (Exception ex) {
                UILog.Log("DialogScaler: UserPreferenceChanged hook error: " + ex.Message);
            }
            try {
                SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
            } catch (Exception ex) {
                UILog.Log("DialogScaler: DisplaySettingsChanged hook error: " + ex.Message);
            }
            // Tracked apart from the events so that a failed AddMessageFilter is tried again,
            // while the other hooks stay single.
            if (!_messageFilterAdded) {
                try {
                    Application.AddMessageFilter(new ScalerMessageFilter());
                    _messageFilterAdded = true;
                } catch (Exception ex) {
                    UILog.Log("DialogScaler: AddMessageFilter error: " + ex.Message);
                }
            }
            try {
                UiScale.Changed += UiScale_Changed;
            } catch (Exception ex) {
                UILog.Log("DialogScaler: UiScale.Changed hook error: " + ex.Message);
            }
        }

        private static void UiScale_Changed(object sender, EventArgs e) {
            RunOnUi(ApplyToAll);
        }

        private static void ScheduleSystemRefresh(Form window) {
            if (window != null && window.IsHandleCreated) {
                try {
                    // BeginInvoke keeps system-size calculation outside the native
                    // text-box setting/display message currently being returned to.
                    window.BeginInvoke((MethodInvoker)delegate {
                        UiScale.RefreshFromSystem();
                        ApplyToAll();
                    });
                    return;
                } catch {
                }
            }
            // Without a live handle to post to, the refresh goes through RunOnUi instead.
            RefreshFromSystemSettings();
        }

        private static void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e) {
            // Only preference categories that can change fonts, metrics or theme trigger a
            // refresh.
            if (e.Category != UserPreferenceCategory.Accessibility &&
                e.Category != UserPreferenceCategory.Window &&
                e.Category != UserPreferenceCategory.General &&
                e.Category != UserPreferenceCategory.VisualStyle &&
                e.Category != UserPreferenceCategory.Color) return;
            RefreshFromSystemSettings();
        }

        private static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e) {
            RefreshFromSystemSettings();
        }

        private static void RefreshFromSystemSettings() {
            RunOnUi(delegate {
                UiScale.RefreshFromSystem();
                ApplyToAll();
            });
        }

        private static void RunOnUi(Action action) {
            try {
                if (_uiThreadId == Thread.CurrentThread.ManagedThreadId) {
                    action();
                    return;
                }
                // From another thread the work is posted to the first open form; with no open form
                // or no handle it is dropped.
                if (Application.OpenForms.Count > 0) {
                    Form w = Application.OpenForms[0];
                    if (w != null && w.IsHandleCreated) w.BeginInvoke(action);
                }
            } catch (Exception ex) {
                UILog.Log("DialogScaler.RunOnUi error: " + ex.Message);
            }
        }

        private static void PrepareMenuUnderCursor(Point? at) {
            try {
                // read here: user32's GetMessagePos, like WindowFromPoint, may be missing (Mono)
                Point position = at ?? GetMessageScreenPoint();
                POINT pt = new POINT();
                pt.X = position.X;
                pt.Y = position.Y;
                IntPtr hwnd = WindowFromPoint(pt);
                if (hwnd == IntPtr.Zero) return;
                Control control = Control.FromHandle(hwnd);
                // A native child window, such as the edit part of a combo box, has no Control of
                // its own, so its owning control is looked up instead.
                if (control == null) control = Control.FromChildHandle(hwnd);
                if (control == null) return;
                Form form = control.FindForm();
                State state;
                // Only controls on registered forms have their menus prepared.
                if (form == null || !_states.TryGetValue(form, out state)) return;
                PrepareMenuForControl(control, form);
            } catch { }
        }

        private static Point GetMessageScreenPoint() {
            int pos = GetMessagePos();
            // Same signed unpacking as for WM_CONTEXTMENU; GetMessagePos gives the cursor position
            // of the message being handled, not the current cursor.
            return new Point((short)(pos & 0xFFFF), (short)((pos >> 16) & 0xFFFF));
        }

        private static void PrepareMenuForFocusedControl() {
            try {
                Form form = Form.ActiveForm;
                State state;
                if (form == null || !_states.TryGetValue(form, out state)) return;
                Control focused = form.ActiveControl;
                ContainerControl focusedContainer = focused as ContainerControl;
                while (focusedContainer != null && focusedContainer.ActiveControl != null) {
                    focused = focusedContainer.ActiveControl;
                    focusedContainer = focused as ContainerControl;
                }
                if (focused != null) PrepareMenuForControl(focused, form);
            } catch { }
        }

        private static void PrepareMenuForControl(Control control, Form form) {
            for (Control c = control; c != null; c = c.Parent) {
                if (c.ContextMenuStrip != null) {
                    PrepareToolStrip(c.ContextMenuStrip, form);
                    return;
                }
            }
            if (form != null && form.ContextMenuStrip != null) PrepareToolStrip(form.ContextMenuStrip, form);
        }

        private static void ScheduleForWindow(IntPtr hwnd) {
            if (hwnd == IntPtr.Zero) return;
            Control control = null;
            try {
                control = Control.FromHandle(hwnd);
            } catch { }
            if (control == null) return;
            Form form = control as Form;
            if (form == null) form = control.FindForm();
            if (form == null) return;
            ScheduleApply(form);
        }

        // Coalesce the DPI messages per form and apply them on a later message loop turn.
        private static void ScheduleApply(Form form) {
            if (form == null || form.IsDisposed || !form.IsHandleCreated) return;
            lock (_pendingLock) {
                // A second DPI message for the same form before the posted call runs does not post
                // again.
                if (_pending.Contains(form)) return;
                _pending.Add(form);
            }
            // BeginInvoke posts a separate turn after the SetBounds/DeferWindowPos
            // pass has released; the dedupe above coalesces the messages for one window.
            try {
                form.BeginInvoke((MethodInvoker)delegate {
                    // The form is removed from the pending set before the work starts, so a DPI
                    // message raised while it runs schedules one more pass instead of being lost.
                    lock (_pendingLock) { _pending.Remove(form); }
                    // System metrics are read again before the forced Apply, so the pass uses the
                    // DPI that caused the message.
                    UiScale.RefreshFromSystem();
                    Apply(form, true);
                });
            } catch {
                // If BeginInvoke throws, the entry is removed again; otherwise the form would stay
                // pending and no later message could schedule it.
                lock (_pendingLock) { _pending.Remove(form); }
            }
        }

        private static int Scale(int value, double k) {
            // Zero stays zero and any positive value stays at least 1 pixel, so scaling down never
            // collapses a margin or column to nothing. Example: 1 × 0.4 would round to 0 but
            // returns 1.
            if (value == 0) return 0;
            int nv = UiScale.Round(value * k);
            if (value > 0 && nv < 1) nv = 1;
            return nv;
        }

        private static Size Scale(Size value, double k) {
            // Example: Size(0,0) would otherwise become 1x1 through the minimum of one pixel in
            // the int overload.
            if (value.IsEmpty) return value;    // MinimumSize/MaximumSize "none" is Size(0,0), and rounding would othewise invent a 1x1 bound
            return new Size(Scale(value.Width, k), Scale(value.Height, k));
        }

        private static Padding Scale(Padding value, double k) {
            return new Padding(Scale(value.Left, k), Scale(value.Top, k), Scale(value.Right, k), Scale(value.Bottom, k));
        }
    }
}

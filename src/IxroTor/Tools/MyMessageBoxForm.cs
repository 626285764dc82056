/*
 * Builds and runs a modal message box that mirrors the standard Windows one, with optional icon,
 * localized button captions, help and keyboard shortcuts. The constructor stores the options and
 * calls CreateContent, which creates the label, the optional icon box and the buttons; their sizes
 * and positions are computed only in OnLoad by LayoutDialog, which then re-centres the form.
 * OnShown plays the matching system sound once and focuses the default button. Buttons close the
 * form through OnButtonClick using the DialogResult kept in each button's Tag, while Escape, the
 * close box and Alt+F4 fall back to GetEscapeResult.
 */
using CPC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace IxroTor.Tools
{
    internal sealed class MyMessageBoxForm : NotMainBaseForm
    {
        /// <summary>
        /// Standard Windows help message, posted to the owner window by SendHelpRequest.
        /// </summary>
        private const int WM_HELP = 0x0053;
        /// <summary>
        /// String resource ids passed to LoadString against user32.dll when no localized caption is
        /// found; see SystemButtonText.
        /// </summary>
        private const uint IDS_OK = 800;
        private const uint IDS_CANCEL = 801;
        private const uint IDS_ABORT = 802;
        private const uint IDS_RETRY = 803;
        private const uint IDS_IGNORE = 804;
        private const uint IDS_YES = 805;
        private const uint IDS_NO = 806;
        private const uint IDS_HELP = 808;

        private readonly string _messageText;
        private readonly MessageBoxIcon _icon;
        private readonly MessageBoxButtons _buttons;
        private readonly MessageBoxDefaultButton _defaultButton;
        private readonly MessageBoxOptions _options;

        private readonly string _helpFilePath;
        /// <summary>
        /// Nullable so that "no navigator given" is distinguishable from any real HelpNavigator
        /// value; OnHelpClick tests HasValue.
        /// </summary>
        private readonly HelpNavigator? _navigator;
        private readonly object _helpParam;
        private readonly string _helpKeyword;
        private readonly bool _displayHelpButton;
        private readonly IWin32Window _ownerWindow;

        /// <summary>
        /// Holds the dialog buttons in creation order, which is also their left-to-right layout
        /// order and the order GetDefaultIndex indexes into; the help button, when present, is
        /// appended last.
        /// </summary>
        private readonly List<Button> _buttonList = new List<Button>();
        private Button _defaultButtonControl;
        private Button _helpButton;
        private Label _textLabel;
        private PictureBox _iconBox;
        /// <summary>
        /// Bitmap owned by this form, created lazily in LayoutDialog and released in Dispose.
        /// </summary>
        private Image _iconImage;
        /// <summary>
        /// Guards PlaySound so the sound is heard only on the first OnShown.
        /// </summary>
        private bool _soundPlayed;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int LoadString(IntPtr hInstance, uint uID, StringBuilder lpBuffer, int nBufferMax);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        public MyMessageBoxForm(
            string text,
            string caption,
            MessageBoxButtons buttons,
            MessageBoxIcon icon,
            MessageBoxDefaultButton defaultButton,
            MessageBoxOptions options,
            string helpFilePath,
            HelpNavigator? navigator,
            object helpParam,
            string helpKeyword,
            bool displayHelpButton,
            IWin32Window ownerWindow)
        {
            // Null text or caption becomes an empty string so measurement, the label and Ctrl+C
            // never see null.
            _messageText = text ?? string.Empty;
            _icon = icon;
            _buttons = buttons;
            _defaultButton = defaultButton;
            _options = options;

            _helpFilePath = helpFilePath;
            _navigator = navigator;
            _helpParam = helpParam;
            _helpKeyword = helpKeyword;
            _displayHelpButton = displayHelpButton;
            _ownerWindow = ownerWindow;

            Text = caption ?? string.Empty;
            // Set before CreateContent so the child controls are created under the message box
            // font, which LayoutDialog also measures with.
            Font = SystemFonts.MessageBoxFont;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            // The chosen mode is read again in OnLoad, which re-centres after LayoutDialog has
            // changed ClientSize.
            StartPosition = ownerWindow != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            // Lets OnKeyDown see Escape, Ctrl+C and F1 even while a button has focus.
            KeyPreview = true;

            if ((options & MessageBoxOptions.RtlReading) != 0)
            {
                RightToLeft = RightToLeft.Yes;
                RightToLeftLayout = true;
            }

            // Controls are created here but not sized; layout waits for OnLoad so scaling and the
            // screen work area can be queried.
            CreateContent();
        }

        protected override bool UseDialogPositionStore
        {
            get { return false; }
        }

        /// <summary>
        /// The DialogResult is kept in Tag for OnButtonClick to read back; UseMnemonic lets an
        /// ampersand in a caption act as an access key.
        /// </summary>
        private Button CreateButton(string caption, DialogResult result, EventHandler click)
        {
            Button b = new Button();
            b.Text = caption;
            b.Tag = result;
            b.UseMnemonic = true;
            b.Click += click;
            Controls.Add(b);
            _buttonList.Add(b);
            return b;
        }

        private void CreateContent()
        {
            _textLabel = new Label();
            _textLabel.AutoSize = false;
            _textLabel.UseMnemonic = false;
            _textLabel.BackColor = Color.Transparent;
            _textLabel.Text = _messageText;
            _textLabel.TextAlign = (_options & MessageBoxOptions.RightAlign) != 0
                ? ContentAlignment.TopRight
                : ContentAlignment.TopLeft;
            Controls.Add(_textLabel);

            // No icon box is created for MessageBoxIcon.None or any value GetIcon does not map,
            // and LayoutDialog then reserves no icon column.
            if (GetIcon(_icon) != null)
            {
                _iconBox = new PictureBox();
                _iconBox.BackColor = Color.Transparent;
                _iconBox.SizeMode = PictureBoxSizeMode.Zoom;
                Controls.Add(_iconBox);
            }

            switch (_buttons)
            {
                case MessageBoxButtons.OK:
                    CreateButton(SystemButtonText(IDS_OK, "Button_OK", "OK"), DialogResult.OK, OnButtonClick);
                    break;
                case MessageBoxButtons.OKCancel:
                    CreateButton(SystemButtonText(IDS_OK, "Button_OK", "OK"), DialogResult.OK, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_CANCEL, "Button_Cancel", "Cancel"), DialogResult.Cancel, OnButtonClick);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    CreateButton(SystemButtonText(IDS_ABORT, "Button_Abort", "Abort"), DialogResult.Abort, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_RETRY, "Button_Retry", "Retry"), DialogResult.Retry, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_IGNORE, "Button_Ignore", "Ignore"), DialogResult.Ignore, OnButtonClick);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    CreateButton(SystemButtonText(IDS_YES, "Button_Yes", "Yes"), DialogResult.Yes, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_NO, "Button_No", "No"), DialogResult.No, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_CANCEL, "Button_Cancel", "Cancel"), DialogResult.Cancel, OnButtonClick);
                    break;
                case MessageBoxButtons.YesNo:
                    CreateButton(SystemButtonText(IDS_YES, "Button_Yes", "Yes"), DialogResult.Yes, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_NO, "Button_No", "No"), DialogResult.No, OnButtonClick);
                    break;
                case MessageBoxButtons.RetryCancel:
                    CreateButton(SystemButtonText(IDS_RETRY, "Button_Retry", "Retry"), DialogResult.Retry, OnButtonClick);
                    CreateButton(SystemButtonText(IDS_CANCEL, "Button_Cancel", "Cancel"), DialogResult.Cancel, OnButtonClick);
                    break;
                // Any unrecognised button set falls back to a single OK button, so _buttonList
                // always holds at least one button before the default is picked.
                default:
                    CreateButton(SystemButtonText(IDS_OK, "Button_OK", "OK"), DialogResult.OK, OnButtonClick);
                    break;
            }

            // The default is chosen before the help button is added, so Help can never become the
            // default or AcceptButton.
            int defaultIndex = GetDefaultIndex(_defaultButton, _buttonList.Count);
            _defaultButtonControl = _buttonList[defaultIndex];
            AcceptButton = _defaultButtonControl;

            // A help button appears when asked for explicitly or whenever a help file path is
            // supplied; its result is None and its click runs OnHelpClick, so it does not close
            // the dialog.
            if (_displayHelpButton || !string.IsNullOrEmpty(_helpFilePath))
                _helpButton = CreateButton(SystemButtonText(IDS_HELP, "Help", "Help"), DialogResult.None, OnHelpClick);
        }

        /// <summary>
        /// Maps Button1..Button3 to indexes 0..2 and clamps to the last button; for example Button3
        /// with YesNo gives 2, clamped to 1 (No). Unlisted values give 0, and a count of zero
        /// returns 0.
        /// </summary>
        private static int GetDefaultIndex(MessageBoxDefaultButton button, int count)
        {
            if (count <= 0) return 0;
            int result = 0;
            switch (button)
            {
                case MessageBoxDefaultButton.Button1: result = 0; break;
                case MessageBoxDefaultButton.Button2: result = 1; break;
                case MessageBoxDefaultButton.Button3: result = 2; break;
            }
            if (result >= count) result = count - 1;
            return result;
        }

        /// <summary>
        /// Returns a localized string only when the lookup succeeds and the result is non-empty and
        /// does not begin with '#'; any exception is swallowed and treated as not found.
        /// </summary>
        private static string LocOrNull(string key)
        {
            try
            {
                string s = Loc.g.GetString(key);
                if (!string.IsNullOrEmpty(s) && s[0] != '#') return s;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Resolves a caption in three stages: localization by key, then the string table of
        /// user32.dll by resource id into a 256-character buffer, then the literal fallback.
        /// Failures at each stage simply move on to the next.
        /// </summary>
        private static string SystemButtonText(uint id, string localizationKey, string fallback)
        {
            string v = LocOrNull(localizationKey);
            if (v != null) return v;

            try
            {
                IntPtr module = GetModuleHandle("user32.dll");
                if (module != IntPtr.Zero)
                {
                    StringBuilder sb = new StringBuilder(256);
                    if (LoadString(module, id, sb, sb.Capacity) > 0)
                    {
                        string s = sb.ToString();
                        if (!string.IsNullOrEmpty(s)) return s;
                    }
                }
            }
            catch { }

            return fallback;
        }

        /// <summary>
        /// Groups the icon enum values into the four system icons; anything else, including None,
        /// yields null.
        /// </summary>
        private static Icon GetIcon(MessageBoxIcon icon)
        {
            if (icon == MessageBoxIcon.Hand || icon == MessageBoxIcon.Stop || icon == MessageBoxIcon.Error)
                return SystemIcons.Error;
            if (icon == MessageBoxIcon.Question)
                return SystemIcons.Question;
            if (icon == MessageBoxIcon.Exclamation || icon == MessageBoxIcon.Warning)
                return SystemIcons.Warning;
            if (icon == MessageBoxIcon.Asterisk || icon == MessageBoxIcon.Information)
                return SystemIcons.Information;
            return null;
        }

        /// <summary>
        /// Tries to build a bitmap at the requested size and, if that throws, falls back to the
        /// icon's own size, then to null. The caller owns the returned bitmap.
        /// </summary>
        private static Image CreateIconImage(MessageBoxIcon icon, int size)
        {
            Icon source = GetIcon(icon);
            if (source == null || size <= 0) return null;
            try
            {
                using (Icon scaled = new Icon(source, new Size(size, size)))
                    return scaled.ToBitmap();
            }
            catch
            {
                try { return source.ToBitmap(); }
                catch { return null; }
            }
        }

        /// <summary>
        /// Layout constants below are design-pixel values and pass through this single helper, so
        /// any scaling applied by UiScale.PxInt affects every dimension consistently.
        /// </summary>
        private int ScalePx(int designPx)
        {
            return UiScale.PxInt(this, designPx);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LayoutDialog();
            // Centering is repeated after LayoutDialog because ClientSize has just changed, so the
            // position computed for the original size would be off.
            if (StartPosition == FormStartPosition.CenterParent)
                CenterToParent();
            else if (StartPosition == FormStartPosition.CenterScreen)
                CenterToScreen();
        }

        private void LayoutDialog()
        {
            int margin = ScalePx(12);
            int gap = ScalePx(10);
            int buttonSpacing = ScalePx(7);
            int iconSize = ScalePx(32);
            int minimumButtonWidth = ScalePx(75);
            int buttonHeight = ScalePx(23);
            int preferredMaxWidth = ScalePx(560);

            try
            {
                Rectangle workArea = Screen.FromControl(this).WorkingArea;
                // Caps the width at the work area minus 60 scaled pixels but never below 240; any
                // failure reading the screen keeps the 560 default.
                preferredMaxWidth = Math.Min(preferredMaxWidth, Math.Max(ScalePx(240), workArea.Width - ScalePx(60)));
            }
            catch { }

            int textMaxWidth = Math.Max(ScalePx(120), preferredMaxWidth - ScalePx(24));
            const TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak;
            // NoPrefix matches the label's UseMnemonic = false so ampersands are measured as
            // shown; WordBreak wraps at textMaxWidth with unbounded height.
            Size measured = TextRenderer.MeasureText(_messageText, Font, new Size(textMaxWidth, int.MaxValue), flags);
            int textWidth = Math.Max(measured.Width + ScalePx(2), ScalePx(40));
            int textHeight = Math.Max(measured.Height + ScalePx(2), Font.Height);

            bool hasIcon = _iconBox != null;
            int iconWidth = hasIcon ? iconSize + gap : 0;

            // The icon bitmap is built only once, at the scaled size, and reused if layout runs
            // again.
            if (hasIcon && _iconImage == null)
            {
                _iconImage = CreateIconImage(_icon, iconSize);
                _iconBox.Image = _iconImage;
                _iconBox.Size = new Size(iconSize, iconSize);
            }

            int contentWidth = iconWidth + textWidth;
            int contentHeight = Math.Max(hasIcon ? iconSize : 0, textHeight);
            // Buttons are at least 23 scaled pixels high, or taller when the font needs it.
            int minimumButtonHeight = Math.Max(buttonHeight, Font.Height + ScalePx(8));

            int[] buttonWidths = new int[_buttonList.Count];
            int totalButtonWidth = 0;
            for (int i = 0; i < _buttonList.Count; i++)
            {
                Size s = TextRenderer.MeasureText(_buttonList[i].Text, Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                // Each button is as wide as its caption plus 24 scaled pixels of padding, but
                // never narrower than 75; spacing is added between buttons only, not before the
                // first.
                int w = Math.Max(minimumButtonWidth, s.Width + ScalePx(24));
                buttonWidths[i] = w;
                totalButtonWidth += w;
                if (i > 0) totalButtonWidth += buttonSpacing;
            }

            // Worked example, assuming ScalePx returns its input and a font height of 15: text
            // measured 300x40 with an icon gives iconWidth 42, textWidth 302, textHeight 42,
            // contentWidth 344; OK and Cancel at 75 each give 157. Client width is max(368, 220) =
            // 368, client height 12+42+12+23+12 = 101, and the buttons start at x = 368-12-157 =
            // 199.
            contentWidth = Math.Max(contentWidth, totalButtonWidth);
            int clientWidth = Math.Max(contentWidth + margin * 2, ScalePx(220));
            int clientHeight = margin + contentHeight + margin + minimumButtonHeight + margin;

            int x = margin + iconWidth;
            if (hasIcon)
            {
                _iconBox.Location = new Point(margin, margin);
                _iconBox.Size = new Size(iconSize, iconSize);
            }

            _textLabel.Location = new Point(x, margin);
            _textLabel.Size = new Size(textWidth, textHeight);

            int buttonTop = margin + contentHeight + margin;
            int buttonX = clientWidth - margin - totalButtonWidth;
            // In right-to-left mode the button row starts at the left margin instead of being
            // right-aligned to the client width.
            if (RightToLeft == RightToLeft.Yes)
                buttonX = margin;

            for (int i = 0; i < _buttonList.Count; i++)
            {
                Button b = _buttonList[i];
                b.Size = new Size(buttonWidths[i], minimumButtonHeight);
                b.Location = new Point(buttonX, buttonTop);
                buttonX += buttonWidths[i] + buttonSpacing;
            }

            ClientSize = new Size(clientWidth, clientHeight);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The flag keeps the sound from replaying if OnShown runs again.
            if (!_soundPlayed)
            {
                _soundPlayed = true;
                PlaySound();
            }

            if (_defaultButtonControl != null)
            {
                try
                {
                    // Focus is placed explicitly so that Enter and Space act on the default
                    // button; errors while focusing are ignored.
                    ActiveControl = _defaultButtonControl;
                    _defaultButtonControl.Focus();
                }
                catch { }
            }
        }

        /// <summary>
        /// Sound follows the same icon grouping as GetIcon; no sound is played for None or an
        /// unmapped value.
        /// </summary>
        private void PlaySound()
        {
            try
            {
                if (_icon == MessageBoxIcon.Hand || _icon == MessageBoxIcon.Stop || _icon == MessageBoxIcon.Error)
                    SystemSounds.Hand.Play();
                else if (_icon == MessageBoxIcon.Question)
                    SystemSounds.Question.Play();
                else if (_icon == MessageBoxIcon.Exclamation || _icon == MessageBoxIcon.Warning)
                    SystemSounds.Exclamation.Play();
                else if (_icon == MessageBoxIcon.Asterisk || _icon == MessageBoxIcon.Information)
                    SystemSounds.Asterisk.Play();
            }
            catch { }
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;

            DialogResult result = DialogResult.None;
            // A button whose Tag is not a DialogResult closes the form with None, which
            // OnFormClosing then replaces with the escape result.
            if (button.Tag is DialogResult)
                result = (DialogResult)button.Tag;

            DialogResult = result;
            Close();
        }

        private void OnHelpClick(object sender, EventArgs e)
        {
            // Help is shown relative to the owner window only when it is a live Control; otherwise
            // this dialog is used.
            Control owner = _ownerWindow as Control;
            if (owner == null || owner.IsDisposed)
                owner = this;

            try
            {
                bool handled = false;
                // Precedence: a keyword wins over a navigator, a navigator (with its parameter
                // when one is set) wins over opening the file alone.
                if (!string.IsNullOrEmpty(_helpFilePath))
                {
                    if (!string.IsNullOrEmpty(_helpKeyword))
                    {
                        Help.ShowHelp(owner, _helpFilePath, _helpKeyword);
                        handled = true;
                    }
                    else if (_navigator.HasValue)
                    {
                        if (_helpParam != null)
                            Help.ShowHelp(owner, _helpFilePath, _navigator.Value, _helpParam);
                        else
                            Help.ShowHelp(owner, _helpFilePath, _navigator.Value);
                        handled = true;
                    }
                    else
                    {
                        Help.ShowHelp(owner, _helpFilePath);
                        handled = true;
                    }
                }

                // The owner is sent WM_HELP both when no help file was shown and whenever an owner
                // window was supplied, so with a file and an owner both happen.
                if (!handled || _ownerWindow != null)
                    SendHelpRequest();
            }
            catch (Exception ex)
            {
                // Help failures are logged and never propagate out of the click handler; a failing
                // log call is ignored too.
                try { UILog.Log("MyMessageBox help: " + ex); } catch { }
            }
        }

        private void SendHelpRequest()
        {
            try
            {
                // Targets the explicit owner window first, then the form's Owner; with neither, no
                // message is sent.
                IntPtr h = IntPtr.Zero;
                if (_ownerWindow != null)
                    h = _ownerWindow.Handle;
                else if (Owner != null)
                    h = Owner.Handle;

                if (h != IntPtr.Zero)
                    SendMessage(h, WM_HELP, IntPtr.Zero, IntPtr.Zero);
            }
            catch { }
        }

        /// <summary>
        /// Result reported when the dialog is dismissed without a button: the cancelling choice of
        /// each set, Abort for AbortRetryIgnore, No for YesNo, and OK when OK is the only button.
        /// </summary>
        private DialogResult GetEscapeResult()
        {
            switch (_buttons)
            {
                case MessageBoxButtons.OK:
                    return DialogResult.OK;
                case MessageBoxButtons.OKCancel:
                    return DialogResult.Cancel;
                case MessageBoxButtons.AbortRetryIgnore:
                    return DialogResult.Abort;
                case MessageBoxButtons.YesNoCancel:
                    return DialogResult.Cancel;
                case MessageBoxButtons.YesNo:
                    return DialogResult.No;
                case MessageBoxButtons.RetryCancel:
                    return DialogResult.Cancel;
                default:
                    return DialogResult.Cancel;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Covers closing by the title-bar button or Alt+F4, so the caller never receives None
            // from the dialog.
            if (DialogResult == DialogResult.None)
                DialogResult = GetEscapeResult();
            base.OnFormClosing(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) return;

            // Escape sets the result before Close so OnFormClosing keeps it rather than
            // recomputing.
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                DialogResult = GetEscapeResult();
                Close();
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                // Copies only the message text, not the caption or button labels; clipboard errors
                // are swallowed.
                try { if (!string.IsNullOrEmpty(_messageText)) Clipboard.SetText(_messageText); }
                catch { }
            }
            else if (e.KeyCode == Keys.F1 && _helpButton != null)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                OnHelpClick(_helpButton, EventArgs.Empty);
            }
        }

        protected override void OnThemeApplied()
        {
            // Base theming runs first; the label and icon box are then forced back to a
            // transparent background whatever the theme set.
            base.OnThemeApplied();
            if (_textLabel != null) _textLabel.BackColor = Color.Transparent;
            if (_iconBox != null) _iconBox.BackColor = Color.Transparent;
        }

        protected override void Dispose(bool disposing)
        {
            // Only the bitmap created by LayoutDialog is released here; the controls are disposed
            // through the base class.
            if (disposing && _iconImage != null)
            {
                _iconImage.Dispose();
                _iconImage = null;
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Collects a page number typed on the remote control in an on-screen dialog and asks the teletext
 * control to open it. NumberInputPlugin creates the form and passes itself in. SendRcKey edits the
 * digit text and redraws the OSD. On OK or subchannel it hands the text to the teletext parent
 * control. A rejected number shows a localized error and disables input, after which keys are no
 * longer handled.
 */
using System;
using System.Windows.Forms;


namespace Dialogs
{
    using RemoteControl;

    internal partial class NumberInputForm : CDrawingForm
    {
        public NumberInputForm(NumberInputPlugin helper)
            : base()
        {
            components = null;
            m_helper = helper;

            this.InitializeComponent();
        }
        public override bool IsDialogWnd()
        {
            return true;
        }

        /// <summary>
        /// Send the user key
        /// </summary>
        /// <param name="key">EKeys</param>
        /// <returns>true - the key is completed by us</returns>
        public override bool SendRcKey(EKeys key)
        {
            // After a rejected page number the text box is disabled, so every key falls out here
            // with false while it stays disabled.
            if (!this.NumberTextBox.Enabled)
                return false;

            switch (key)
            {
                case EKeys.eRc_0:
                case EKeys.eRc_1:
                case EKeys.eRc_2:
                case EKeys.eRc_3:
                case EKeys.eRc_4:
                case EKeys.eRc_5:
                case EKeys.eRc_6:
                case EKeys.eRc_7:
                case EKeys.eRc_8:
                case EKeys.eRc_9:
                    // Appends the key's integer enum value as text and redraws; returning false
                    // reports the key as not completed by this form.
                    this.NumberTextBox.Text = this.NumberTextBox.Text + ((int)key).ToString();
                    ReiseDrawOSD();
					return false;
                case EKeys.eRc_clr:
                    // The length check keeps Substring from getting a negative length on empty
                    // text; for example "12" becomes "1".
                    if (this.NumberTextBox.Text.Length > 0)
                    {
                        this.NumberTextBox.Text = this.NumberTextBox.Text.Substring(0, this.NumberTextBox.Text.Length - 1);
                        ReiseDrawOSD();
                    }
                    return false;

                case EKeys.eRc_ok:
                case EKeys.eRc_subchanel:
                    // A true result from the page lookup completes the key; otherwise the error
                    // path below runs.
                    if (TeletextControl._m.m_ParentControl.TeletextPageOpenNumber(this.NumberTextBox.Text))
                    {
						return true;
                    }
                    else
                    {
                        this.TextLabel1.Text = CLocalizationStrings.Strings.GetString(StringIndex.InvalidParameter);
						// Disabling the box makes the guard at the top of SendRcKey ignore further
						// keys.
						this.NumberTextBox.Enabled = false;
						timer1.Enabled = true;
						// no more commands
						return false;
                    }
            }
			return false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }

	internal class NumberInputPlugin : CDrawingFormHelper
	{
		public override String GetName()
		{
            return ah.ajt();
		}
		public override bool CreateForm()
		{
			m_Form = new NumberInputForm(this);

			return true;
		}
    }
}

/*
 * Defines the popup dialog IDs and the base context every popup shares. PopupUIElemetsBaseContext
 * is a left-menu page context built with only the owner window. InitElements later supplies the
 * saved state, the view creator and the popup owner, so it must run before anything that uses
 * them. Create maps each ID to its dialog class and returns null for Unknown or any unmapped ID.
 */
namespace UIC.PopupDialogs
{
    using UIC.LeftMenuPages;
    using UIC.UIElementModels;

    public enum EUIElementsDialogID
	{
		Unknown,
		
		ChannelProperties,
		DownloadInstaller,
		DownloadSkin,
		VersionNotification,
		OpenURL,
		Rename,
		ParentControl,
		AskPassword,
		LearnKey,
		ScheduelerTask,
		MessageBox,
		SleepTimer,
		PurchasesDlg,
		RecordingInfoDlg,
		AccessAuthentication,
        DoReminder,
        ReminderPropertiesTask,
    }

	public class PopupUIElemetsBaseContext : LeftMenuPageModelContext
	{
		protected IPopupPopupUIElemetsContextOwner _PopupOwner = null;
		    
		/// <summary>
		/// State and creator stay null until InitElements fills them.
		/// </summary>
		public PopupUIElemetsBaseContext(AppWindows.AppWindow wnd):base(new ContextParams(null, null, wnd))
		{
		}

		public virtual void InitElements(MyBundle state, UIElementModelsViewCreator cr, IPopupPopupUIElemetsContextOwner owner)
		{
			_PopupOwner = owner;
			_ContextParams.State = state;
			_ContextParams.Creator = cr;
		}

        public override string GetOKButtonCaptionOrNull()
        {
            // Popups show a localized OK caption unless a subclass overrides this.
            return CPC.Loc.g.GetString("Button_OK");
        }


        public static PopupUIElemetsBaseContext Create(EUIElementsDialogID id, DialogParams p)
		{
			switch (id)
			{
				// ChannelProperties is the only ID built through a helper rather than a direct
				// constructor.
				case EUIElementsDialogID.ChannelProperties:
					return CreateChannelOrFilePropertiesDialog(p);

				case EUIElementsDialogID.DownloadInstaller:
					return new PopupDownloadingInstaller(p);

				case EUIElementsDialogID.DownloadSkin:
					return new PopupDownloadingSkins(p);

				case EUIElementsDialogID.VersionNotification:
					return new PopupNewVersionNotificator(p);

				case EUIElementsDialogID.OpenURL:
					return new PopupOpenURLDlg(p);

				case EUIElementsDialogID.Rename:
					return new PopupRenameDlg(p);

				case EUIElementsDialogID.ParentControl:
					return new PopupParentControlDlg(p);

				case EUIElementsDialogID.AskPassword:
					return new PopupAskPasswordDlg(p);

				case EUIElementsDialogID.LearnKey:
					return new PopupLearnKeyDlg(p);

				case EUIElementsDialogID.ScheduelerTask:
                    // The scheduler dialog depends on billing: when CheckAndShowLimitMessage
                    // returns false, callers get null, the same as for an unknown ID.
                    if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage())
                        return null;
					return new PopupSchedulerRecordTaskPropertiesDlg(p);

                case EUIElementsDialogID.ReminderPropertiesTask:
                    return new PopupReminderTaskPropertiesDlg(p);


                case EUIElementsDialogID.DoReminder:
					return new PopupDoReminderDlg(p);

				case EUIElementsDialogID.MessageBox:
					return new MessageBox(p);

				case EUIElementsDialogID.SleepTimer:
					return new Managers.SleepTimerMessageBox(p);

				case EUIElementsDialogID.PurchasesDlg:
					return new PopupInAppBillingPurchasesDlg(p);

				case EUIElementsDialogID.RecordingInfoDlg:
					return new PopupRecordingInfoDlg(p);

				case EUIElementsDialogID.AccessAuthentication:
					return new PopupAccessAuthenticationDlg(p);

			}

			return null;
		}

	}

}

/*
 * Defines the parameter bag handed to popup pages and the base class those pages share. A caller
 * fills a DialogParams and passes it with a dialog ID to Create, which picks the concrete page.
 * The page is then given its view state, view creator and owner through InitElements before it
 * builds its controls. The base page starts with no state or creator in its ContextParams, so
 * anything that reads them must run after InitElements.
 */
using UIC.AppWindows;
using CPC.Loc;
using UIC.UIElementModels;
using UIC.LeftSide;

namespace UIC.PopupDialogs
{
	public class DialogParams
	{
		public DialogParams(AppWindow wnd)
		{
			OwnerAppWindow = wnd;
		}

		public BaseTypes.Channel Channel;
		public bool isNew;
		public ChList.Node Node;
		public System.Collections.Generic.List<ChList.Node> Nodes;
		public ExchangeHub.AppUpdate.VersionParams vp;
		public string Url;
		public string Text;

		public object Tag;

		public NoPCL.SimpleEventHandler OKEvent;
		public global::UIC.PlatformDepended.IPlatformDialogs.RenameEventHandler RenameEvent;

		public UIC.UIElementModels.BindKeyItemModel _BindKeyItemModel;
		public CPC.Scheduler.SchedulerItem SchedulerItem;
		public string Caption;
		public string CustomText;
		public NoPCL.SimpleEventHandler CustomEvent;
		public NoPCL.SimpleEventHandler OKCancelForControlPassword;
		public AppWindow OwnerAppWindow;

		/// <summary>
		/// Returns the first channel found in this order: Channel itself, then Node if it is a
		/// channel node, then the first entry of Nodes if that is a channel node. For example, with
		/// Channel null and Node a folder, only Nodes[0] decides. Null means none of these applied.
		/// </summary>
		public BaseTypes.Channel GetChannelIfPossible()
		{
			if (Channel!=null)	return Channel;
			if (Node!=null && Node.Type== ChList.Node.EType.Channel)	return Node.Channel;
			if (Nodes!=null && Nodes.Count>0 && Nodes[0].Type== ChList.Node.EType.Channel)	return Nodes[0].Channel;
			return null;
		}
	}

	public class PopupLeftSideBasePage : UIC.LeftSide.LeftSideBasePage
    {
        /// <summary>
        /// State and creator are passed as null here and are filled in later by InitElements.
        /// </summary>
        public PopupLeftSideBasePage(AppWindow wnd) : 
            base(new ContextParams(null, null, wnd))
        {

        }

        protected IPopupLeftSideBasePageOwner _PopupOwner;

		/// <summary>
		/// Overrides that build controls should call this first, as PopupAccessAuthenticationDlg
		/// does, so that Creator is set before they use it.
		/// </summary>
		public virtual void InitElements(UIC.UIElementModels.MyBundle state, UIC.UIElementModels.UIElementModelsViewCreator cr, IPopupLeftSideBasePageOwner owner)
		{
			_PopupOwner = owner;
			_ContextParams.State = state;
			_ContextParams.Creator = cr;
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return g.GetString("Button_OK");
		}

		public virtual bool IsNeedWideDialog(AppWindow wnd)
		{
			return false;
		}

        public virtual bool IsTextBoxPresent()
        {
	        return false;
        }

		/// <summary>
		/// Returns null for an ID with no matching case. It also returns null for SchedulerTask
		/// when the billing limit check fails, so callers must handle a null page.
		/// </summary>
		public static PopupLeftSideBasePage Create(EUIElementsDialogID id, DialogParams p)
		{
			switch(id)
			{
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
				// LearnKey picks PopupLearnKeyDlg2 when an OK callback is supplied, and
				// PopupLearnKeyDlg otherwise.
				if (p.OKEvent != null)
				{
					return new PopupLearnKeyDlg2(p);
				}
				else
				{
					return new PopupLearnKeyDlg(p);
				}
			case EUIElementsDialogID.SchedulerTask:
				if (!CPC.PlatformDepended.AppBilling.CheckAndShowLimitMessage()) return null;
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
            case EUIElementsDialogID.RecordingEditDlg:
                return new PopupRecordingEditDlg(p);
            case EUIElementsDialogID.AccessAuthentication:
                return new PopupAccessAuthenticationDlg(p);
            }
			return null;
		}
	}
}

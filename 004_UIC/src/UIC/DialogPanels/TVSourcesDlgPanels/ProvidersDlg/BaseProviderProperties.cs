/*
 * Base panel for provider property dialogs, in which subclasses override ApplyProviderParams to
 * save their own controls. The provider and the result action are static and shared by every
 * instance, and they are replaced only when the init parameters carry a provider. ApplyOptions,
 * DoSelfOK and OnCancel each call the result action and then clear it, so one stored action fires
 * at most once. The custom "Update" button applies and saves parameters and then refreshes the
 * status line without closing the panel. A subclass must call AddStatusLine before it sets error
 * or normal status.
 */
using CPC.Loc;
using NoPCL;
using ProvidersEngine;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using UIC.UIElementModels;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg
{
	public class BaseProviderProperties : BaseDlgPanel
	{
		protected static Providers.Provider _Provider;
		protected static DialogResultAction _ResultAction;

		private StatusAndDisableButtonHelper _StatusAndDisable;

		private bool _bShowDisable;

		
		public BaseProviderProperties(ContextParams cp, DlgPanelInitParams imps) : base(cp)
		{
			_bShowDisable = imps.bShowDisableTvSource;
			if (imps.Provider != null)
			{
				_Provider = imps.Provider;
				_ResultAction = imps.ResultAction;
			}
		}


		protected void AddStatusLine()
		{
			bool bHide = CPC.Customization.Manager.Current.IsHide(CPC.Customization.BaseCustom.EHideFlags.TvSources_DevProperiesInPlaceOfSources2);
			// The disable button appears only when the init parameters ask for it and
			// customization does not hide it; device info is null when there is no provider.
			_StatusAndDisable = new StatusAndDisableButtonHelper(this, _ResultAction, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo, _bShowDisable && !bHide);
		}


		protected void SetErrorStatus(string s)
		{
			_StatusAndDisable.ApplyErrorText(s);
		}

		protected void SetNormalStatus(string s)
		{
			_StatusAndDisable._StatusLine.SetNormalText(s);
		}

		protected virtual bool ApplyProviderParams()
		{
			return false;
		}

		public override string GetCaption()
		{
			// A non-empty user account string from customization takes precedence over the
			// provider's caption.
			string UserAccount = CPC.Customization.Manager.Current.GetStringValue(CPC.Customization.BaseCustom.EString.UserAccountOrEmpty);

			if (!string.IsNullOrEmpty(UserAccount))
			{
				return UserAccount;
			}
			return _Provider.GetCaption();
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return g.GetString("Update");
		}

		public override EApplyDialogResult ApplyOptions()
		{
			bool needUpdate = base.ApplyOptions() != EApplyDialogResult.NoModified;

			// ApplyProviderParams is placed first so it always runs, even when needUpdate is
			// already true.
			needUpdate = ApplyProviderParams() || needUpdate;

			if (_Provider != null)
			{
				ChList.ChannelTree tree = ChList.ChannelList._m.FindTreeForProvider(_Provider);
				if (tree != null)
				{
					// The channel tree caption is kept equal to the provider caption and is saved
					// only when the two differ.
					if (tree.GetTreeCaption() != _Provider.GetCaption())
					{
						tree.SetTreeCaption(_Provider.GetCaption());
						tree.Save(null);
					}
				}
			}

			if (needUpdate)
			{
				Providers.TvSourcesManager._m.SaveTree(null, null);
			}

			if (_ResultAction != null)					
				_ResultAction.Action(needUpdate);

			_ResultAction = null;

			// Always reports Changed, whatever was modified.
			return EApplyDialogResult.Changed;
		}

		protected virtual void DoUpdate()
		{
			if (ApplyProviderParams())
			{
				Providers.TvSourcesManager._m.SaveTree(null, null);
			}

			if (_StatusAndDisable != null)
				_StatusAndDisable._StatusLine.UpdateProvider(_Provider, null);
		}

		public override bool DoCustomButton()
		{
			DoUpdate();
			return true;
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (ApplyProviderParams())
			{
				Providers.TvSourcesManager._m.SaveTree(null, null);
			}

			if (_ResultAction != null)
				_ResultAction.Action(true);

			_ResultAction = null;

			return EResult.Normal;
		}

		public override bool OnCancel()
		{
			if (_ResultAction != null)
				_ResultAction.Action(false);

			_ResultAction = null;
			return false;
		}

		public override void BeforeDestroy()
		{
			// The status line is torn down before the base class teardown runs.
			if (_StatusAndDisable != null)
				_StatusAndDisable.OnDestroy();

			base.BeforeDestroy();
		}
	}
}

/*
 * Base page for provider property pages: the provider and the result callback come from the init
 * params, and subclasses write their UI fields into the provider through ApplyProviderParams. The
 * provider and callback are static, so every page shares them, and a page built without a provider
 * reuses the previous values. ApplyOptions, DoSelfOK and DoUpdate save the source tree whenever
 * ApplyProviderParams reports a change. The result callback is invoked on apply, OK or cancel and
 * then cleared, so each one fires at most once.
 */
using CPC.Customization;
using CPC.Loc;
using Providers;
using UIC.LeftSide;
using UIC.TVSources.Helpers;

namespace UIC.TVSources
{
	/*
	Вспомогательный базовый класс, реализует +/- общие свойства для вида провайдеров из разных источников (DVB-IP, IPTV, Провайдер)
	*/
	public class BaseProviderProperties : LeftSideBasePage
	{
		/// <summary>
		/// Static: shared by all instances of this class and its subclasses, not per page.
		/// </summary>
		protected static Provider _Provider = null;
		protected static ProvidersEngine.DialogResultAction _ResultAction = null;

		public static bool bHideDisableSource = false;

		public BaseProviderProperties(ContextParams cp, LeftSideInitParams imps) : base(cp)
		{
			// With no provider in the params, the provider and callback set by an earlier page
			// stay in place.
			if (imps.Provider != null)
			{
				_Provider = imps.Provider;
				_ResultAction = imps.ResultAction;
			}
		}

		private StatusAndDisableButtonHelper _StatusAndDisable = null;

		/// <summary>
		/// Must run before SetErrorStatus or SetNormalStatus, which use _StatusAndDisable without a
		/// null check.
		/// </summary>
		protected void AddStatusLine()
		{
			bool bHideDevProperties = Manager.Current.IsHide(BaseCustom.EHideFlags.TvSources_DevProperiesInPlaceOfSources2);
			_StatusAndDisable = new StatusAndDisableButtonHelper(this, _ResultAction, _Provider == null? null : _Provider.GetProviderType().DeviceInfo, bHideDevProperties);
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
			string user = Manager.Current.GetStringValue(BaseCustom.EString.UserAccountOrEmpty);
			if(!string.IsNullOrEmpty(user))
				return user;

			return _Provider.GetCaption();
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return g.GetString("Button_Update");
		}

		public override EApplyDialogResult ApplyOptions()
		{
			bool lSaved = base.ApplyOptions() != EApplyDialogResult.NotChanged;

			// ApplyProviderParams is placed first so that it runs even when the base already
			// reported a change.
			lSaved = ApplyProviderParams() || lSaved;

			Provider lP = _Provider;
			if (lP != null)
			{
				ChList.ChannelTree lCT = ChList.ChannelList._m.FindTreeForProvider(lP);

				// Keeps the channel tree caption in step with the provider caption and saves the
				// tree right away when they differ.
				if (lCT != null && lCT.GetTreeCaption() != lP.GetCaption())
				{
					lCT.SetTreeCaption(lP.GetCaption());
					lCT.Save(null);
				}
			}

			if (lSaved)
				TvSourcesManager._m.SaveTree();

			if (_ResultAction != null)
			{
				_ResultAction.Action(lSaved);
				_ResultAction = null;
			}
			// Reports Changed even when nothing was saved.
			return EApplyDialogResult.Changed;
		}

		protected virtual void DoUpdate()
		{
			if (ApplyProviderParams())
				TvSourcesManager._m.SaveTree();

			if (_StatusAndDisable != null)
			{
				_StatusAndDisable._StatusLine.UpdateProvider(_Provider, null);
			}
		}

		public override bool DoCustomButton()
		{
			DoUpdate();
			return true;
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (ApplyProviderParams())
				TvSourcesManager._m.SaveTree();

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
			if (_StatusAndDisable != null)
				_StatusAndDisable.OnDestroy();

			base.BeforeDestroy();
		}
	}
}

/*
 * The provider and result callback are held in static fields, so a page built without a provider
 * in its init params reuses the ones from the last page that had one. Apply saves login, password,
 * server and quality, saves the source tree and reports to the callback once. The Update button
 * applies the fields and refreshes the status line without saving the tree. Cancel reports false.
 */
using UIC.LeftMenuPages;
using Providers;
using ProvidersEngine;
using UIC.Colors.Comboboxes;
using BaseTypes;
using UIC.UIElemetModels;
using UIC.UIElemetModels.TextBox;
using UIC.UIElemetModels.RadioButtons;
using UIC.TVSources.PelroFen;
using UIC.TVSources.Helpers;
using UIC.UIElemetModels.DivLow;
using CPC.Engines;
using Tools;
using UIC.AppWindows;

namespace UIC.TVSources
{
	/// <summary>
	/// Account page for a PelroFen provider: login, password, server and quality, with an Update
	/// button.
	/// </summary>
	public class PelroFenProperties : LeftMenuPageModelContext
	{
		static PelroFenProvider _Provider;
		static DialogResultAction _ResultAction;

		TextBoxModel _Login;
		PasswordModel _Password;

		Server _Server;
		Quality _Quality;

		// Others:
		StatusAndDisableButtonHelper _StatusAndDisable;
		
		public PelroFenProperties(object parentView, LeftMenuPageModelContext.ContextParams cp, MenuPanelInitParams imps)
		: base(cp)
		{
			// Only a non-null provider replaces both static fields; otherwise the previous result
			// action also stays in place.
			if (imps.Provider != null)
			{
				_Provider = (PelroFenProvider)imps.Provider;
				_ResultAction = imps.ResultAction;
			}
			PelroFenProvider Provider = _Provider;

			_Login = new TextBoxModel(this, Creater.RootGroup
				, CPC.Loc.g.GetString("Login"), Provider._Login, "Options_Login"); ;

			_Password = new PasswordModel(this, Creater.RootGroup
				, PasswordModel.EType.Single, Provider._Password, "");

			// Small external divider:
			Creater.CreateDivLiveView(Creater.RootGroup);

			_Server = new Server(this, _Provider);
			_Quality = new Quality(this, _Provider);

			_StatusAndDisable = new StatusAndDisableButtonHelper(this
				, _ResultAction
				, _Provider == null ? null : _Provider.GetProviderType().DeviceInfo
				, false);
		}

		public override string GetCaption()
		{
			return _Provider.GetCaption();
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return CPC.Loc.g.GetString("Button_Update");
		}

		private bool ApplyAcountParams()
		{
			PelroFenProvider Provider = _Provider;

			// Changes are detected on the untrimmed UI text but stored trimmed. For example,
			// stored "abc" with UI "abc " counts as changed, yet "abc" is stored again.
			bool bChanged =
				  Provider._Login != _Login.GetValueFromUI()
				||Provider._Password != _Password.GetValueFromUI();

			Provider._Login = _Login.GetValueFromUI().Trim();
			Provider._Password = _Password.GetValueFromUI().Trim();

			// Server and Quality are always applied, and any result other than NoChanged marks the
			// account as changed.
			bChanged |= _Server.OnOK() != EApplyDialogResult.NoChanged;
			bChanged |= _Quality.OnOK() != EApplyDialogResult.NoChanged;

			
			return bChanged;
		}

		void DoUpdate()
		{
			ApplyAcountParams();
			_StatusAndDisable._StatusLine.UpdateProvider(_Provider, null);
		}

		public override EApplyDialogResult ApplyOptions()
		{
			bool bChanged = ApplyAcountParams();
			
			TvSourcesManager._m.SaveTree(null, null);
			// The callback is invoked once and then cleared, so a later Cancel or Apply does not
			// report again. The method returns Changed whatever bChanged was.
			if (_ResultAction != null)
			{
				_ResultAction.Action(bChanged);
				_ResultAction = null;
			}

			return EApplyDialogResult.Changed;
		}

		public override bool DoCustomButton()
		{
			DoUpdate();

			return true;
		}

		public override bool OnCancel()
		{
			if (_ResultAction != null)
			{
				_ResultAction.Action(false);
			}
			_ResultAction = null;
			return false;
		}

		public override void BeforeDestroy()
		{
			_StatusAndDisable.OnDestroy();

			base.BeforeDestroy();
		}
	}
}

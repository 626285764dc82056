/*
 * Keeps one editable row per guide (XMLTV) link of the provider in step with the provider's
 * m_XmlTvLinks list. Before building rows it appends an empty link whenever none exists, so a
 * blank row is always offered for a new URL. Each row's Tag holds its XmlTvSource object.
 * ApplyProviderParams rebuilds the provider list from the non-empty rows and reports whether any
 * URL changed. A relations button first applies the dialog's parameters and then switches the main
 * window to the channel relations mode. The button's tooltip changes to a wait message on the
 * first edit after each OnUpdate.
 */
using ProvidersEngine;
using System;
using System.Collections.Generic;
using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;
using UIC.UIElementModels;

namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers
{
	internal class GuideUrlsHelper
	{
		/// <summary>
		/// Returns the same object as _Owner.
		/// </summary>
		private BaseProviderProperties _Сontext
		{
			get
			{
				return _Owner;
			}
		}

		private MyGroupModel _GuideViewGroup;
		private ButtonModel _RelationButton;
		private List<UrlPanelModel> _GuideUrls = new List<UrlPanelModel>();
		private Providers.CustomListProvider _Provider;
		private BaseProviderProperties _Owner;

		private string _RelationToolTip = CPC.Loc.g.GetString("Please wait updating process");

		/// <summary>
		/// Makes sure the wait tooltip is set only once between OnUpdate calls.
		/// </summary>
		private bool _NeedUpdateRelationToolTip = true;
		private SimpleBoolEventHandler _ApplyProviderParamsProc;

		public GuideUrlsHelper(BaseProviderProperties context, Providers.CustomListProvider provider, SimpleBoolEventHandler applyProviderParams)
		{
			_Owner = context;
			_GuideViewGroup = new MyGroupModel(context);
			_Provider = provider;
			_ApplyProviderParamsProc = applyProviderParams;

			FirstRecreateViews();

			_RelationButton = new ButtonModel(context, context.Creator.RootGroup, CPC.Loc.g.GetString("Relations channels with guide channels"), " ", delegate
			{
				// Parameters are applied first so the relations screen sees the current links; the
				// returned flag is ignored.
				_ApplyProviderParamsProc();
				Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());
				DlgPanelInitParams initParamas = new DlgPanelInitParams();
				initParamas.Provider = _Provider;
				_Owner.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelsRelationsCommandMenu, RightSide.ERightSideMode.ChannelsRelations, initParamas);
			}, false, false);
		}

		/// <summary>
		/// Returns true when any link has a null or empty Url.
		/// </summary>
		private bool FindEmptyGuideLink()
		{
			foreach (ExchangeHub.XmlTvSource source in _Provider.m_XmlTvLinks)
			{
				if (string.IsNullOrEmpty(source.Url))
				{
					return true;
				}
			}
			return false;
		}

		public void FirstRecreateViews()
		{
			if (!FindEmptyGuideLink())
			{
				_Provider.m_XmlTvLinks.Add(new ExchangeHub.XmlTvSource());
			}
			RecreateViews();
		}

		public void RecreateViewsUpdate()
		{
			if (!FindEmptyGuideLink())
			{
				_Provider.m_XmlTvLinks.Add(new ExchangeHub.XmlTvSource());
			}
			// The empty link is added at once on the calling thread, while the rebuild and the
			// relayout run later on the UI thread.
			CPC.PlatformDepended.Sync.UIRunAsync(delegate
			{
				RecreateViews();
				_Сontext.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			});
		}
		private void RecreateViews()
		{
			_GuideViewGroup.RemoveAll();
			_GuideUrls.Clear();

			List<string> list = CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl);
			int n = 0;
			// Iterates a copy, so the loop works on a snapshot of the links taken at this point.
			List<ExchangeHub.XmlTvSource> epgLinks = new List<ExchangeHub.XmlTvSource>();
			epgLinks.AddRange(_Provider.m_XmlTvLinks);

			foreach (var xmlSource in epgLinks)
			{
				// Only the first row gets the label and only the last gets the hint: with three
				// links, row 0 has the label, row 2 the hint, and the ids run Options_Guide0 to
				// Options_Guide2.
				bool bBegin = n == 0;
				bool bEnd = n == epgLinks.Count - 1;

				_GuideUrls.Add(new UrlPanelModel(_Сontext, _GuideViewGroup.GetGroup(),
					bBegin ? CPC.Loc.g.GetString("GuideUrlLabel") : "",
					xmlSource.Url,
					bEnd ? CPC.Loc.g.GetString("GuideLinkHint") : "",
					"Options_Guide" + (n++).ToString(),
					list, xmlSource, true, "xml:xmltv:zip:gz"));

				// Rows for links that came from the M3U are disabled and cannot be edited.
				_GuideUrls[_GuideUrls.Count - 1].Enable(!xmlSource.bFromM3u);
				_GuideUrls[_GuideUrls.Count - 1].TextChanged += GuidUrl_TextChanged;
				_GuideUrls[_GuideUrls.Count - 1].Tag = xmlSource;
			}
		}
		private void GuidUrl_TextChanged(UrlPanelModel sender, string text)
		{
			ExchangeHub.XmlTvSource xmlSource = (ExchangeHub.XmlTvSource)sender.Tag;

			// Only a text that differs from the stored Url, and only the first such change since
			// OnUpdate, sets the wait tooltip.
			if (text != xmlSource.Url && _NeedUpdateRelationToolTip)
			{
				_RelationButton.SetToolTip(_RelationToolTip);
				_NeedUpdateRelationToolTip = false;
			}
		}


		public void OnUpdate()
		{
			_NeedUpdateRelationToolTip = true;
			_RelationButton.SetToolTip(" ");
		}


		public bool ApplyProviderParams()
		{
			bool bNeesUpdate = false;
			// The list is rebuilt from the rows, so a row the user emptied is dropped without
			// making the result true.
			_Provider.m_XmlTvLinks.Clear();
			foreach (UrlPanelModel urlPanel in _GuideUrls)
			{
				string strUrl = urlPanel.GetValueFromUI();
				ExchangeHub.XmlTvSource xmlSource = (ExchangeHub.XmlTvSource)urlPanel.Tag;
				if (!String.IsNullOrEmpty(strUrl))
				{
					// Any changed non-empty URL marks the provider for update and is also recorded
					// in the input history.
					if (xmlSource.Url != strUrl)
						bNeesUpdate = true;
					xmlSource.Url = strUrl;

					string alias = urlPanel.GetEpgAliasValueOrNull();
					if (alias != null)
						xmlSource.Alias = alias;

					_Provider.m_XmlTvLinks.Add(xmlSource);
					CPC.Engines.Storage.InputHistory._m.AddHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl, strUrl);
				}
			}

			_Provider.ClearEmptyEpgLinks();
			return bNeesUpdate;
		}

		public delegate bool SimpleBoolEventHandler();
	}
}

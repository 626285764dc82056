/*
 * Manages the guide URL rows of one custom list provider on its properties page. The provider's
 * m_XmlTvLinks always gets a blank entry when none has an empty URL, so the user has a free row to
 * type into. RecreateViews rebuilds one panel per link and tags each panel with its XmlTvSource
 * object. ApplyProviderParams writes non-empty values back into those same objects and rebuilds
 * the list. The relations button first runs the owner's apply callback, then switches the window
 * to the channels relations mode for this provider.
 */
using System;
using System.Collections.Generic;
using UIC.UIElementModels;
using CPC.Loc;
using ExchangeHub;
using Providers;
using CPC.Engines.Storage;
using CPC.PlatformDepended;

namespace UIC.TVSources.Helpers
{
	internal class GuideUrlsHelper
	{
		/// <summary>
		/// Callback type for the owner's apply step; the relations button calls it before switching
		/// mode.
		/// </summary>
		public delegate bool SimpleBoolEventHandler();

		private MyGroupModel _GuideViewGroup;
		private ButtonModel _RelationButton;
		private CustomListProvider _Provider;

		private List<UrlPanelModel> _GuideUrls = new List<UrlPanelModel>();
		private String _RelationToolTip = Loc.g.GetString("Please wait updating process");

		/// <summary>
		/// True until the first edit after an update shows the waiting tooltip; OnUpdate sets it
		/// back.
		/// </summary>
		private bool _NeedUpdateRelationToolTip = true;

		private BaseProviderProperties _Owner;
		private BaseProviderProperties _Сontext
		{
			get { return _Owner; }
		}
		private SimpleBoolEventHandler _ApplyProviderParamsProc;

		public GuideUrlsHelper(BaseProviderProperties context
			, CustomListProvider provider
			, SimpleBoolEventHandler applyProviderParams
			)
		{
			_Owner = context;

			_GuideViewGroup = new MyGroupModel(context);

			_Provider = provider;
			_ApplyProviderParamsProc = applyProviderParams;

			FirstRecreateViews();

			_RelationButton = new ButtonModel(context, context.Creator.RootGroup, Loc.g.GetString("Relations channels with guide channels"), " ", RelationsButton_Click, false, false);
		}

		private void RelationsButton_Click(Object sender, EventArgs e)
		{
			_ApplyProviderParamsProc();
			ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());
			var ip = new LeftSide.LeftSideInitParams();
			ip.Provider = _Provider;
			_Owner.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelsRelationsCommandMenu, UIC.RightSide.ERightSideMode.ChannelsRelations, ip);
		}

		/// <summary>
		/// Returns true if any link has a null or empty URL; an empty list returns false, so a
		/// blank row gets added.
		/// </summary>
		private bool FindEmptyGuideLink()
		{
			foreach (XmlTvSource item in _Provider.m_XmlTvLinks)
			{
				if (String.IsNullOrEmpty(item.Url))
					return true;
			}
			return false;
		}

		public void FirstRecreateViews()
		{
			if (!FindEmptyGuideLink())
				_Provider.m_XmlTvLinks.Add(new XmlTvSource());
			RecreateViews();
		}

		/// <summary>
		/// The blank row is added on the calling thread, while the view rebuild and the layout
		/// refresh are queued to the UI thread.
		/// </summary>
		public void RecreateViewsUpdate()
		{
			if (!FindEmptyGuideLink())
				_Provider.m_XmlTvLinks.Add(new XmlTvSource());

			Sync.UIRunAsync(() =>
			{
				RecreateViews();
				_Сontext.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
			});
		}

		private void RecreateViews()
		{
			_GuideViewGroup.RemoveAll();
			_GuideUrls.Clear();

			var hist = InputHistory._m.GetHistory(InputHistory.Aliases.GuideUrl);
			var numEpg = 0;
			var eps = new System.Collections.Generic.List<ExchangeHub.XmlTvSource>();
			// Iterates a copy of the provider list, not the list itself.
			eps.AddRange(_Provider.m_XmlTvLinks);
			for (var i = 0; i < eps.Count; i++)
			{
				// numEpg follows i: with three links, row 0 gets the label, row 2 gets the hint,
				// and the names run Options_Guide0 to Options_Guide2.
				var isFirst = numEpg == 0;
				var isLast = numEpg == (eps.Count - 1);
				UrlPanelModel _GuideUrl = new UrlPanelModel(this._Сontext
						, this._GuideViewGroup.GetGroup()
						, isFirst ? Loc.g.GetString("GuideUrlLabel") : ""
						, eps[i].Url
						, isLast ? Loc.g.GetString("GuideLinkHint") : ""
						, "Options_Guide" + (numEpg++).ToString()
						, hist
						, eps[i]
						, true
						, "xml:xmltv:zip:gz"
						);
				// Links that came from the M3U playlist are shown but disabled.
				_GuideUrl.Enable(!eps[i].bFromM3u);
				_GuideUrls.Add(_GuideUrl);
				_GuideUrl.TextChanged += GuidUrl_TextChanged;

				// The tag holds the source object itself; TextChanged and ApplyProviderParams read
				// it back from here.
				_GuideUrl.Tag = eps[i];
			}
		}

		private void GuidUrl_TextChanged(UrlPanelModel sender, string text)
		{
			var epg = (XmlTvSource)sender.Tag;
			// Any text that differs from the stored URL shows the waiting tooltip, but only once
			// per update cycle.
			if (text != epg.Url)
			{
				if (_NeedUpdateRelationToolTip)
				{
					_RelationButton.SetToolTip(_RelationToolTip);
					_NeedUpdateRelationToolTip = false;
				}
			}
		}

		public void OnUpdate()
		{
			_NeedUpdateRelationToolTip = true;
			_RelationButton.SetToolTip(" ");
		}

		/// <returns>bChanged</returns>
		public bool ApplyProviderParams()
		{
			// The list is cleared and refilled with only the rows that have text, reusing each
			// tagged object, so rows the user emptied are removed. bChanged reflects URL changes
			// only; alias edits do not set it.
			bool bChanged = false;

			_Provider.m_XmlTvLinks.Clear();
			foreach (UrlPanelModel guideUrl in _GuideUrls)
			{
				String v = guideUrl.GetValueFromUI();

				XmlTvSource item = (XmlTvSource)guideUrl.Tag;
				if (!String.IsNullOrEmpty(v))
				{
					if (item.Url != v)
						bChanged = true;

					item.Url = v;

					var aliasValueOrNull = guideUrl.GetEpgAliasValueOrNull();
					if (aliasValueOrNull != null)
					{
						item.Alias = aliasValueOrNull;
					}

					_Provider.m_XmlTvLinks.Add(item);

					InputHistory._m.AddHistory(
						InputHistory.Aliases.GuideUrl
						, v);
				}
			}
			_Provider.ClearEmptyEpgLinks();
			return bChanged;
		}
	}
}

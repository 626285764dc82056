/*
 * Edits the global guide (EPG) links held in TaskManager settings, showing one URL panel per link
 * plus a relations button and a status line. SetParameters reads the panels back, replaces the
 * settings list and saves it. DoUpdate and the relations button both call it first, so the saved
 * settings match the UI before an update or a mode switch.
 */
using System;
using System.Collections.Generic;
using UIC.UIElementModels;
using ExchangeHub;
using CPC.Loc;

namespace UIC.TVSources.Helpers
{
	internal class GlobalGuideLinksHelper
	{
		private List<UrlPanelModel> _GuideUrls = new List<UrlPanelModel>();
		private ButtonModel _RelationButton;
		public StatusLineModel _StatusLine;
		public Providers.ProviderType _ProviderTypeForRelation;
		private UIC.LeftSide.LeftSideBasePage _Context;

		public GlobalGuideLinksHelper(UIC.LeftSide.LeftSideBasePage context, UIElementModelsViewCreator Creator, string caption)
		{
			_Context = context;

			var epgLinks = TaskManager._m.Settings.m_EpgLinks;
			// Pads the settings list in place so at least three rows are shown; one stored link
			// gets two empty XmlTvSource entries appended.
			while (epgLinks.Count < 3)
				epgLinks.Add(new XmlTvSource());

			for (int i = 0; i < epgLinks.Count; i++)
			{
				// Only the first row gets the caption; each panel keeps its source object, which
				// SetParameters reads back as _EpgAlias.
				UrlPanelModel urlPanel = new UrlPanelModel(context, Creator.RootGroup, i == 0 ? caption : "", epgLinks[i].Url, "", "Options_Guide" + i.ToString(), CPC.Engines.Storage.InputHistory._m.GetHistory(CPC.Engines.Storage.InputHistory.Aliases.GuideUrl), epgLinks[i], true, "xml:xmltv:zip:gz");
				_GuideUrls.Add(urlPanel);
			}

			UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			_RelationButton = new ButtonModel(context, Creator.RootGroup, Loc.g.GetString("Relations channels with guide channels"), "", RelationsButton_Click, false, true);
			_StatusLine = new StatusLineModel(context, Creator.RootGroup);
		}

		public void OnDestroy()
		{
			_StatusLine.OnDestroy();
		}

		private void RelationsButton_Click(Object sender, EventArgs e)
		{
			SetParameters();
			var ip = new LeftSide.LeftSideInitParams();
			if (_ProviderTypeForRelation != null)
				ip.Provider = _ProviderTypeForRelation.GetProvidersOfTuner(Providers.EGetProvidersType.InitializedOnly)[0];
			_Context.OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.ChannelsRelationsCommandMenu, UIC.RightSide.ERightSideMode.ChannelsRelations, ip);
		}

		public void DoUpdate()
		{
			SetParameters();
			_StatusLine.UpdateGuideLinks(true);
		}

		/// <returns>bChanged</returns>
		public bool SetParameters()
		{
			// Builds a new list from the panels. A row whose URL and alias are unchanged keeps its
			// existing object, even when empty. A changed row with a non-empty URL becomes a new
			// source and is added to the input history. A changed row with an empty URL is
			// dropped.
			List<XmlTvSource> listTvSource = new List<XmlTvSource>();
			bool bChanged = false;
			foreach (UrlPanelModel guideUrl in _GuideUrls)
			{
				XmlTvSource item = guideUrl._EpgAlias;
				string v = guideUrl.GetValueFromUI();

				string s = guideUrl.GetEpgAliasValueOrNull();
				// With no alias from the panel, the stored alias stands in, so only the URL
				// decides whether the row changed.
				if (s == null)
					s = item.Alias;

				if (item.Url == v && item.Alias == s)
				{
					listTvSource.Add(item);
				}
				else
					if (!String.IsNullOrEmpty(v))
				{
					XmlTvSource tvSource = new XmlTvSource();

					string alias = guideUrl.GetEpgAliasValueOrNull();
					tvSource.Alias = String.IsNullOrEmpty(alias) ? System.IO.Path.GetFileNameWithoutExtension(v) : alias;
					tvSource.Url = v;

					CPC.Engines.Storage.InputHistory._m.AddHistory(
						CPC.Engines.Storage.InputHistory.Aliases.GuideUrl
						, v);

					listTvSource.Add(tvSource);
					bChanged = true;
				}
			}
			// Replaces the settings list, so dropped rows disappear; settings are saved even when
			// nothing changed.
			TaskManager._m.Settings.m_EpgLinks = listTvSource;

			TaskManager._m.Settings.SaveSettings();
			return bChanged;
		}
	}
}

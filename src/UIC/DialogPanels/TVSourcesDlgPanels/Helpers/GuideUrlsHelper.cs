/*
 * Builds the guide (XMLTV) URL input rows for a custom list provider and writes edited rows back
 * into the provider's link list. The constructor makes sure an empty link exists for new input and
 * builds one UrlPanelModel per entry of m_XmlTvLinks inside its own group. It then adds the
 * relations button. Each panel's Tag holds its XmlTvSource, and ApplyProviderParams reads that Tag
 * to update the source in place. Editing a URL sets the relations button tooltip once, until
 * OnUpdate resets it.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers;

using System;
using System.Collections.Generic;
using CPC;
using CPC.Engines.Storage;
using ExchangeHub;
using Providers;
using UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;
using UIC.UIElementModels;

internal class GuideUrlsHelper
{
    /// <summary>
    /// Container for the URL panels; RecreateViews empties and refills it.
    /// </summary>
    MyGroupModel _GuideViewGroup;
    ButtonModel _RelationButton;

    CustomListProvider _Provider;
    List<UrlPanelModel> _GuideUrls = new();
    BaseProviderProperties _Owner;
    /// <summary>
    /// Same object as _Owner under a second name; both are used below.
    /// </summary>
    BaseProviderProperties _Сontext => _Owner;

    SimpleBoolEventHandler _ApplyProviderParamsProc;
    /// <summary>
    /// Tooltip placed on the relations button after the first URL edit; _NeedUpdateRelationToolTip
    /// keeps it from being set again until OnUpdate.
    /// </summary>
    string _RelationToolTip = Loc.g.GetString("Please wait updating process");
    bool _NeedUpdateRelationToolTip = true;

    public GuideUrlsHelper(BaseProviderProperties context, CustomListProvider provider, SimpleBoolEventHandler applyProviderParams)
    {
        _Owner = context;
        _GuideViewGroup = new MyGroupModel(context);
        _Provider = provider;
        _ApplyProviderParamsProc = applyProviderParams;

        // The URL group and its panels are built before the relations button is created.
        FirstRecreateViews();
        _RelationButton = new ButtonModel(context, context.Creator.RootGroup, Loc.g.GetString("Relations channels with guide channels"), " ", RelationsButton_Click);
    }

    private void RelationsButton_Click(object? sender, EventArgs e)
    {
        // Pushes the current UI values into the provider before leaving, so the relations view
        // works with the edited links; the returned changed flag is ignored.
        _ApplyProviderParamsProc();

        Providers.ProvidersManager.AddNewProviderTypeBeforeAction(_Provider.GetProviderType());

        var dlgInitParams = new DlgPanelInitParams
        {
            Provider = _Provider
        };
        _Owner.OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelsRelationsCommandMenu, RightSide.ERightSideMode.ChannelsRelations, dlgInitParams);
    }

    /// <summary>
    /// True if any link has a null or empty Url; an empty list gives false.
    /// </summary>
    bool FindEmptyGuideLink()
    {
        foreach (var s in _Provider.m_XmlTvLinks)
        {
            if (String.IsNullOrEmpty(s.Url)) return true;
        }
        return false;
    }

    /// <summary>
    /// Appends an empty source only when none exists, so the last row is a blank entry. For
    /// example, links [a, b] become [a, b, empty], while [a, empty] is left as is.
    /// </summary>
    public void FirstRecreateViews()
    {
        if (!FindEmptyGuideLink())
        {
            _Provider.m_XmlTvLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource());
        }

        RecreateViews();
    }

    public void RecreateViewsUpdate()
    {
        if (!FindEmptyGuideLink())
        {
            _Provider.m_XmlTvLinks.Add(new ElmeVex.ExchangeHub.XmlTvSource());
        }

        // The list is changed right away; only rebuilding the panels and the left menu refresh go
        // through UIRunAsync.
        PlatformDepended.Sync.UIRunAsync(() =>
        {
            RecreateViews();
            _Сontext.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        });
    }

    /// <summary>
    /// Rebuilds every panel from m_XmlTvLinks. The GuideUrl input history is passed to each panel.
    /// Only the first row gets the label and only the last gets the hint. With three links, row 0
    /// gets the label, row 2 gets the hint, and the ids are Options_Guide0 to Options_Guide2. A
    /// single link gets both the label and the hint.
    /// </summary>
    void RecreateViews()
    {
        _GuideViewGroup.RemoveAll();

        _GuideUrls.Clear();
        var s = InputHistory._m.GetHistory(InputHistory.Aliases.GuideUrl);

        int idx = 0;
        // Iterates over a copy of the link list.
        var l = new List<ElmeVex.ExchangeHub.XmlTvSource>();
        l.AddRange(_Provider.m_XmlTvLinks);
        foreach (var i in l)
        {
            var bFirst = idx == 0;
            var bLast = idx == (l.Count - 1);
            var m = new UrlPanelModel(
                            _Сontext,
                            _GuideViewGroup.GetGroup(),
                            bFirst ? Loc.g.GetString("GuideUrlLabel") : "",
                            i.Url,
                            bLast ? Loc.g.GetString("GuideLinkHint") : "",
                            "Options_Guide" + idx++.ToString(),
                            s,
                            i,
                            true,
                            "xml:xmltv:zip:gz"
                            );
            // Links that came from the M3U playlist are shown read-only.
            m.Enable(i.bFromM3u == false);
            _GuideUrls.Add(m);

            m.TextChanged += GuidUrl_TextChanged;
            m.Tag = i;
        }
    }

    private void GuidUrl_TextChanged(UrlPanelModel sender, string text)
    {
        var src = (ElmeVex.ExchangeHub.XmlTvSource)sender.Tag;

        // Compares the typed text with the URL stored on the source. Only a real change switches
        // the tooltip, and only once per OnUpdate cycle.
        if (text != src.Url)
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

    /// <summary>
    /// Rebuilds m_XmlTvLinks from the panels and reuses each panel's source object. Panels left
    /// empty are dropped. bChanged is set only when a kept URL differs from its stored one, so
    /// clearing a row alone returns false. The alias is overwritten only when the panel supplies
    /// one. Each kept URL is added to the input history.
    /// </summary>
    public bool ApplyProviderParams()
    {
        bool bChanged = false;
        _Provider.m_XmlTvLinks.Clear();
        foreach (var gi in _GuideUrls)
        {
            var s = gi.GetValueFromUI();

            var src = (ElmeVex.ExchangeHub.XmlTvSource)gi.Tag;
            if (String.IsNullOrEmpty(s) == false)
            {
                if (src.Url != s) bChanged = true;
                src.Url = s;
                var n = gi.GetEpgAliasValueOrNull();
                if (n != null) src.Alias = n;
                _Provider.m_XmlTvLinks.Add(src);

                InputHistory._m.AddHistory(InputHistory.Aliases.GuideUrl, s);
            }
        }

        _Provider.ClearEmptyEpgLinks();

        return bChanged;
    }

    public delegate bool SimpleBoolEventHandler();
}

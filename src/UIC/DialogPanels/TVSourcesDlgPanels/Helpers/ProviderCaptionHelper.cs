/*
 * Manages the caption text box of a network provider type and fills it from the source URL until
 * the user names the provider. Create must run first. It takes the first provider of the type,
 * including deleted ones, seeds the box with that provider's caption and picks a width from the
 * screen width. OnUrlChanged regenerates the caption from each new URL. ApplyProviderParams writes
 * the box text to every provider of the type.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using System;
using System.Collections.Generic;
using CPC;
using ExchangeHub;
using Providers;
using UIC.UIElementModels;
using UIC.UIElementModels.TextBox;


internal class ProviderCaptionHelper
{
    TextBoxModel? _CaptionTextBox = null;
    /// <summary>
    /// Last caption this helper generated; ApplyProviderParams compares the box text with it to
    /// detect a caption the user typed.
    /// </summary>
    string _LastAutoValue = "";
    BaseNetProviderType _ProviderType = null!;
    BaseNetProvider? _Provider = null;

    AppWindows.AppWindow OwnerAppWindow = null!;
    public void Create(BaseDlgPanel cxt, BaseNetProviderType pt)
    {
        this.OwnerAppWindow = cxt.OwnerAppWindow;
        _ProviderType = pt;
        // Index 0 requires the type to have at least one provider.
        _Provider = _ProviderType.GetProvidersOfTuner(EGetProvidersType.All_includingDeleted)[0] as BaseNetProvider;

        _LastAutoValue = _Provider!.GetCaption();
        //caption
        _CaptionTextBox = new CaptionTextBox(cxt, cxt.Creator.RootGroup, _LastAutoValue);
        _CaptionTextBox.SetMinWidthID(GetMinWidthValue());
    }

    /// <summary>
    /// A screen wider than 400 DIP gets the extra long box. At 360 DIP the normal TextBoxWidth is
    /// used.
    /// </summary>
    public ESetMinWidthIDParam GetMinWidthValue()
    {
        if (this.OwnerAppWindow.DisplayState.ScreenWidthDip > 400)
        {
            return ESetMinWidthIDParam.TextBoxExtraLongWidth;
        }
        else
        {
            return ESetMinWidthIDParam.TextBoxWidth;
        }
    }

    /// <summary>
    /// Picks the width again once the left panel exists.
    /// </summary>
    public void AfterCreateLeftPanel()
    {
        if (_CaptionTextBox != null)
        {
            _CaptionTextBox.SetMinWidthID(GetMinWidthValue());
        }
    }

    /// <summary>
    /// A null url gives an empty string. When isUrl is set, a strict URL yields its host for the
    /// caption and a local path yields the file name without extension, so a path ending in
    /// channels.m3u gives channels. Anything else is returned unchanged.
    /// </summary>
    string GenCaption(string? url, bool isUrl)
    {
        if (url == null)
            return "";
        else if (Tools.MyUrl.IsUrlStrict(url) & isUrl)
            return Tools.MyUrl.GetHostForUiCaption(url);
        else if (Tools.MyUrl.IsLocalStrict(url) & isUrl)
            return System.IO.Path.GetFileNameWithoutExtension(url);
        else
            return url;
    }
    public void OnUrlChanged(string? url, bool isUrl)
    {
        try
        {
            // Auto captions apply only while the provider is not user-named, the box exists, the
            // url is non-null and the type takes its default caption from the host.
            if ((_Provider != null)
                  && (_Provider.m_bProviderNameByUser == false)
                  && (_CaptionTextBox != null)
                  && (url != null)
                  && _ProviderType.IsDefaultCaptionByHost()
                 )
            {
                var s = GenCaption(url, isUrl);
                if (_CaptionTextBox.GetValueFromUI() != s)
                {
                    _LastAutoValue = s;
                    _CaptionTextBox.SetUIText(_LastAutoValue);
                }
            }
        }
        catch (Exception ex)
        {
            UILog.Log("OnUrlChanged Error! " + ex.ToString());
        }
    }

    /// <summary>
    /// Trims the box text, then marks each provider as user-named if the text differs from the last
    /// auto caption. Because of |=, a set flag stays set. Returns whether the text differs from the
    /// type's current caption. Returns false when there is no box or the type does not caption by
    /// host.
    /// </summary>
    public bool ApplyProviderParams()
    {
        if ((_CaptionTextBox != null) && _ProviderType.IsDefaultCaptionByHost())
        {
            var s = _ProviderType.GetCaption();
            var c = _CaptionTextBox.GetValueFromUI().TrimEnd();

            List<Provider> pl = _ProviderType.GetProvidersOfTuner(EGetProvidersType.All_includingDeleted);
            foreach (BaseNetProvider? p in pl)
            {
                p.m_bProviderNameByUser |= (_LastAutoValue != c);
                p.SetUserCaption(c, true);
            }
            return s != c;
        }
        else return false;
    }
}

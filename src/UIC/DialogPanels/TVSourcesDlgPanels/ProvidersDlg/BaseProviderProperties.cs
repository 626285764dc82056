/*
 * Base dialog panel for a provider's properties, with a status line, an Update custom button and
 * OK and Cancel handling. Subclasses override ApplyProviderParams to copy UI values into the
 * provider. They must call AddStatusLine before using the status setters. ApplyOptions, DoSelfOK
 * and OnCancel each report to the pending DialogResultAction and then clear it. Changes are saved
 * through TvSourcesManager.SaveTree.
 */
namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;

using System;
using CPC;
using CPC.Customization;
using ProvidersEngine;
using Providers;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;


public class BaseProviderProperties : BaseDlgPanel
{
    /// <summary>
    /// Static, so shared by every instance. The constructor replaces these values only when the
    /// init params carry a provider; otherwise the previous values stay.
    /// </summary>
    protected static Provider _Provider = null!;
    protected static DialogResultAction? _ResultAction;

    StatusAndDisableButtonHelper? _StatusAndDisable;
    bool _bShowDisable = false;

    public BaseProviderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps) : base(cp)
    {
        _bShowDisable = imps.bShowDisableTvSource;
        if (imps.Provider != null)
        {
            _Provider = imps.Provider;
            _ResultAction = imps.ResultAction;
        }
    }

    /// <summary>
    /// The disable button appears only when requested and the customization does not hide
    /// TvSources_DevProperiesInPlaceOfSources2. A null provider passes no device info.
    /// </summary>
    protected void AddStatusLine()
    {
        bool b = Manager.Current.IsHide(BaseCustom.EHideFlags.TvSources_DevProperiesInPlaceOfSources2);

        _StatusAndDisable = new StatusAndDisableButtonHelper(this, _ResultAction,
                            _Provider == null ? null : _Provider.GetProviderType().DeviceInfo,
                            _bShowDisable && !b);
    }

    /// <summary>
    /// Needs AddStatusLine first; null or empty text hides the line.
    /// </summary>
    protected void SetErrorStatus(string? s)
    {
        _StatusAndDisable!.ApplyErrorText(s!);
    }

    protected void SetNormalStatus(string s)
    {
        _StatusAndDisable!._StatusLine.SetNormalText(s);
    }

    protected virtual bool ApplyProviderParams()
    {
        return false;
    }

    /// <summary>
    /// A non-empty user account string takes precedence over the provider caption.
    /// </summary>
    public override string GetCaption()
    {
        var s = Manager.Current.GetStringValue(BaseCustom.EString.UserAccountOrEmpty); 
        return String.IsNullOrEmpty(s) ? _Provider.GetCaption() : s;
    }

    public override string GetCustomButtonCaptionOrNull()
    {
        return Loc.g.GetString("Update");
    }

    public override EApplyDialogResult ApplyOptions()
    {
        bool bApply = base.ApplyOptions() != EApplyDialogResult.NotChanged;

        // ApplyProviderParams is called first, so it runs even when the base already reported a
        // change.
        bApply = ApplyProviderParams() || bApply;

        var provider = _Provider;
        if (provider != null)
        {
            var tree = ChList.ChannelList._m.FindTreeForProvider(provider);

            // Keeps the channel list tree caption in step with the provider caption. This happens
            // even when nothing else changed.
            if (tree != null)
            {
                //если псевдоним провайдера, привязанный к списку канало изменился, то 
                //нужно обновить его и в списке каналов
                if (tree.GetTreeCaption() != provider.GetCaption())
                {
                    tree.SetTreeCaption(provider.GetCaption());
                    tree.Save(null);
                }
            }
        }

        if (bApply)
        {
            Providers.TvSourcesManager._m.SaveTree(null);
        }

        // The action receives whether anything changed and is cleared so it fires only once.
        if (_ResultAction != null)
        {
            _ResultAction.Action(bApply);
            _ResultAction = null;
        }

        // Always reports Changed, whatever bApply is.
        return EApplyDialogResult.Changed;
    }

    /// <summary>
    /// Saves only if the parameters changed. It then refreshes the status line and dialog state
    /// with the provider, but only when a status line exists.
    /// </summary>
    protected virtual void DoUpdate()
    {
        if (ApplyProviderParams())
        {
            Providers.TvSourcesManager._m.SaveTree(null);
        }

        if (_StatusAndDisable != null)
        {
            _StatusAndDisable!._StatusLine.UpdateProvider(_Provider);
            TVSourcesDlgPanel.TvSourcesDialogState._m.AfterSourceRead(_Provider);
        }
    }

    public override bool DoCustomButton()
    {
        DoUpdate();
        return true;
    }

    public override BaseDlgPanel.EResult DoSelfOK(bool isHardwareKey)
    {
        if (ApplyProviderParams())
        {
            Providers.TvSourcesManager._m.SaveTree(null);
        }

        // OK reports true even when nothing changed.
        if (_ResultAction != null) _ResultAction!.Action(true);
        _ResultAction = null;

        return BaseDlgPanel.EResult.Normal;
    }

    public override bool OnCancel()
    {
        // Cancel reports false; returning false is passed back to the caller.
        if (_ResultAction != null) _ResultAction!.Action(false);
        _ResultAction = null;

        return false;
    }

    public override void BeforeDestroy()
    {
        // The status line is released before the base panel tears down.
        if (_StatusAndDisable != null) _StatusAndDisable!.OnDestroy();

        base.BeforeDestroy();
    }
}

/*
 * Provider property panels for video-on-demand sources. VodFilesFolderProperties edits a folder
 * path, an optional SMB login and password, three check-box flags stored on the provider type, and
 * a caption. VodListProperties edits a playlist URL backed by input history, plus a caption. Each
 * check-box model reads its flag in GetValue and writes it in OnOK only when the box differs from
 * the stored value. ApplyProviderParams copies the UI values back onto the provider and always
 * returns true.
 */
using CPC.Engines.ProgEngine;
using CPC.Engines.Storage;
using CPC.Loc;
using CPC.Types;
using NoPCL;
using Providers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tools;
using UIC.UIElementModels;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.TextBox;
using VOD.VodSources.VodFilesFolder;
using VOD.VodSources.VODList;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg;

public class VodFilesFolderProperties : BaseProviderProperties
{
    private SimplePath _FolderPanel;

    private TextBoxModel _Login;

    private PasswordModel _Password;

    private MyVodCaptionFromTags _CaptionFromTags;

    private MyVodHideExt _HideExt;

    private MyVodImportToChannelList _ImportToChannelList;

    private TextBoxModel _CaptionTextBox;

    public VodFilesFolderProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
        : base(cp, imps)
    {
        VodFilesFolderProvider vodFilesFolderProvider = _Provider as VodFilesFolderProvider;
        VodFilesFolderProviderType vodFilesFolderProviderType = _Provider.GetProviderType() as VodFilesFolderProviderType;
        _FolderPanel = new SimplePath(this, "Folder", vodFilesFolderProviderType.m_Folder, "path");
        // Login and password rows are added only for an SMB provider. Otherwise _Login and
        // _Password stay null.
        if (_Provider is VOD.VodSources.VodSources.VodSMB.VodSmbProvider vodSmbProvider)
        {
            _Login = new TextBoxModel(this, Creator.RootGroup, g.GetString("Login"), vodSmbProvider.Login, "Options_Login");
            _Password = new PasswordModel(this, Creator.RootGroup, PasswordModel.EType.Single, vodSmbProvider.Password);
            new DivLineModel(this, Creator.RootGroup);
        }

        // The three flag check boxes need both casts to succeed. ApplyProviderParams calls them
        // with ?. for the same reason.
        if (vodFilesFolderProvider != null && vodFilesFolderProviderType != null)
        {
            _CaptionFromTags = new MyVodCaptionFromTags(this, vodFilesFolderProviderType);
            _HideExt = new MyVodHideExt(this, vodFilesFolderProviderType);
            _ImportToChannelList = new MyVodImportToChannelList(this, vodFilesFolderProviderType);
        }

        new DivLineModel(this, Creator.RootGroup);
        _CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());
        UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
        new OptionsDisableTvSourceButton2(this, (_Provider == null) ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
    }

    public override string GetCustomButtonCaptionOrNull()
    {
        return null;
    }

    protected override bool ApplyProviderParams()
    {
        VodFilesFolderProvider vodFilesFolderProvider = _Provider as VodFilesFolderProvider;
        VodFilesFolderProviderType vodFilesFolderProviderType = _Provider.GetProviderType() as VodFilesFolderProviderType;
        vodFilesFolderProviderType.m_Folder = _FolderPanel.GetValueFromUI();
        // The caption from the text box is stored as the provider's user caption.
        vodFilesFolderProvider.SetUserCaption(_CaptionTextBox.GetValueFromUI());
        _CaptionFromTags?.OnOK();
        _HideExt?.OnOK();
        _ImportToChannelList?.OnOK();
        // _Login and _Password were created only when the constructor saw a VodSmbProvider, so
        // this branch pairs with that case.
        if (vodFilesFolderProviderType is VOD.VodSources.VodSources.VodSMB.VodSmbProviderType vodSmbProviderType)
        {
            vodSmbProviderType.m_Login = _Login.GetValueFromUI();
            vodSmbProviderType.m_Password = _Password.GetValueFromUI();
        }

        return true;
    }
}

/// <summary>
/// Check box bound to the provider type's m_bUseCaptionFromTags flag. With no provider type it
/// shows false and never reports a change.
/// </summary>
internal class MyVodCaptionFromTags : UIC.UIElementModels.CheckBox.BaseModel
{
    private VodFilesFolderProviderType _Prov;

    public MyVodCaptionFromTags(BaseDlgPanel context, VodFilesFolderProviderType prov)
        : base(context)
    {
        _Prov = prov;
        // Called after _Prov is set so the initial check state comes from GetValue reading the
        // flag.
        UpdateValue();
    }

    public override EApplyDialogResult OnOK()
    {
        // For example, a stored true with the box still checked returns NoChanged and writes
        // nothing.
        if (_Prov == null || _Prov.m_bUseCaptionFromTags == GetValueFromUI())
        {
            return EApplyDialogResult.NoChanged;
        }

        _Prov.m_bUseCaptionFromTags = GetValueFromUI();
        return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
        if (_Prov != null)
        {
            return _Prov.m_bUseCaptionFromTags;
        }

        return false;
    }

    protected override string GetValueName()
    {
        return "TagsCaption";
    }

    protected override string GetCaption()
    {
        return g.GetString("Use caption from tags");
    }
}

/// <summary>
/// Check box bound to m_bHideExt, following the same read-in-GetValue, write-in-OnOK pattern as
/// MyVodCaptionFromTags.
/// </summary>
internal class MyVodHideExt : UIC.UIElementModels.CheckBox.BaseModel
{
    private VodFilesFolderProviderType _Prov;

    public MyVodHideExt(BaseDlgPanel context, VodFilesFolderProviderType prov)
        : base(context)
    {
        _Prov = prov;
        UpdateValue();
    }

    public override EApplyDialogResult OnOK()
    {
        if (_Prov == null || _Prov.m_bHideExt == GetValueFromUI())
        {
            return EApplyDialogResult.NoChanged;
        }

        _Prov.m_bHideExt = GetValueFromUI();
        return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
        if (_Prov != null)
        {
            return _Prov.m_bHideExt;
        }

        return false;
    }

    protected override string GetValueName()
    {
        return "HideExt";
    }

    protected override string GetCaption()
    {
        return g.GetString("Hide file ext");
    }
}

/// <summary>
/// Check box bound to m_bImportToChannelList, with a tooltip in addition to the shared pattern.
/// </summary>
internal class MyVodImportToChannelList : UIC.UIElementModels.CheckBox.BaseModel
{
    private VodFilesFolderProviderType _Prov;

    public MyVodImportToChannelList(BaseDlgPanel context, VodFilesFolderProviderType prov)
        : base(context)
    {
        _Prov = prov;
        UpdateValue();
    }

    public override EApplyDialogResult OnOK()
    {
        if (_Prov == null || _Prov.m_bImportToChannelList == GetValueFromUI())
        {
            return EApplyDialogResult.NoChanged;
        }

        _Prov.m_bImportToChannelList = GetValueFromUI();
        return EApplyDialogResult.Changed;
    }

    protected override bool GetValue()
    {
        if (_Prov != null)
        {
            return _Prov.m_bImportToChannelList;
        }

        return false;
    }

    protected override string GetValueName()
    {
        return "ImportToChannelList";
    }

    protected override string GetCaption()
    {
        return g.GetString("Import to list of channels");
    }

    protected override string GetToolTip()
    {
        return g.GetString("Good for small folders");
    }
}

/// <summary>
/// Panel for a VOD list provider: a URL box backed by input history, a caption box and the disable
/// button.
/// </summary>
public class VodListProperties : BaseProviderProperties
{
    private UrlPanelModel _UrlBox;

    private TextBoxModel _CaptionTextBox;

    public VodListProperties(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
        : base(cp, imps)
    {
        VodListProvider vodListProvider = _Provider as VodListProvider;
        // When g_bForceAllOtt is set, the sample links are appended to the suggestions offered by
        // the URL box.
        List<string> list = InputHistory._m.GetHistory(InputHistory.Aliases.VodListUrl);
        if (ProvidersManager.g_bForceAllOtt)
        {
            list.AddRange(VodListProviderType.g_LinkSamples);
        }

        _UrlBox = new UrlPanelModel(this, Creator.RootGroup, g.GetString("UrlLabel"), vodListProvider.Url, Loc.GetVodLinkHint(), "Options_URL", list, null, bSilent: true, "m3u:m3u8:xspf:json");
        _CaptionTextBox = new CaptionTextBox(this, Creator.RootGroup, _Provider.GetCaption());
        UIElementModelsViewCreator.Factory.CreateVerticalDivForButtonsView(Creator.RootGroup);
        new OptionsDisableTvSourceButton2(this, (_Provider == null) ? null : _Provider.GetProviderType().DeviceInfo, _ResultAction);
    }

    protected override bool ApplyProviderParams()
    {
        VodListProvider vodListProvider = _Provider as VodListProvider;
        string valueFromUI = _UrlBox.GetValueFromUI();
        vodListProvider.SetUrl(valueFromUI);
        vodListProvider.SetUserCaption(_CaptionTextBox.GetValueFromUI());
        // Sample links are kept out of saved history. Choosing one of g_LinkSamples sets the URL
        // but leaves the VodListUrl history unchanged.
        if (Array.IndexOf(VodListProviderType.g_LinkSamples, valueFromUI) < 0)
        {
            InputHistory._m.AddHistory(InputHistory.Aliases.VodListUrl, valueFromUI);
        }

        return true;
    }

    public override string GetCustomButtonCaptionOrNull()
    {
        return null;
    }
}

/*
 * Two combo-box models edit a PelroFenProvider's settings: Server picks _Server from seven
 * EServers values and Quality picks _Quality from two EQuality values. Each shows the current
 * value as a caption and fills the popup from its commands array in order. On OK it maps the
 * chosen caption back to an enum value by comparing captions, writing it and asking for a channel
 * refresh only when it differs.
 */
using CPC.Engines.ProgEngine;
using CPC.Loc;
using Providers;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen;

internal class Server : UIC.UIElementModels.ComboBox.BaseModel
{
    private PelroFenProvider _Provider;

    /// <summary>
    /// The order of this array is the order of the popup list. Only these values can be chosen or
    /// written back in OnOK.
    /// </summary>
    private PelroFenProvider.EServers[] commands = new PelroFenProvider.EServers[7]
    {
        PelroFenProvider.EServers.DefKingOfIptv,
        PelroFenProvider.EServers.Germany1,
        PelroFenProvider.EServers.Czech,
        PelroFenProvider.EServers.Germany2,
        PelroFenProvider.EServers.Spain,
        PelroFenProvider.EServers.Netherlands,
        PelroFenProvider.EServers.France
    };

    public Server(BaseDlgPanel a, PelroFenProvider item)
        : base(a)
    {
        _Provider = item;
        // The view is created after _Provider is set, since GetValue reads _Provider._Server.
        CreateView(a);
    }

    /// <summary>
    /// A server value outside the switch below shows as the localized "None".
    /// </summary>
    protected override string GetValue()
    {
        return GetCaption(_Provider._Server);
    }

    protected override string GetValueName()
    {
        return "Prov_Server";
    }

    protected override string GetCaption()
    {
        return g.GetString("Server");
    }

    /// <summary>
    /// Captions are distinct, so at most one entry can match. For example, choosing "Spain" while
    /// _Server is Germany1 sets Spain and returns ChangedNeedRefreshChannel. Choosing the current
    /// server, or "None", matches nothing that differs and ends with NoChanged.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
        string valueFromUI = GetValueFromUI();
        PelroFenProvider.EServers[] array = commands;
        foreach (PelroFenProvider.EServers eServers in array)
        {
            if (valueFromUI == GetCaption(eServers) && _Provider._Server != eServers)
            {
                _Provider._Server = eServers;
                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
        }

        return EApplyDialogResult.NoChanged;
    }

    /// <summary>
    /// current becomes the list index of the caption equal to currentValue. With an empty list and
    /// "Czech" current, "Default" and "Germany(1)" are added first, so current becomes 2. With no
    /// match, current keeps its incoming value.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
        PelroFenProvider.EServers[] array = commands;
        foreach (PelroFenProvider.EServers cmd in array)
        {
            string caption = GetCaption(cmd);
            if (caption == currentValue)
            {
                current = list.Count;
            }

            list.Add(caption);
        }
    }

    /// <summary>
    /// Server captions are fixed text, while only the fallback "None" goes through localization.
    /// OnOK and the popup compare against these same strings.
    /// </summary>
    private string GetCaption(PelroFenProvider.EServers cmd)
    {
        switch (cmd)
        {
            case PelroFenProvider.EServers.DefKingOfIptv:
                return "Default";
            case PelroFenProvider.EServers.Germany1:
                return "Germany(1)";
            case PelroFenProvider.EServers.Czech:
                return "Czech";
            case PelroFenProvider.EServers.Germany2:
                return "Germany(2)";
            case PelroFenProvider.EServers.Spain:
                return "Spain";
            case PelroFenProvider.EServers.Netherlands:
                return "Netherlands";
            case PelroFenProvider.EServers.France:
                return "France";
            default:
                return g.GetString("None");
        }
    }
}

/// <summary>
/// Same pattern as Server, for the provider's _Quality with the two values Middle and Origenal,
/// labelled "Bitrate".
/// </summary>
internal class Quality : UIC.UIElementModels.ComboBox.BaseModel
{
    private PelroFenProvider _Provider;

    private PelroFenProvider.EQuality[] commands = new PelroFenProvider.EQuality[2]
    {
        PelroFenProvider.EQuality.Middle,
        PelroFenProvider.EQuality.Origenal
    };

    public Quality(BaseDlgPanel a, PelroFenProvider item)
        : base(a)
    {
        _Provider = item;
        CreateView(a);
    }

    protected override string GetValue()
    {
        return GetCaption(_Provider._Quality);
    }

    protected override string GetValueName()
    {
        return "Prov_Quality";
    }

    protected override string GetCaption()
    {
        return g.GetString("Bitrate");
    }

    /// <summary>
    /// For example, choosing "Middle" while _Quality is Origenal sets Middle and returns
    /// ChangedNeedRefreshChannel. Choosing the current quality returns NoChanged.
    /// </summary>
    public override EApplyDialogResult OnOK()
    {
        string valueFromUI = GetValueFromUI();
        PelroFenProvider.EQuality[] array = commands;
        foreach (PelroFenProvider.EQuality eQuality in array)
        {
            if (valueFromUI == GetCaption(eQuality) && _Provider._Quality != eQuality)
            {
                _Provider._Quality = eQuality;
                return EApplyDialogResult.ChangedNeedRefreshChannel;
            }
        }

        return EApplyDialogResult.NoChanged;
    }

    /// <summary>
    /// Fills the list in commands order and points current at the entry equal to currentValue, so
    /// "Origenal" on an empty list gives current 1.
    /// </summary>
    public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
    {
        PelroFenProvider.EQuality[] array = commands;
        foreach (PelroFenProvider.EQuality cmd in array)
        {
            string caption = GetCaption(cmd);
            if (caption == currentValue)
            {
                current = list.Count;
            }

            list.Add(caption);
        }
    }

    /// <summary>
    /// Quality values outside this switch show as the localized "None", which no entry in commands
    /// can match in OnOK.
    /// </summary>
    private string GetCaption(PelroFenProvider.EQuality cmd)
    {
        switch (cmd)
        {
            case PelroFenProvider.EQuality.Middle:
                return "Middle";
            case PelroFenProvider.EQuality.Origenal:
                return "Origenal";
            default:
                return g.GetString("None");
        }
    }
}

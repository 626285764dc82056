using ProvidersEngine;

/// <summary>
/// The running TV-source engine's start data, dialogs and back API, for code outside the engine.
/// </summary>
public class PEMain
{
    public static PEMain st;

    public InitParameters InitParameters;
    public IDialogsInterface Dialogs;
    public IProviderEngineBackApi BackApi;

    public PEMain(InitParameters p, IDialogsInterface dialogs, IProviderEngineBackApi backApi)
    {
        InitParameters = p;
        Dialogs = dialogs;
        BackApi = backApi;
    }
}

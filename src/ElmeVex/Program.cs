using System;
using System.Reflection;
using System.Windows.Forms;
using CommonWin32;
using CPC;
using ElmeVex.Actions;

[assembly: DaldeRix.Skins.AssemblyMainSkinForm(typeof(ElmeVex.MainForm))]

namespace ElmeVex
{
    static class Program
    {
        /// <summary>
        /// Starts the engine and the main window; a second start hands its command line to the first.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (!CommandLineSender.TryOnStartApp())
            {
                CommandLineSender.SendCommandLineToSecondInstance(Environment.CommandLine);
                return 0;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            NoPCLImp.NoPLCImpementation.Init(null);
            UIC.Helpers.AppVersion.Init(Assembly.GetExecutingAssembly());
            MyDebug.RemoveConfigsIfMarkedForDelete();
            if (!MyDebug.RegisterForRestartIfNeed()) return 0;
            CMyOptions._m.Load();
            // the UIC and engine settings, read as the UIC start reads them
            new UIC.LifeCycle.AppLoading().PrePrePreInit_InitFileSystem();
            UIC.Helpers.ShortFunctions.LoadAllSettings(false);

            UIApi.m_pOsdManager = COSDManager.manager;
            UIC.PlatformDepended.API.AudioVisualizationFactory = new AudioVisualizationItems.AudioVisualizationFactory();
            UIC.PlatformDepended.API.PlatformDialogs = new CD.UICWrapper.WinFormsPlatformDialogs();
            UIC.PlatformDepended.API.Clipboard = new CD.UICWrapper.WinFormsClipboard();
            UIC.PlatformDepended.API.FrameworkFunctions = new CD.UICWrapper.WinFormsFrameworkFunctions();
            UIC.PlatformDepended.API.UiSounds = new GuiUiSounds();
            UIC.PlatformDepended.API.DisplayPlatformApi = new CD.UICWrapper.WinFormsDisplayPlatformApi();
            UIC.UIElementModels.UIElementModelsViewCreator.Factory = new CD.UICWrapper.UIElements.WinFormsUIElementsFactory();
            PritaRio.EngineFunctions.Owner = MainCDManager._m;
            CPC.Engines.ProgEngine.IEnginePlatformApi.g_EnginePlatformApi = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper;
            UIC.Actions.ActionsManager._m = new DesktopActionsManager();
            new CD.ProgDVBCpcOwner();
            UicCPCMainManager.Preinitialization(true);

            var form = new MainForm();
            new UIApiImplementation(form);
            new VideoPanels.Manager(form).InitEvents();
            new TaskReportManagerEventDialogs(form);
            // the TV-source engine's questions back to the program (record folder...)
            ProvidersEngine.ProvidersEngineInterface.BackApi = new PEWrapper.ProviderEngineBackApiWF();
            UicCPCMainManager.Start2(new UicCPCMainManager.Parameters
            {
                m_Dialogs = new CPC.PEWrapper.MyUICDialogsInterface(),
                m_ChannelList = new PEWrapper.ChannelListWF(form.ChannelsTabControl, ChList.ChannelList.GetDefaultChannelsPath()),
                m_pTimeshiftEpgApi = form.MainFormNavigationPanel
            }, null);
            // a protected channel or programme asks for the parental password in a dialog
            CPC.Engines.Storage.ParentControlBC._m.Init(EPG.EpgInstance.MainStorage, UIC.LifeCycle.MainLifeCycle.OnAskParentControlPasswordShowDialog);
            PEMain.st.InitParameters.SyncController = form;
            PEMain.st.InitParameters.ApplicationName = CPC.Customization.GlobalCPC.ApplicationName;
            CPC.Engines.Storage.ChannelsHistory._m.OnStart(UIC.Options.CommonIni);
            // the scheduler runs its saved tasks from the start (the UIC life cycle's resume step)
            CPC.Engines.StaticEngineEvents.UpdateRecordState += CPC.Scheduler.CPCScheduler._m.OnUpdateRecordStateProc;
            CPC.Scheduler.CPCScheduler._m.Resume();

            CActionList._m.Load();
            CActionList._m.Enable();
            Application.AddMessageFilter(CActionList._m);
            // the first start runs its own command line once the window is up (switches, then files)
            form.Shown += (o, e) => UIC.Actions.ActionsManager._m.ExecuteCommandLine(new CPC.PEWrapper.DialogOwner(form), args, false);
            Application.Run(form);

            CPC.Engines.Storage.ChannelsHistory._m.OnExit(UIC.Options.CommonIni);
            CPC.Scheduler.CPCScheduler._m.Done();
            MainCDManager._m.Stop();
            UicCPCMainManager.Stop();
            CMyOptions._m.Save();
            CActionList._m.Save();
            CommandLineSender.OnExit();
            return 0;
        }
    }
}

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
            UicCPCMainManager.Start2(new UicCPCMainManager.Parameters
            {
                m_Dialogs = new CPC.PEWrapper.MyUICDialogsInterface(),
                m_ChannelList = new ChList.ChannelList(ChList.ChannelList.GetDefaultChannelsPath()),
                m_pTimeshiftEpgApi = form.MainFormNavigationPanel
            }, null);
            PEMain.st.InitParameters.SyncController = form;
            PEMain.st.InitParameters.ApplicationName = CPC.Customization.GlobalCPC.ApplicationName;

            CActionList._m.Load();
            CActionList._m.Enable();
            Application.AddMessageFilter(CActionList._m);
            Application.Run(form);

            MainCDManager._m.Stop();
            UicCPCMainManager.Stop();
            CMyOptions._m.Save();
            CActionList._m.Save();
            CommandLineSender.OnExit();
            return 0;
        }
    }
}

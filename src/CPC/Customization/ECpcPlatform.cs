/*
 * Lists every platform and build name the shared code can be set to, including several spellings
 * of the same target. GlobalCPC turns the chosen member into yes/no answers, partly through fixed
 * case lists and partly by testing the text of the member's name, so a member's exact spelling
 * decides where it counts.
 */
namespace CPC.Customization
{
    /// <summary>Platforms and product builds the shared code runs on; GlobalCPC.CpcPlatform holds the current one.</summary>
    public enum ECpcPlatform
    {
        /// <summary>
        /// Being first, this member has value 0, so default(ECpcPlatform) is the same Windows
        /// desktop build that GlobalCPC.CpcPlatform starts with.
        /// </summary>
        Win32WindowsDesktopProvider, AMS, ATI8500, Android, AndroidMono, AndroidNonox86Tablet, AndroidTV,
        AndroidWithProgDVB, AndroidX86MC, Android_Junior, Android_Ks, Android_MyTVOnline,
        Android_NativeGamepad_Over_AndroidTv, Android_NativeTv_Over_AndroidPhone, Android_Phone,
        Android_Pult_ByMouse, Android_ShareBox, Android_TV, AnyAndroid, AnyChromium, AnyLinux, AnyPCL,
        AnyTvOS, AnyWin64, AnyWindows, ComputerApp, ConnectBox, CpcUWP, CpcVisualDesigner, DFDTVsmart_cs,
        Dratetia, HBBTV, IOS9Tvos, IPTV255, IPTV_Demo, IPTV_Lite, IPTV_Medium, IPTV_Platinum, IPhone, Ios,
        IranV7, IranV7_3_5F, LG_WEB_OS, Linux, LinuxNative, Linux_PC, Mac, Microsoft_MediaCenter, Mobile,
        NetWork, OpenTV, Pd_android, Pd_winMedia, Pd_winMedia2, Pd_winProgdvb, Pd_winProgdvbOther, PrgDvbTv,
        TV400, UniversalAndroid, UniversalLinuxDesktop, UniversalWP, UniversalWindows, Vostok,
        WP80_WS81_X86WinForms, WP81, WebBrowser, Win, Win32FormDevUAP_cs, Win32Form_progTv_cs, Win32Portable,
        Win32Windows, Win32WindowsDesktopMeldaTra, Win32WindowsDesktopNewMeldaTra,
        Win32WindowsDesktopProvider2, Win32WindowsDesktopSmartRec, Win32WindowsNative, Win6Xwmp, WinFormENG,
        WinFormRUS, WinForms, WinStore81, WinVLC, WinVista7, Win_X64WPF, Win_X64WinForms, Win_X86WinForms,
        Windows, WindowsNative, WindowsWPF, Windows_MeldaTra, Windows_PC, Wp8, ZentevikTv, android, cpcCputer,
        /// <summary>
        /// These lowercase names fail the case-sensitive "Win" prefix test, so
        /// IsAnyWindowsCpcPlatform returns false for win_2000, win_old and win_old_2.
        /// </summary>
        cpcCputerSparkPlus, cpcPc, iOS, iPhone, net_multiscreen, net_singlescreen, win_2000, win_old,
        win_old_2,
        // spellings the UIC layer uses
        Apple_iOSiPad_arm64, Apple_macOS, Apple_macOSm1, BlackBerry10, CPC_APP_ANDROID_20_KITKAT_STBOLD, CPC_APP_ANDROID_PHONE, CPC_APP_ANDROID_STB, CPC_APP_ANDROID_TV, CPE_WP8, Desktop, LinuxGTK, MacOs, ProgDVB_WinPc, ProgDVB_WinPhone, UWP, Unknown, WPF_WinForms, Win10UWP, Win32, Win64, Win9Xwmp, WinCE, WinMsCe, WinPhone, WinX64, WindowWin, WindowsForms, WindowsFormsARM, Zentevik903, win32_chromecast, win32_playerOnly,
        /// <summary>
        /// Win32_XP passes the "Win" prefix test and counts as Windows; none of these members is in
        /// either fixed case list.
        /// </summary>
        Cydanor, ProgTVWindows, SysatiaCairo, SysatiaOslo, SysatiaPelbeDex, another, Win32_XP, Android_v3,
    }
}

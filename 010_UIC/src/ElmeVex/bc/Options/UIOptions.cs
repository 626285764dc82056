/*
 * Holds the user interface preferences and saves them in the "Options" section of an INI file.
 * Load keeps the given ini and reads each key with the current value as fallback, so values set by
 * SetDefault beforehand act as defaults for missing keys. Save writes through the ini kept by
 * Load, so Load must run first. Some setters push values straight into skin globals or the scaling
 * code.
 */
namespace ElmeVex.bc.Options
{
public class UIOptions
{
	public static bool bChannelListListVod { get { return bc.Customization._m.g_bCustomORSMode; } }
	private int		m__ScaleDirect = 0;
	/// <summary>
	/// Clamps to 50..400 (30 becomes 50, 500 becomes 400), then passes the clamped value on to the
	/// scaling code on every set. The field starts at 0 until the first set.
	/// </summary>
	public int		m_ScaleDirect { get { return m__ScaleDirect; } set { if(value < 50) m__ScaleDirect = 50; else if(value > 400) m__ScaleDirect = 400; else m__ScaleDirect = value; ElmeVex.Improvers.ImproverBase._m.UpdateScaleDependedFromDpi(m__ScaleDirect); } }
	public bool		m_bShowIconInTreyBar;
	public bool		m_bShowIconInTaskBar;
	/// <summary>
	/// Has no field of its own: it is the inverse of a static skin flag, so every instance shares
	/// it.
	/// </summary>
	public bool		m_bShowHints { get { return DaldeRix.Skins.GUIChannelListView.g_DisableToolTip ? false : true; } set { DaldeRix.Skins.GUIChannelListView.g_DisableToolTip = value ? false : true; } }
	public bool		m_bSnapToDesktopBorder = false;
	private bool	m__bSingleClickChannelSelect = false;
	public bool		m_bSingleClickChannelSelect { get { return m__bSingleClickChannelSelect; } 
													// The bottom caption tooltip shows only when
													// single-click select is off and hints are on. It
													// uses the hints value at this moment and is not
													// recomputed when ShowHints changes later; Load
													// reads this key before ShowHints.
													set { m__bSingleClickChannelSelect = value; DaldeRix.Skins.GUIChannelListView.g_ShowCaptionToolTipBottom = !value && m_bShowHints; } }
	public ElmeVex.Actions.ELeftRightUsing m_LeftRightUsing;
	public ElmeVex.Actions.ELeftRightUsing m_UpDownUsing;
	public bool m_bVolumeKeyAsUpDown10x = false;
	public bool m_bChPlusKeyAsUpDown10x = false;

	private Tools.NetIniFile	m_ini = null;

	public void Load(Tools.NetIniFile ini)
	{
		m_ini = ini;
		m_bSingleClickChannelSelect = m_ini.ReadBool("Options", "SingleClickSelect", m_bSingleClickChannelSelect);
		m_ScaleDirect				= m_ini.ReadInt("Options", "Scale2", m_ScaleDirect);
		m_bShowHints				= m_ini.ReadBool("Options", "ShowHints", m_bShowHints); 
		m_bShowIconInTreyBar		= m_ini.ReadBool("Options", "MinToTrey", m_bShowIconInTreyBar);
		m_bShowIconInTaskBar		= m_ini.ReadBool("Options", "ShowIconInTaskBar", m_bShowIconInTaskBar);
		m_bSnapToDesktopBorder		= m_ini.ReadBool("Options", "SnapToDesktopBorder", m_bSnapToDesktopBorder);
		m_LeftRightUsing = (ElmeVex.Actions.ELeftRightUsing)m_ini.ReadInt("Options", "LeftRightUsing", (int)m_LeftRightUsing);
		m_UpDownUsing = (ElmeVex.Actions.ELeftRightUsing)m_ini.ReadInt("Options", "UpDownUsing", (int)m_UpDownUsing);
		m_bVolumeKeyAsUpDown10x	= m_ini.ReadBool("Options", "VolumeKeyAsUpDown10x", m_bVolumeKeyAsUpDown10x);
		m_bChPlusKeyAsUpDown10x	= m_ini.ReadBool("Options", "ChPlusKeyAsUpDown10x", m_bChPlusKeyAsUpDown10x);
	}

	public void Save(Tools.NetIniFile ini)
	{
		// Writes through the ini kept by Load; the ini argument is not used.
		m_ini.WriteBool("Options", "SingleClickSelect", m_bSingleClickChannelSelect);
		m_ini.WriteInt( "Options", "Scale2", m_ScaleDirect);
		m_ini.WriteBool("Options", "ShowHints", m_bShowHints);
		m_ini.WriteBool("Options", "MinToTrey", m_bShowIconInTreyBar);
		m_ini.WriteBool("Options", "ShowIconInTaskBar", m_bShowIconInTaskBar);
		m_ini.WriteBool("Options", "SnapToDesktopBorder", m_bSnapToDesktopBorder);
		m_ini.WriteInt("Options", "LeftRightUsing", (int)m_LeftRightUsing);
		m_ini.WriteInt("Options", "UpDownUsing", (int)m_UpDownUsing);
		m_ini.WriteBool("Options", "VolumeKeyAsUpDown10x", m_bVolumeKeyAsUpDown10x);
		m_ini.WriteBool("Options", "ChPlusKeyAsUpDown10x", m_bChPlusKeyAsUpDown10x);
	}

	public static int GetDefaultScale()
	{
		int dpiX, dpiY;
		CommonWin32.Display.GetDPI(out dpiX, out dpiY);
		double max = System.Math.Max(dpiX, dpiY);
		// Uses the larger axis; for example, 144 DPI gives 144 / 96 * 100 = 150.
		int res = (int)(max / 96.0 * 100.0);
		return res;
	}
	public void	SetDefault()
	{
		m_bSingleClickChannelSelect = true;
		// A customization FontScale string overrides the DPI default, and it still goes through
		// the 50..400 clamp. With no customization, scale and tray flag keep their previous
		// values.
		if(bc.Customization._m != null) { m_ScaleDirect = Tools.MyStrings.SafeToInt(bc.Customization._m.GetString(bc.Customization.EStrings.FontScale, GetDefaultScale().ToString())); }
		if(bc.Customization._m != null) { m_bShowIconInTreyBar = bc.Customization._m.GetFlag(bc.Customization.EFlags.ShowIconInTreyBar, true); }
		m_bShowIconInTaskBar = true;
		m_bShowHints = true;
		m_LeftRightUsing = ElmeVex.Actions.ELeftRightUsing.TimeShift;
		m_UpDownUsing = ElmeVex.Actions.ELeftRightUsing.ChangeChannel;
		m_bVolumeKeyAsUpDown10x = true;
		m_bChPlusKeyAsUpDown10x = true;
		m_bSnapToDesktopBorder = true;
	}
}
}//namespace

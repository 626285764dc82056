namespace DaldeRix.Skins.Common
{
	/// <summary>Font scale factors of the GUI: the system DPI one and the one the user chose.</summary>
	public static class MyGuiScale
	{
		public static float g_FontScaleDivBySys = 1f;
		public static float g_FontScaleUserValue = 1f;
	}
}

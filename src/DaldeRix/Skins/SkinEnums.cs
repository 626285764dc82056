namespace DaldeRix.Skins
{
	/// <summary>How a skin image fills its control.</summary>
	public enum ImageStretchType
	{
		NoStretch,
		OneToOne,
		Center,
		CenterImage,
		Stretched,
		HorizontalVertical,
		All,
		Crop,
		ZoomTest
	}

	public enum ImageOpacity
	{
		Opaque,
		Transparent
	}

	public enum SkinProgressBarStyleMode
	{
		Normal,
		Solid,
		Continuity,
		Percentage,
		Horizontal,
		FSHorizontal,
		Mode1,
		One,
		CharacterAndPicture
	}

	/// <summary>Normal regions are drawn; Shape regions also cut the window outline.</summary>
	public enum SkinRegionType
	{
		Normal,
		Shape
	}

	public enum ScrollBarVisibility
	{
		Auto,
		Hidden,
		Never
	}

	public enum TreeViewMultiSelect
	{
		None,
		SelectCtrl,
		Division
	}

	public enum FittedFormMode
	{
		None,
		LockSize,
		FitToVideo
	}
}

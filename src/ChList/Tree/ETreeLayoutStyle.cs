using System;

namespace ChList.Tree
{
	public enum ETreeLayoutStyle {
		Default = 0,
		Compact,
		CompactWithLogo,
		Enlarge,
		Grid,
		GridAlways,
		Horizontal,
		LargeLogo,
		LeftRightEPG,
		LogoLargeSize,
		LogoStandartSize,
		NoLogos,
		Normal,
		OnlyDescription,
		Simple,
		Smal_Desctiption_Logo,
		TvList_Style,
		Vertical,
		WithLogo,
		compact,
		ctSingleLine,
		standart,
		usual
	}
}

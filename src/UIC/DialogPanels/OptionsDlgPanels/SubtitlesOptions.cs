/*
 * Builds the subtitles options page. It always adds three preferred-language selectors, and adds
 * display time, scale, font, colour and background controls only when the ProgDVB engine is
 * possible. Simple mode hides every advanced control and the second and third language selectors,
 * so only the first language stays visible. Each visibility change ends with a relayout request to
 * the page owner. UpdateSettingsOnUI does nothing here.
 */
using System.Collections.Generic;
using CPC.Engines.Settings;
using UIC.UIElementModels;
using UIC.UIElementModels.ColorSelector;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
	class SubtitlesOptions : BaseDlgPanel
	{
		/// <summary>
		/// Holds one selector per language slot, at indices 0 to 2; SwitchSimpleMode relies on
		/// indices 1 and 2 existing.
		/// </summary>
		List<PreferredSubtitlesLng> _PreferredLngBoxComboxPanels = new List<PreferredSubtitlesLng>();
		/// <summary>
		/// Starts false to match the fully shown layout the constructor builds, so the first
		/// SwitchSimpleMode(false) returns at once.
		/// </summary>
		bool _bSimpleMode = false;
		SubtitlesDisplayTime? _DisplayTime = null;
		UIC.UIElementModels.ColorSelector.BaseModel? _SubtitlesColor = null;
		UIC.UIElementModels.ColorSelector.BaseModel? _SubtitlesPerimeterColor = null;
		SubtitlesBackRect? _SubtitlesBackRect = null;
		SubtitlesBackTransparencyScale? _SubtitlesBackTransparencyScale = null;
		SubtitlesScale? _SubtitlesScale = null;
		SubtitlesFont? _SubtitlesFont = null;
		IDivLineView? _Div1 = null;
		IDivLineView? _Div2 = null;

		public SubtitlesOptions(ContextParams cp)
			: base(cp)
		{
			var creator = cp.Creator;

			// The index tells each selector which preference slot it edits, so the three panels
			// appear in priority order.
			for (int index = 0; index < 3; index++)
			{
				_PreferredLngBoxComboxPanels.Add(new PreferredSubtitlesLng(this, index));
			}

			if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible) _Div1				= UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
			if (CPC.Customization.GlobalCPC.IsProgDVBEnginePossible)
			{
				_DisplayTime = new SubtitlesDisplayTime(this);
				_Div2 = UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				_SubtitlesScale = new SubtitlesScale(this, creator.RootGroup);
				var fontList = CPC.PlatformDepended.PlatformDeviceInfo.GetFontList();
				// The font selector is left null when the platform gives no font list, and
				// SwitchSimpleMode then skips it.
				if(fontList != null)
				{
					_SubtitlesFont = new SubtitlesFont(this, fontList);
				}
				_SubtitlesColor = new SubtitlesColor(this, creator.RootGroup);
				if (fontList != null) UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
				_SubtitlesPerimeterColor = new SubtitlesPerimeterColor(this, creator.RootGroup);
				_SubtitlesBackRect = new SubtitlesBackRect(this);
				_SubtitlesBackTransparencyScale = new SubtitlesBackTransparencyScale(this, creator.RootGroup);
				// The transparency scale starts enabled only if the background-rectangle option is
				// currently on in the UI; it is created after that option so its value can be read
				// here.
				_SubtitlesBackTransparencyScale.Enable(_SubtitlesBackRect.GetValueFromUI());
				// Handing the scale to the background-rectangle control links the two controls
				// after both exist.
				_SubtitlesBackRect._SubtitlesBackTransparencyScale = _SubtitlesBackTransparencyScale;
			}
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Subtitles");
		}

		public override void SwitchSimpleMode(bool simple)
		{
			// Repeated calls with the same mode return early, which avoids a needless relayout.
			if (_bSimpleMode == simple) return;
			_bSimpleMode = simple;
			if (_Div1 != null) _Div1.IDivLineView_SetVisible(!simple);
			if (_Div2 != null) _Div2.IDivLineView_SetVisible(!simple);
			if (_DisplayTime						!= null) _DisplayTime				.SetVisible(!simple);
			if (_SubtitlesColor						!= null) _SubtitlesColor			.SetVisible(!simple);
			if (_SubtitlesPerimeterColor			!= null) _SubtitlesPerimeterColor	.SetVisible(!simple);
			if (_SubtitlesBackRect					!= null) _SubtitlesBackRect			.SetVisible(!simple);
			if (_SubtitlesScale						!= null) _SubtitlesScale			.SetVisible(!simple);
			if (_SubtitlesFont						!= null) _SubtitlesFont				.SetVisible(!simple);
			if (_SubtitlesBackTransparencyScale		!= null) _SubtitlesBackTransparencyScale.SetVisible(!simple);
			// Indices 0 to 2 are always filled by the constructor; slot 0 is never hidden.
			_PreferredLngBoxComboxPanels[1].SetVisible(!simple);
			_PreferredLngBoxComboxPanels[2].SetVisible(!simple);
			Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
		}
		public override void UpdateSettingsOnUI(AllSettings s)
		{}
	}
}

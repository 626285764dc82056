/*
 * Builds and applies the properties page for one channel tree. The constructor adds controls for
 * caption, style, number display, grouping, sorting and scan-point choice, depending on platform,
 * tree kind and the tree's capabilities. ApplyOptions writes them back into the tree parameters
 * and sorts the change into none, resort, regroup or recreate. For an existing tree it performs at
 * most one of those; for a new tree it rebuilds and saves the tree in full. Optional controls stay
 * null when not built, and each read of them checks for that.
 */
using BaseUtils;
using ChList;
using ChList.Storage;
using ChList.Tree;
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.Settings;
using CPC.Loc;
using CPC.Loc.Languages;
using CPC.PlatformDepended;
using CPC.Settings;
using Filtering;
using Providers;
using Providers.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using UIC;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftMenuPages.ChListModel;
using UIC.PlatformDepended.API;
using UIC.PlatformDepended.VLC;
using UIC.PopupDialogs;
using UIC.TVSources;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;

namespace UIC.LeftMenuPages
{
	internal class ChannelListProperties : LeftMenuPageModelContext
	{
        /// <summary>
        /// Kinds of structural change found by ApplyOptions; in the existing-tree path only one of
        /// them is carried out.
        /// </summary>
        private enum EChangeResult
        {
	        None, Resort, Regroup, Recreate
        }

		public ChannelListProperties(object parentView, LeftMenuPageModelContext.ContextParams cp, MenuPanelInitParams imps) : base(cp)
		{
			// ObjectParam must be a ChannelTree; any other object leaves _Tree null, and the next
			// line throws.
			_Tree = (imps.ObjectParam as ChannelTree);
			_TreeParams = _Tree.Parameters;
			m_bNewFormMode = imps.BoolParam;
			EGroupType[] groupTypes;
			// groupTypes holds the grouping options the tree offers; its length decides below
			// between a combo box, a single checkbox or no grouping control.
			EListCaps eListCaps = _Tree.Info_GetCaps(null, false, out groupTypes);
			UIElementModelsViewCreator creator = cp.Creator;
			bool bFavorites = _Tree is FavoritesTree;
			bool bMostPopular = _Tree is MostPopularTree;
            _Caption = new TextBoxModel(this, creator.RootGroup, g.GetString("ChName"), _Tree.GetTreeCaption(), "cap", null);
            _Caption.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
			// Set when any control lands in the middle block, so its closing divider is drawn only
			// if the block is not empty.
			bool bDivNeeded = false;
			if (GlobalCPC.CpcPlatform == CPC.CpcPlatform.Win32)
			{
				if (!_Tree.Parameters.IsOnlyLocalFiles())
				{
					bDivNeeded = true;					
                    _ChannelListStyleMeldaTra = new ChannelListStyleMeldaTra(this, _Tree.Parameters);
                    _ChannelListStyleMeldaTra.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
					if ((eListCaps & EListCaps.CanChangeProperties) != EListCaps.NoCaps)
					{
						_ShowNumbers = new BaseModel2(this, g.GetString("Show numbers"), (_TreeParams.m_ChannelNumberMode & EChannelNumberMode.Number) > (EChannelNumberMode)0, null);
					}
				}
				if ((eListCaps & EListCaps.CanChangeSatPositions) != EListCaps.NoCaps)
				{
					bDivNeeded = true;
					_ShowSatPositions = new BaseModel2(this, g.GetString("Show satellite positions"), (_TreeParams.m_ChannelNumberMode & EChannelNumberMode.SatPosition) > (EChannelNumberMode)0, null);
				}
			}
			else
			{
				if (!_Tree.Parameters.IsOnlyLocalFiles())
				{
					bDivNeeded = true;					
                    _ChannelListStyleProgTV = new ChListStyleForLogos(this);
					if (!OwnerAppWindow.DisplayState.bIsPossibleForExtWidthPanel)
					{
						_OnAllScreen = new BaseModel2(this, g.GetString("ChList on all screen"), Options.GetChListOnAllScreen(OwnerAppWindow), null);
					}
				}
				if (GlobalUI.IsGridChannelListPossible)
				{
					bDivNeeded = true;
					_OnlyOneColumn = new BaseModel2(this, g.GetString("Always one column"), Options.bForceOneColumnList, null);
				}
			}
			if (bDivNeeded)
			{
				UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
			}
			// Two or more group types get a combo box; exactly one gets an enable checkbox, ticked
			// when the tree currently groups; none leaves both null, so the group type stays as
			// stored.
			if (groupTypes.Length > 0)
			{
				if (groupTypes.Length > 1)
				{
                    _GroupBy = new ChannelListGroupBy(this, _Tree);
                    _GroupBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
				}
				else
				{
					string text = g.GetString("EnableGroup");
					bool bGroupEnabled = _Tree.Parameters.m_GroupType != EGroupType.NoGroups;
					_GroupCheckBox = new BaseModel2(this, text, bGroupEnabled, null);
				}
			}
			// The most-popular tree is not handed to the sort control.
			_SortBy = new ChannelListSortBy(this, _TreeParams, bMostPopular ? null : _Tree);
            _SortBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
			// Scan-point checkboxes appear only for ordinary trees and only when all channels
			// together hold more than one scan point; otherwise the checkbox list stays empty and
			// ApplyOptions skips scan points.
			if (!bFavorites && !bMostPopular)
			{
				List<BaseTypes.Channel> allChannels = ChannelList._m.GetSubChannelListProc(ESubListType.All, null, null);
				this._ScanPoints = InfoFunctions.GetScanPoints(allChannels);
				if (this._ScanPoints.Count > 1)
				{
					foreach (BaseTypes.ShortProviderID shortProviderID in this._ScanPoints)
					{
						string text = ProvidersManager.stGetProviderCaptionByShortProviderID(shortProviderID);
						BaseModel2 baseModel = new BaseModel2(this, text, _Tree.Parameters.IsScanPointPresent(shortProviderID), null);
						this._ScanPointsCheckBoxs.Add(baseModel);
					}
					// Scan points saved in the tree but not among those found in the channels are
					// appended with a ticked box, so both lists stay aligned by index; a match
					// needs equal device ID, LNB and position.
					int count = this._ScanPoints.Count;
					foreach (BaseTypes.ShortProviderID treeScanPoint in _Tree.Parameters.GetScanPoints())
					{
						bool bPresentInForAdd = false;
						for (int j = 0; j < count && !bPresentInForAdd; j++)
						{
							BaseTypes.ShortProviderID knownScanPoint = this._ScanPoints[j];
							if (knownScanPoint.m_DeviceID.Compare(treeScanPoint.m_DeviceID) == 0 && knownScanPoint.m_Lnb == treeScanPoint.m_Lnb && knownScanPoint.m_Position == treeScanPoint.m_Position)
							{
								bPresentInForAdd = true;
							}
						}
						if (!bPresentInForAdd)
						{
							this._ScanPoints.Add(treeScanPoint);
							string text = ProvidersManager.stGetProviderCaptionByShortProviderID(treeScanPoint);
							BaseModel2 baseModel2 = new BaseModel2(this, text, true, null);
							this._ScanPointsCheckBoxs.Add(baseModel2);
						}
					}
					UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
				}
			}
			this._StatisticLevel = new LabelModel(this, creator.RootGroup, "", false, false, false);
			this.UpdateCounter();
			if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Verbose)
			{
				new LabelModel(this, creator.RootGroup, _Tree.Parameters.m_FileName, false, false, false);
			}
			if (bMostPopular)
			{
				new ButtonModel(this, creator.RootGroup, g.GetString("Channel_numbers_Clear"), "", new EventHandler(this.ClearClick), true, false);
			}
		}

		/// <summary>
		/// Reads the tree's counts into the statistic label: 12 channels and 3 files give "12" with
		/// the channels label, a space, then "3" with the files label; a zero count drops its part,
		/// and zero of both shows the empty label.
		/// </summary>
		private void UpdateCounter()
		{
			int channelCount;
			int fileCount;
			_Tree.Info_GetStatistic(out channelCount, out fileCount);
			string text = "";
			if (channelCount > 0)
			{
				text = string.Format("{0} {1}", channelCount, g.GetString("FolderInfo_channels"));
			}
			if (fileCount > 0)
			{
				if (text != "")
				{
					text += " ";
				}
				text += string.Format("{0} {1}", fileCount, g.GetString("FolderInfo_files"));
			}
			if (text == "")
			{
				text = g.GetString("VOD_Empty");
			}
			_StatisticLevel.SetText(text);
		}

		public override string GetCaption()
		{
			return g.GetString("List properties");
		}

		public override LeftMenuPageModelContext.EApplyDialogResult ApplyOptions()
		{
			EChangeResult echangeResult = EChangeResult.None;
			// The old mode is kept to detect a change. The new one starts from Unknown and ORs in
			// SatPosition and Number for each ticked box. It falls back to PhysicalChannelNo when
			// nothing was added, e.g. when both boxes are unticked or absent.
			EChannelNumberMode channelNumberMode = this._TreeParams.m_ChannelNumberMode;
			this._TreeParams.m_ChannelNumberMode = EChannelNumberMode.Unknown;
			if (_ShowSatPositions != null && _ShowSatPositions.GetValueFromUI())
			{
				this._TreeParams.m_ChannelNumberMode |= EChannelNumberMode.SatPosition;
			}
			if (_ShowNumbers != null && _ShowNumbers.GetValueFromUI())
			{
				this._TreeParams.m_ChannelNumberMode |= EChannelNumberMode.Number;
			}
			if (this._TreeParams.m_ChannelNumberMode == EChannelNumberMode.Unknown)
			{
				this._TreeParams.m_ChannelNumberMode = EChannelNumberMode.PhysicalChannelNo;
			}
            bool bIsCompactStyle = _ChannelListStyleMeldaTra == null ? false : _ChannelListStyleMeldaTra.IsCompact();
            // Compared before the flag is rewritten: a tree with CompactStyle set and no compact
            // choice or no style control gives false here, so the style is updated and the result
            // asks for RemoveMenuFromTop.
            var bEqualUiStyle = ((_TreeParams.m_TreeFlags & ETreeFlags.CompactStyle) != 0) == bIsCompactStyle;
            this._TreeParams.m_TreeFlags = (this._TreeParams.m_TreeFlags & ~ETreeFlags.CompactStyle) | (bIsCompactStyle ? ETreeFlags.CompactStyle : ETreeFlags.None);
			// A sort change only marks Resort; the scan-point and group checks below can replace
			// it.
			if (_SortBy.GetUIMode() != this._TreeParams.m_SortType)
			{
				echangeResult = EChangeResult.Resort;
			}
			if (_ChannelListStyleProgTV != null)
			{
				_ChannelListStyleProgTV.OnOK();
			}
			// Recreate is chosen when the ticked set differs from the saved set. For example,
			// saved {A,B} and ticked {A,C} have equal counts, but C is not saved, so the tree is
			// recreated. An empty saved set with nothing ticked causes no change. The ticked set
			// is stored in every case.
			if (this._ScanPointsCheckBoxs.Count > 0)
			{
				List<BaseTypes.ShortProviderID> list = new List<BaseTypes.ShortProviderID>();
				for (int j = 0; j < this._ScanPointsCheckBoxs.Count; j++)
				{
					if (this._ScanPointsCheckBoxs[j].GetValueFromUI())
					{
						list.Add(this._ScanPoints[j]);
					}
				}
				List<BaseTypes.ShortProviderID> scanPoints = this._Tree.Parameters.GetScanPoints();
				if (scanPoints.Count == 0)
				{
					if (list.Count > 0)
					{
						echangeResult = EChangeResult.Recreate;
					}
				}
				else
				{
					if (list.Count != scanPoints.Count)
					{
						echangeResult = EChangeResult.Recreate;
					}
					else
					{
						for (int k = 0; k < list.Count; k++)
						{
							if (!this._Tree.Parameters.IsScanPointPresent(list[k]))
							{
								echangeResult = EChangeResult.Recreate;
								break;
							}
						}
					}
				}
				this._Tree.Parameters.SetScanPoints(list);
			}
			List<BaseTypes.Channel> subChannelListProc = ChannelList._m.GetSubChannelListProc(ESubListType.All, null, null);
			// A newly created tree is always rebuilt from all channels without saving, regrouped
			// to the chosen type, then saved with the channel list; Regroup is recorded only so
			// the in-place node refresh below is skipped.
			if (this.m_bNewFormMode)
			{
				this._Tree.Creator_RecreateDynamicTreeWithoutSave(subChannelListProc);
				EGroupType unknow = GetGroupTypeFromUI();
				if (_Tree.Parameters.m_GroupType != unknow)
				{
					echangeResult = EChangeResult.Regroup;
				}
				_Tree.Creator_Regroup(unknow);
				_Tree.Save(null);
				ChannelList._m.Save(new SaveParameters());
			}
			else
			{
				EGroupType eGroupType = GetGroupTypeFromUI();
				// A recreate is not downgraded to a regroup; the group type is stored before the
				// switch acts, whichever branch runs.
				if (_Tree.Parameters.m_GroupType != eGroupType && echangeResult != EChangeResult.Recreate)
				{
					echangeResult = EChangeResult.Regroup;
				}
				this._Tree.Parameters.m_GroupType = eGroupType;
				switch (echangeResult)
				{
				case EChangeResult.Resort:
					this._Tree.Creator_Sort(_SortBy.GetUIMode());
					break;
				case EChangeResult.Regroup:
					this._Tree.Creator_Regroup(eGroupType);
					break;
				case EChangeResult.Recreate:
					this._Tree.Creator_RecreateDynamicTree(subChannelListProc);
					break;
				}
			}
			// May be null; each use below checks it.
			IUIChannelTree uIChannelTree = (ChannelList._m.GetUiChannelTreeIfCurrent(this._Tree));
			// The most-popular tree saves its settings and is rebuilt in full; any other tree
			// whose only change is the number mode just refreshes its visible nodes.
			if (this._Tree is MostPopularTree)
			{
				ChListOptions._m.m_MostPopularSettings.Save();
				TreesManager.GetMostPopularList().TotalRecreate2();
			}
			else if (echangeResult == EChangeResult.None && this._TreeParams.m_ChannelNumberMode != channelNumberMode && uIChannelTree != null)
			{
				uIChannelTree.RefreshDataInNodes(null);
			}
            if (!bEqualUiStyle && uIChannelTree != null)
			{
                uIChannelTree.UpdateStyle();
            }
			// A style change asks to remove the menu from the top; caption and number-mode changes
			// add the Changed flag.
			EApplyDialogResult eApplyDialogResult = !bEqualUiStyle ? EApplyDialogResult.RemoveMenuFromTop : EApplyDialogResult.None;
			if (this._Tree.GetTreeCaption() != this._Caption.GetValueFromUI())
			{
				this._Tree.SetTreeCaption(this._Caption.GetValueFromUI());
				if (uIChannelTree != null)
				{
					uIChannelTree.OnChangeCaption(this._Caption.GetValueFromUI(), this._Tree);
				}
				eApplyDialogResult |= EApplyDialogResult.Changed;
			}
			if (this._TreeParams.m_ChannelNumberMode != channelNumberMode)
			{
				eApplyDialogResult |= EApplyDialogResult.Changed;
			}
			if (this._OnAllScreen != null)
			{
				Options.SetChListOnAllScreen(OwnerAppWindow, this._OnAllScreen.GetValueFromUI());
			}
			if (this._OnlyOneColumn != null)
			{
				Options.bForceOneColumnList = this._OnlyOneColumn.GetValueFromUI();
			}
			// The tree is saved only when the result is RemoveMenuFromTop or above in the enum's
			// order; the whole-screen and one-column options above are written regardless.
			if (eApplyDialogResult >= LeftMenuPageModelContext.EApplyDialogResult.RemoveMenuFromTop)
			{
				this._Tree.Save(null);
			}
			return eApplyDialogResult;
		}

		/// <summary>
		/// The combo's value wins, then the checkbox, then the tree's current type. A ticked
		/// checkbox takes the first type collected from the tree, unless that is NoGroups and
		/// another exists; then the second is used.
		/// </summary>
		private EGroupType GetGroupTypeFromUI()
		{
			if (this._GroupBy != null)
			{
				return this._GroupBy.GetUIMode();
			}
			if (this._GroupCheckBox != null)
			{
				EGroupType[] groups = this._Tree.Info_CollectGroupsFromTree();
				if (!this._GroupCheckBox.GetValueFromUI())
				{
					return EGroupType.NoGroups;
				}
				if (groups[0] != EGroupType.NoGroups || groups.Length <= 1)
				{
					return groups[0];
				}
				return groups[1];
			}
			else
			{
				return this._Tree.Parameters.m_GroupType;
			}
		}

		/// <summary>
		/// Only asks for confirmation; the clear itself runs in DoClearTree when the dialog calls
		/// it back.
		/// </summary>
		private void ClearClick(object ev, EventArgs eventArgs)
		{
			ShortFunctions.MessageBox_Dlg(g.GetString("Caption_Confirmation"), g.GetString("Do you wish to clear channels"), new NoPCL.SimpleEventHandler(this.DoClearTree), this.OwnerAppWindow);
		}

		private void DoClearTree()
		{
			ChannelList._m.ClearMostPopular();
			// Refreshes the statistic label so it shows the counts after the clear.
			this.UpdateCounter();
		}

		private ChannelTree _Tree;

		private ChListTreeParameters _TreeParams;

		private bool m_bNewFormMode;

		private TextBoxModel _Caption;

		/// <summary>
		/// Built only on Win32 for lists not limited to local files; _ChannelListStyleProgTV is the
		/// style control used on the other platforms.
		/// </summary>
		private ChannelListStyleMeldaTra _ChannelListStyleMeldaTra;

		private ChListStyleForLogos _ChannelListStyleProgTV;

		private BaseModel2 _ShowNumbers;

		private BaseModel2 _ShowSatPositions;

		private BaseModel2 _OnAllScreen;

		private BaseModel2 _OnlyOneColumn;

		private ChannelListGroupBy _GroupBy;

		private BaseModel2 _GroupCheckBox;

		private ChannelListSortBy _SortBy;

		private LabelModel _StatisticLevel;

		/// <summary>
		/// Index-aligned with _ScanPointsCheckBoxs: box j decides whether point j is kept.
		/// </summary>
		private List<BaseTypes.ShortProviderID> _ScanPoints = new List<BaseTypes.ShortProviderID>();

		private List<BaseModel2> _ScanPointsCheckBoxs = new List<BaseModel2>();
	}
}

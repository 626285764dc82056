/*
 * Builds and applies a properties panel for one channel tree. The constructor reads the tree's
 * capabilities, its parameters and the global options to decide which controls to create.
 * ApplyOptions later reads those controls back, writes the tree parameters and options, and runs
 * the smallest rebuild that covers the changes. A control that was never created stays null, and
 * ApplyOptions and GetGroupTypeFromUI treat a null control as not shown. For the most-popular tree
 * the panel also has a clear button that empties that list after confirmation.
 */
using System;
using NoPCL;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UIC.ChannelList;
using UIC.Helpers;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.TextBox;
using BaseTypes;
using ChList;
using ChList.Storage;
using ChList.Tree;
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Helpers;
using static CPC.Loc;
using static CPC.PlatformDepended;
using Providers;

namespace UIC.DialogPanels.ChListDlgPanels
{
    class ChannelListPropertiesDlgPanel : BaseDlgPanel
    {
        /// <summary>
        /// Kind of rebuild ApplyOptions needs. A later check overwrites an earlier Resort rather than
        /// combining, so Regroup replaces Resort and Recreate replaces Resort.
        /// </summary>
        enum EChangeResult
        {
            None,
            Resort,
            Regroup,
            Recreate
        }

        /// <summary>
        /// The tree being edited, taken from the init params; it must be a ChannelTree because the
        /// constructor dereferences it at once.
        /// </summary>
        ChannelTree _Tree;
        ChListTreeParameters _TreeParams;
        /// <summary>
        /// When set, ApplyOptions always rebuilds and regroups the tree from the base channel list,
        /// then saves both the tree and the whole channel list.
        /// </summary>
        bool m_bNewFormMode;

        TextBoxModel _Caption;

        /// <summary>
        /// Only one of these two style controls is created, chosen by GlobalCPC.CpcPlatform; the
        /// other stays null.
        /// </summary>
        ChannelListStyleProgDVB _ChannelListStyleProgDVB;
        ChListStyleForLogos _ChannelListStyleProgTV;
        /// <summary>
        /// Optional checkboxes; each stays null when the constructor decides not to show it.
        /// </summary>
        BaseModel2 _ShowNumbers;
        BaseModel2 _ShowSatPositions;
        BaseModel2 _OnAllScreen;
        BaseModel2 _OnlyOneColumn;
        /// <summary>
        /// _GroupBy is created when more than one group type is available and _GroupCheckBox when
        /// exactly one, so at most one of them exists.
        /// </summary>
        ChannelListGroupBy _GroupBy;
        BaseModel2 _GroupCheckBox;
        ChannelListSortBy _SortBy;
        /// <summary>
        /// UpdateCounter rewrites this label with the tree's channel and folder counts.
        /// </summary>
        UIElementModels.LabelModel _StatisticLevel;

        /// <summary>
        /// Adds controls top to bottom to the creator's root group and puts a divider after each
        /// section that actually received controls.
        /// </summary>
        public ChannelListPropertiesDlgPanel(ContextParams cp, DlgPanelInitParams imps)
            :base(cp)
        {
            _Tree = imps.ObjectParam as ChannelTree;
            _TreeParams = _Tree.Parameters;
            m_bNewFormMode = imps.BoolParam;

            EGroupType[] availableGroups;
            // Info_GetCaps also returns the group types the tree allows; how many there are
            // decides which grouping control is built below.
            EListCaps listCaps = _Tree.Info_GetCaps(null, false, out availableGroups);
            UIElementModelsViewCreator creator = cp.Creator;

            bool IsFavoritesTree = _Tree is FavoritesTree;
            bool IsMostPopularTree = _Tree is MostPopularTree;

            _Caption = new TextBoxModel(this, creator.RootGroup, Loc.g.GetString("ChName"), _Tree.GetTreeCaption(), "cap", null);
            _Caption.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            bool presentAtLeastOneElement = false;

            // On PrgDvbTv the panel offers the compact style, numbers and satellite positions; on
            // other platforms it offers the logo style, full-screen and one-column options.
            if (GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.PrgDvbTv)
            {
                // The style and numbering controls are skipped for trees that hold only local
                // files.
                if (!_Tree.Parameters.IsOnlyLocalFiles())
                {
                    presentAtLeastOneElement = true;
                    _ChannelListStyleProgDVB = new ChannelListStyleProgDVB(this, _Tree.Parameters);
                    _ChannelListStyleProgDVB.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

                    if ((listCaps & EListCaps.CanChangeChNumbers) != 0)
                    {
                        _ShowNumbers = new BaseModel2(this, Loc.g.GetString("Show numbers"),
                            (_TreeParams.m_ChannelNumberMode & EChannelNumberMode.DisplayNumbers) != 0, null, null);
                    }
                }

                if ((listCaps & EListCaps.CanChangeSatPositions) != 0)
                {
                    presentAtLeastOneElement = true;
                    _ShowSatPositions = new BaseModel2(this, Loc.g.GetString("Show satellite positions"),
                        (_TreeParams.m_ChannelNumberMode & EChannelNumberMode.DisplaySatPositions) != 0, null, null);
                }
            }
            else
            {
                if (!_Tree.Parameters.IsOnlyLocalFiles())
                {
                    presentAtLeastOneElement = true;
                    _ChannelListStyleProgTV = new ChListStyleForLogos(this);
                    // The full-screen option appears only when the window can't show a wider side
                    // panel.
                    if (!OwnerAppWindow.DisplayState.bIsPossibleForExtWidthPanel)
                    {
                        _OnAllScreen = new BaseModel2(this, Loc.g.GetString("ChList on all screen"),
                            Options.GetChListOnAllScreen(OwnerAppWindow), null, null);
                    }
                }

                if (GlobalUI.IsGridChannelListPossible)
                {
                    presentAtLeastOneElement = true;
                    _OnlyOneColumn = new BaseModel2(this, Loc.g.GetString("Always one column"),
                        Options.bForceOneColumnList, null, null);
                }
            }

            // The divider is added only if one of the platform controls above was created.
            if (presentAtLeastOneElement)
                UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            if (availableGroups != null && availableGroups.Length > 0)
            {
                if (availableGroups.Length > 1)
                {
                    _GroupBy = new ChannelListGroupBy(this, _Tree);
                    _GroupBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
                }
                else
                {
                    // With only one group type, grouping becomes an on/off checkbox that starts
                    // ticked when the tree is currently grouped.
                    _GroupCheckBox = new BaseModel2(this, Loc.g.GetString("EnableGroup"),
                        _Tree.Parameters.m_GroupType != EGroupType.Ungrouped, null, null);
                }
            }

            _SortBy = new ChannelListSortBy(this, _TreeParams, IsMostPopularTree ? null : _Tree);
            _SortBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
            UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            // Scan point filtering is offered only for ordinary trees, not for favorites or the
            // most-popular list.
            if (!(IsFavoritesTree || IsMostPopularTree))
            {
                List<Channel> baseList = ChList.ChannelList._m.GetSubChannelListProc(ChList.Storage.ESubListType.BaseChannelList);
                _ScanPoints = InfoFunctions.GetScanPoints(baseList);
                // The checkboxes appear only when the base list spans more than one scan point.
                // With one or none, _ScanPointsCheckBoxs stays empty and ApplyOptions leaves the
                // tree's scan points alone.
                if (_ScanPoints.Count > 1)
                {
                    // Checkboxes are added in the same order as _ScanPoints, so index i names the
                    // same point in both lists.
                    foreach (ShortProviderID shortProviderID in _ScanPoints)
                    {
                        var checkBox = new BaseModel2(this,
                            ProvidersManager.stGetProviderCaptionByShortProviderID(shortProviderID),
                            _Tree.Parameters.IsScanPointPresent(shortProviderID), null, null);
                        _ScanPointsCheckBoxs.Add(checkBox);
                    }

                    // Only the points taken from the base list are searched, because count is
                    // fixed before anything is appended.
                    int count = _ScanPoints.Count;

                    // Scan points stored in the tree but absent from the base list are appended
                    // with a ticked checkbox. A match requires the device ID, the LNB and the
                    // position to be equal.
                    foreach (ShortProviderID shortProviderID in _Tree.Parameters.GetScanPoints())
                    {
                        bool bFound = false;
                        for (int i = 0; !bFound && i < count; i++)
                        {
                            ShortProviderID i_sp = _ScanPoints[i];
                            if (i_sp.m_DeviceID.Compare(shortProviderID.m_DeviceID) == 0 &&
                                i_sp.m_Lnb == shortProviderID.m_Lnb &&
                                i_sp.m_Position == shortProviderID.m_Position)
                                bFound = true;
                        }

                        if (!bFound)
                        {
                            _ScanPoints.Add(shortProviderID);
                            var checkBox = new BaseModel2(this,
                                ProvidersManager.stGetProviderCaptionByShortProviderID(shortProviderID),
                                true, null, null);
                            _ScanPointsCheckBoxs.Add(checkBox);
                        }
                    }

                    UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
                }
            }

            _StatisticLevel = new UIElementModels.LabelModel(this, creator.RootGroup, "", false, false, false);
            // Fills the label once here; DoClearTree calls it again after clearing.
            UpdateCounter();

            if (CpcEnginesOptions.LogEnabled == BaseEngineCP.ELogMode.Verbose)
            {
                // In verbose log mode the tree's file name is shown as an extra label.
                new UIElementModels.LabelModel(this, creator.RootGroup, _Tree.Parameters.m_FileName, false, false, false);
            }

            if (IsMostPopularTree)
            {
                new ButtonModel(this, creator.RootGroup, Loc.g.GetString("Channel_numbers_Clear"), "", ClearClick, true, false);
            }
        }

        /// <summary>
        /// Builds the text from the tree's counts and leaves out a zero count. For example, 12
        /// channels and 3 folders give "12 &lt;channels&gt; 3 &lt;files&gt;" with localized words,
        /// and 0 channels with 2 folders give "2 &lt;files&gt;". When both counts are zero, the
        /// localized empty text is shown.
        /// </summary>
        private void UpdateCounter()
        {
            int nChannelCount, nFolderCount;
            _Tree.Info_GetStatistic(out nChannelCount, out nFolderCount);

            string sInfo = "";
            if (nChannelCount > 0)
                sInfo = String.Format("{0} {1}", nChannelCount, Loc.g.GetString("FolderInfo_channels"));
            if (nFolderCount > 0)
            {
                if (sInfo != "")
                    sInfo += " ";
                sInfo += String.Format("{0} {1}", nFolderCount, Loc.g.GetString("FolderInfo_files"));
            }
            if (sInfo == "")
                sInfo = Loc.g.GetString("VOD_Empty");

            _StatisticLevel.SetText(sInfo);
        }

		public override string GetCaption() 
        {
            return Loc.g.GetString("List properties"); 
        }

        /// <summary>
        /// Writes every shown control back, rebuilds the tree as needed, and returns RefreshTree
        /// when the compact style changed, plus Changed when the caption or number mode changed.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            EChangeResult result = EChangeResult.None;

            // Kept so that later steps can tell whether nodes need a data refresh and whether to
            // report Changed.
            EChannelNumberMode oldMode = _TreeParams.m_ChannelNumberMode;

            // The mode is rebuilt from scratch. A bit is set only when its checkbox exists and is
            // ticked, so any bit whose checkbox wasn't shown ends up cleared.
            _TreeParams.m_ChannelNumberMode = EChannelNumberMode.Nothing;
            if (_ShowSatPositions != null && _ShowSatPositions.GetValueFromUI())
            {
                _TreeParams.m_ChannelNumberMode |= EChannelNumberMode.DisplaySatPositions;
            }
            if (_ShowNumbers != null && _ShowNumbers.GetValueFromUI())
            {
                _TreeParams.m_ChannelNumberMode |= EChannelNumberMode.DisplayNumbers;
            }

            // With neither display bit set, the mode falls back to SortNumbers rather than staying
            // Nothing.
            if (_TreeParams.m_ChannelNumberMode == EChannelNumberMode.Nothing)
            {
                _TreeParams.m_ChannelNumberMode = EChannelNumberMode.SortNumbers;
            }

            // Without the compact style control, compact counts as off, so the Compact flag is
            // cleared and a previously compact tree reports a style change.
            bool isChannelModeCompactNow = _ChannelListStyleProgDVB != null && _ChannelListStyleProgDVB.IsCompact();
            bool bFlagChannelModeCompactOld = ((_TreeParams.m_TreeFlags & ETreeFlags.Compact) != ETreeFlags.Nothing);
            bool isChangedDisplayStyle = (bFlagChannelModeCompactOld != isChannelModeCompactNow);

            // Only the Compact bit is replaced; all other tree flags are kept.
            _TreeParams.m_TreeFlags = (_TreeParams.m_TreeFlags & ~ETreeFlags.Compact) |
                (isChannelModeCompactNow ? ETreeFlags.Compact : ETreeFlags.Nothing);

            // A changed sort order only marks Resort here; the actual sort runs in the switch
            // below.
            if (_SortBy.GetUIMode() != _TreeParams.m_SortType)
                result = EChangeResult.Resort;

            if (_ChannelListStyleProgTV != null)
            {
                _ChannelListStyleProgTV.OnOK();
            }

            if (_ScanPointsCheckBoxs.Count > 0)
            {
                var newPoints = new List<ShortProviderID>();

                for (int i = 0; i < _ScanPointsCheckBoxs.Count; i++)
                {
                    if (_ScanPointsCheckBoxs[i].GetValueFromUI())
                        newPoints.Add(_ScanPoints[i]);
                }

                // Recreate is chosen when the selection goes from none to some, changes size, or
                // holds a point the tree lacks. Example: old {A,B} and new {A,C} have equal
                // counts, but C is missing, so Recreate; old {A} and new {} differ in count, so
                // also Recreate.
                List<ShortProviderID> old = _Tree.Parameters.GetScanPoints();
                if (old.Count == 0)
                {
                    if (newPoints.Count > 0)
                    {
                        result = EChangeResult.Recreate;
                    }
                }
                else if (newPoints.Count != old.Count)
                {
                    result = EChangeResult.Recreate;
                }
                else
                {
                    for (int iIndex = 0; iIndex < newPoints.Count; iIndex++)
                    {
                        if (!_Tree.Parameters.IsScanPointPresent(newPoints[iIndex]))
                        {
                            result = EChangeResult.Recreate;
                            break;
                        }
                    }
                }

                _Tree.Parameters.SetScanPoints(newPoints);
            }

            // The base list is fetched on every call, including when no recreate follows.
            List<Channel> listForRecreate = ChList.ChannelList._m.GetSubChannelListProc(
                ChList.Storage.ESubListType.BaseChannelList,
                null, null);

            // A new tree is always rebuilt and regrouped, whatever result says. Here result is
            // only updated so that the node-refresh check further down sees the group change.
            if (m_bNewFormMode)
            {
                _Tree.Creator_RecreateDynamicTreeWithoutSave(listForRecreate);

                EGroupType newGroup = GetGroupTypeFromUI();
                if (_Tree.Parameters.m_GroupType != newGroup)
                    result = EChangeResult.Regroup;
                _Tree.Creator_Regroup(newGroup);
                _Tree.Save(null);

                ChList.ChannelList._m.Save(new SaveParameters());
            }
            else
            {
                // For an existing tree only the single strongest rebuild runs. Recreate keeps
                // priority over a group change, but a group change overrides Resort, so a new sort
                // order plus a new grouping runs only Creator_Regroup.
                EGroupType newGroup = GetGroupTypeFromUI();
                if (_Tree.Parameters.m_GroupType != newGroup && result != EChangeResult.Recreate)
                    result = EChangeResult.Regroup;

                // The group type is written even when Recreate runs instead of Regroup.
                _Tree.Parameters.m_GroupType = newGroup;

                switch (result)
                {
                    case EChangeResult.Resort:
                        _Tree.Creator_Sort(_SortBy.GetUIMode());
                        break;
                    case EChangeResult.Regroup:
                        _Tree.Creator_Regroup(newGroup);
                        break;
                    case EChangeResult.Recreate:
                        _Tree.Creator_RecreateDynamicTree(listForRecreate);
                        break;
                }
            }

            // uiTree is null unless this tree is the one currently shown, and every UI update
            // below is skipped in that case.
            IUIChannelTree uiTree = ChList.ChannelList._m.GetUiChannelTreeIfCurrent(_Tree);
            bool IsMostPopularTree = _Tree is MostPopularTree;

            // For the most-popular list, its settings are saved and the global list is fully
            // recreated, whatever changed.
            if(IsMostPopularTree)
            {
                ChListOptions._m.m_MostPopularSettings.Save();
                MostPopularTree mostPopularTree = TreesManager.GetMostPopularList();
                mostPopularTree.TotalRecreate2();
            }
            else
            {
                // Otherwise, when no rebuild ran but the number mode changed, only the node data
                // of the shown tree is refreshed.
                if (result == EChangeResult.None && _TreeParams.m_ChannelNumberMode != oldMode && uiTree != null)
                {
                    uiTree.RefreshDataInNodes(null);
                }
            }

            if (isChangedDisplayStyle && uiTree != null)
            {
                uiTree.UpdateStyle();
            }

            EApplyDialogResult edr = isChangedDisplayStyle ? EApplyDialogResult.RefreshTree : EApplyDialogResult.Normal;

            // The caption is applied and passed to the shown tree only when its text differs.
            if (_Tree.GetTreeCaption() != _Caption.GetValueFromUI())
            {
                _Tree.SetTreeCaption(_Caption.GetValueFromUI());
                if (uiTree != null)
                    uiTree.OnChangeCaption(_Caption.GetValueFromUI(), _Tree);
                edr |= EApplyDialogResult.Changed;
            }

            if (_TreeParams.m_ChannelNumberMode != oldMode)
                edr |= EApplyDialogResult.Changed;

            // The full-screen option is stored for the owner window and the one-column option
            // globally, each only when its checkbox was shown.
            if (_OnAllScreen != null)
                Options.SetChListOnAllScreen(OwnerAppWindow, _OnAllScreen.GetValueFromUI());

            if (_OnlyOneColumn != null)
                Options.bForceOneColumnList = _OnlyOneColumn.GetValueFromUI();

            // This comparison depends on the numeric order of the EApplyDialogResult values.
            if (edr >= EApplyDialogResult.RefreshTree)
            {
                _Tree.Save(null);
            }

            return edr;
        }

        /// <summary>
        /// Returns the grouping from whichever grouping control exists, or the tree's current group
        /// type when neither was created.
        /// </summary>
        EGroupType GetGroupTypeFromUI()
        {
            if (_GroupBy != null)
            {
                return _GroupBy.GetUIMode();
            }
            else if (_GroupCheckBox != null)
            {
                // When ticked, this takes the first non-Ungrouped type the tree reports:
                // [Ungrouped, G] gives G, [G] gives G, and [Ungrouped] alone gives Ungrouped. This
                // list comes from the tree itself, not from the group types read in the
                // constructor.
                EGroupType[] avail = _Tree.Info_CollectGroupsFromTree();

                return _GroupCheckBox.GetValueFromUI()
                    ? (avail[0] == EGroupType.Ungrouped && avail.Length > 1) ? avail[1] : avail[0]
                    : EGroupType.Ungrouped;
            }
            else
            {
                return _Tree.Parameters.m_GroupType;
            }
        }

        void ClearClick(object ev, EventArgs eventArgs)
        {
            // DoClearTree runs only if the user confirms.
            ShortFunctions.MessageBox_Dlg(Loc.g.GetString("Caption_Confirmation"),
                Loc.g.GetString("Do you wish to clear channels"),
                DoClearTree, OwnerAppWindow);
        }

        /// <summary>
        /// Empties the most-popular list and updates the label; the tree parameters and the other
        /// controls are left unchanged.
        /// </summary>
        void DoClearTree()
        {
            MostPopularTree.ClearMostPopular();
            UpdateCounter();
        }

        /// <summary>
        /// _ScanPointsCheckBoxs[i] controls _ScanPoints[i]; _ScanPoints can hold entries even when
        /// no checkboxes were made.
        /// </summary>
        private List<ShortProviderID> _ScanPoints = new List<ShortProviderID>();
        private List<BaseModel2> _ScanPointsCheckBoxs = new List<BaseModel2>();
    }

}

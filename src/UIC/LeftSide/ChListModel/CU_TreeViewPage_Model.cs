/*
 * Left-side page models for channel lists. ChannelListPageModel wraps a
 * ChannelListModelController, which supplies the view, the current node, commands and folder
 * navigation. The page keeps the menu caption in step with folder changes and video-mode changes.
 * ChannelListProperties builds an options form for one ChannelTree from that tree's capabilities,
 * then writes the choices back in ApplyOptions, rebuilding the tree as far as the change needs.
 * ChannelListUndeletePageModel reuses the list page with a node source of undeletable channels and
 * a confirm-then-undelete click handler. Subscriptions made in AfterCreateLeftPanel and in the
 * constructor are undone in BeforeDestroy.
 */
#region

using System;
using System.Collections.Generic;
using BaseTypes;
using ChList.Storage;
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Loc;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.Helpers.MenuConstructor;
using UIC.LeftSide.Caption;
using UIC.LeftSide.Menu;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;
using UIC.RightSide;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;

#endregion

namespace UIC.LeftSide.ChListModel
{
    public class ChannelListPageModel : LeftSideBasePage
    {
        #region public members
        /// <summary>
        /// The root caption is read before the controller exists, so GetCaption can already build
        /// the folder caption when the first folder-change event arrives. The source is passed
        /// through to the controller unchanged, and null is allowed.
        /// </summary>
        public ChannelListPageModel(CreateParams p, bool bBeforeSearch, IChNodesSource source = null) : base(new ContextParams(p.State, p.Creator, p.OwnerAppWindow))
        {
            CPC.UILog.Log("ChListPanel. Init bf=" + bBeforeSearch);

            _RootCaption = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();

            _ChannelListModelController = new ChannelListModelController(OwnerAppWindow, source);
            _ChannelListModelController.CreateView(p.Creator);

            // Every folder change inside the controller rewrites the window's menu caption from
            // the current folder and the cached root caption.
            _ChannelListModelController.OnChangeFolder += () => OwnerAppWindow.IUIMainApi_SetMenuCaption(GetCaption());
        }

        public override void AfterCreateLeftPanel()
        {
            // The focus decision comes from the base class and depends on the owner window.
            _ChannelListModelController.AfterCreate(IsNeedFocusAfterCreate(OwnerAppWindow), true);

            // This subscription is removed in BeforeDestroy. Both must stay paired, or a destroyed
            // page would keep reacting to video-mode changes.
            OwnerAppWindow.ChangedVideoMode += OnVideoPanelChanged;
        }

        /// <summary>
        /// Re-reads the default video panel caption and pushes a new menu caption only when the
        /// text actually changed, so repeated mode events with the same caption cost nothing.
        /// </summary>
        public void OnVideoPanelChanged()
        {
            string New = OwnerAppWindow.IUIMainApi_GetDefaultVideoPanelCaption();

            if (New != _RootCaption)
            {
                _RootCaption = New;

                OwnerAppWindow.IUIMainApi_SetMenuCaption(GetCaption());
            }
        }

        public override string GetCaption()
        {
            return OwnerAppWindow.UIChListState.GetFolderCaption(_RootCaption);
        }

        public override object GetViewObjectForListMode()
        {
            return _ChannelListModelController.RootMauiView;
        }

        public override bool SendSimpleCommand(EUICSimpleCommands cmd)
        {
            return _ChannelListModelController.SendSimpleCommand(cmd);
        }

        /// <summary>
        /// Always reports the button as handled. It switches to the channel-list context menu only
        /// when the customization does not hide channel-list options, and leaves the right side
        /// unchanged.
        /// </summary>
        public override bool OnMenuButton()
        {
            if (!Manager.Current.IsHide(BaseCustom.EHideFlags.HideChannelListsOption))
            {
                OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.Menu, ERightSideMode.NoChange, new LeftSideInitParams(EMenuMode.ChannelListContext));
            }

            return true;
        }

        public override ChList.Node GetCurrentNodeIfChannelList()
        {
            return _ChannelListModelController.GetCurrentNodeIfChannelList();
        }

        public override void UpdateNodeIfChannelList(ChList.Node node)
        {
            _ChannelListModelController.UpdateNodeIfChannelList(node);
        }

        /// <summary>
        /// A hardware OK opens the current channel, and the page stays open (NoClose) when that
        /// call reports true. An on-screen OK instead tries a back step in the channel-list state:
        /// a successful step keeps the page open, and at the root it returns Normal.
        /// </summary>
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            if (isHardwareKey)
            {
                // Test for history mode where user may switch about any channel
                if (OwnerAppWindow.OpenCurrentChannelAndClearDialogHistory())
                {
                    return EResult.NoClose;
                }

                return EResult.Normal;
            }

            // Disable OK button when root list. (Full back implementation don't needed, becuse user find limitations with left-> and aqain menu modification)
            return OwnerAppWindow.UIChListState.DoBack() ? EResult.NoClose : EResult.Normal;
        }
        #endregion

        #region private members
        /// <summary>
        /// Protected so ChannelListUndeletePageModel can hook CustomClick and call RefreshList on
        /// the same controller.
        /// </summary>
        protected ChannelListModelController _ChannelListModelController;
        /// <summary>
        /// Caches the default video panel caption, so OnVideoPanelChanged can tell whether it
        /// changed.
        /// </summary>
        private string _RootCaption;

        private void UpdateListCaption()
        {
        }
        #endregion

        /// <summary>
        /// The event is detached before the controller is torn down, so no caption update can reach
        /// a destroyed controller.
        /// </summary>
        public override void BeforeDestroy()
        {
            OwnerAppWindow.ChangedVideoMode -= OnVideoPanelChanged;

            _ChannelListModelController.BeforeDestroy();
            base.BeforeDestroy();
        }
    }

    /// <summary>
    /// Options form for one channel tree, which is passed in through imps.ObjectParam. Each
    /// optional control field stays null when the tree's caps or the platform rule it out, and
    /// ApplyOptions checks every field for null before reading it.
    /// </summary>
    class ChannelListProperties : LeftSideBasePage
    {
        /// <summary>
        /// The values rise with the amount of rebuilding needed. ApplyOptions compares them with
        /// &lt; to avoid lowering a stronger result, so their order must be kept.
        /// </summary>
        private enum EChangeResult
        {
            None = 0,
            Resort = 1,
            Regroup = 2, // Maximum that is possible without recrearing the tree
            Recreate = 3
        }

        private ChList.ChannelTree _Tree;
        private ChList.Tree.ChListTreeParameters _TreeParams;
        private bool m_bNewFormMode;
        private TextBoxModel _Caption;
        private UIElementModels.ComboBox.ChannelListStyleMeldaTra _ChannelListStyleMeldaTra;
        private UIElementModels.ComboBox.ChListStyleForLogos _ChannelListStyleProgTV;
        private BaseModel2 _ShowNumbers;
        private BaseModel2 _ShowSatPositions;

        private BaseModel2 _OnAllScreen;
        private BaseModel2 _OnlyOneColumn;
        private UIElementModels.ComboBox.ChannelListGroupBy _GroupBy;
        private BaseModel2 _GroupCheckBox;
        private UIElementModels.ComboBox.ChannelListSortBy _SortBy;

        private List<ShortProviderID> _ScanPoints = new List<ShortProviderID>();
        private List<BaseModel2> _ScanPointsCheckBoxs = new List<BaseModel2>();
        private LabelModel _StatisticLevel;

        /// <summary>
        /// imps.ObjectParam must be a ChannelTree: the as-cast would give null, and the next line
        /// would fail. imps.BoolParam selects the new-form mode used by ApplyOptions.
        /// </summary>
        public ChannelListProperties(object parentView, ContextParams cp, LeftSideInitParams imps)
            : base(cp)
        {
            _Tree = imps.ObjectParam as ChList.ChannelTree;
            _TreeParams = _Tree.Parameters;
            m_bNewFormMode = imps.BoolParam;

            ChList.Tree.EGroupType[] TempCol;
            // TempCol receives the group types the tree offers. Its length later decides between a
            // group-by combo (more than one type), a single enable checkbox (one type), or no
            // grouping control (null or empty).
            var nCaps = _Tree.Info_GetCaps(null, false, out TempCol);

            var creator = cp.Creator;

            // Favorites and most-popular trees are excluded from the scan point section further
            // down. A most-popular tree also gets no tree passed to the sort combo, and it gets a
            // clear button.
            bool F = _Tree is ChList.FavoritesTree;
            bool bMostPopularTree = _Tree is ChList.MostPopularTree;

            _Caption = new UIElementModels.TextBoxModel(this, creator.RootGroup, g.GetString("ChName"), _Tree.GetTreeCaption(), "cap");
            _Caption.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            // Set by any control added in the style section, so a divider follows that section
            // only when something was actually shown in it.
            bool bNeedLineAfterPage = false;

            if (GlobalCPC.CpcPlatform == CPC.Customization.BaseGlobalCustom.EPlatform.MeldaTra_7_X)
            {
                if (!_Tree.Parameters.IsOnlyLocalFiles())
                {
                    bNeedLineAfterPage = true;

                    _ChannelListStyleMeldaTra = new UIElementModels.ComboBox.ChannelListStyleMeldaTra(this, _Tree.Parameters);
                    _ChannelListStyleMeldaTra.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

                    if ((nCaps & ChList.EListCaps.ShowChannelNumbers) != 0)
                    {
                        _ShowNumbers = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Show numbers"), (_TreeParams.m_ChannelNumberMode & ChList.Tree.EChannelNumberMode.ShowChannelNumbers) != 0);
                    }
                }

                if ((nCaps & ChList.EListCaps.ShowChannelSatPositions) != 0)
                {
                    bNeedLineAfterPage = true;

                    _ShowSatPositions = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Show satellite positions"), (_TreeParams.m_ChannelNumberMode & ChList.Tree.EChannelNumberMode.ShowSatPositions) != 0);
                }
            }
            else
            {
                if (!_Tree.Parameters.IsOnlyLocalFiles())
                {
                    bNeedLineAfterPage = true;

                    _ChannelListStyleProgTV = new UIElementModels.ComboBox.ChListStyleForLogos(this);

                    if (!OwnerAppWindow.DisplayState.bIsPossibleForExtWidthPanel)
                    {
                        _OnAllScreen = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("ChList on all screen"), Options.GetChListOnAllScreen(OwnerAppWindow));
                    }
                }

                if (GlobalUI.IsGridChannelListPossible)
                {
                    bNeedLineAfterPage = true;

                    _OnlyOneColumn = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("Always one column"), Options.bForceOneColumnList);
                }
            }

            if (bNeedLineAfterPage)
            {
                UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
            }

            if (TempCol != null && TempCol.Length != 0)
            {
                if (TempCol.Length > 1)
                {
                    _GroupBy = new UIElementModels.ComboBox.ChannelListGroupBy(this, _Tree);
                    _GroupBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
                }
                else
                {
                    _GroupCheckBox = new UIElementModels.CheckBox.BaseModel2(this, g.GetString("EnableGroup"), _Tree.Parameters.m_GroupType != ChList.Tree.EGroupType.None);
                }
            }

            // For a most-popular tree the combo gets null instead of the tree, so it is built from
            // the parameters alone.
            _SortBy = new UIElementModels.ComboBox.ChannelListSortBy(this, _TreeParams, bMostPopularTree ? null : _Tree);
            _SortBy.SetMinWidthID(UIElementModels.ESetMinWidthIDParam.TextBoxWidth);

            UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

            // Show all matered points if more then 1 and it not "all" channels or favorites
            if (!F && !bMostPopularTree)
            {
                // Scan points come from the full channel list, not from this tree. This way points
                // that the tree does not currently use can still be offered for selection.
                var list = ChList.ChannelList._m.GetSubChannelListProc(ESubListType.AllChannels);
                _ScanPoints = ChList.InfoFunctions.GetScanPoints(list);

                // With only one scan point there is nothing to choose, so the whole section,
                // divider included, is skipped and _ScanPointsCheckBoxs stays empty.
                if (_ScanPoints.Count > 1)
                {
                    foreach (var item in _ScanPoints)
                    {
                        var checkbox = new BaseModel2(this, Providers.ProvidersManager.stGetProviderCaptionByShortProviderID(item), _Tree.Parameters.IsScanPointPresent(item));
                        _ScanPointsCheckBoxs.Add(checkbox);
                    }

                    // n is fixed before the loop, so points appended inside the loop are not
                    // searched again. Stored points that are missing from the channel list are
                    // appended together with a checked checkbox, which keeps _ScanPoints and
                    // _ScanPointsCheckBoxs index-aligned. ApplyOptions relies on that alignment
                    // when it pairs them. Example: the list yields {A, B} and the tree stores {B,
                    // C}, giving {A, B, C} with C checked.
                    int n = _ScanPoints.Count;
                    foreach (var item in _Tree.Parameters.GetScanPoints())
                    {
                        bool bFound = false;

                        for (int i = 0; !bFound && i < n; i++)
                        {
                            var o = _ScanPoints[i];

                            // Two points are equal when device ID, LNB and position all match. The
                            // device ID is compared through its Compare method.
                            if (o.m_DeviceID.Compare(item.m_DeviceID) == 0 && o.m_Lnb == item.m_Lnb && o.m_Position == item.m_Position)
                            {
                                bFound = true;
                            }
                        }

                        if (!bFound)
                        {
                            _ScanPoints.Add(item);

                            var checkbox = new BaseModel2(this, Providers.ProvidersManager.stGetProviderCaptionByShortProviderID(item), true);
                            _ScanPointsCheckBoxs.Add(checkbox);
                        }
                    }

                    UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);
                }
            }
                        
            // The label is created empty, and UpdateCounter fills it right away and again after
            // the most-popular list is cleared.
            _StatisticLevel = new UIElementModels.LabelModel(this, creator.RootGroup, "", false, false, false);

            UpdateCounter();

            if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.Debug)
            {
                new UIElementModels.LabelModel(this, creator.RootGroup, _Tree.Parameters.m_FileName, false, false, false);
            }

            // Only the most-popular tree gets the clear button. It asks for confirmation before
            // DoClearTree runs.
            if (bMostPopularTree)
            {
                new UIElementModels.ButtonModel(this, creator.RootGroup, g.GetString("Channel_numbers_Clear"), "", ClearClick);
            }
        }
        #region local members
        /// <summary>
        /// Builds the channel and file counts from the tree's statistics and leaves out any zero
        /// part. Example: l1 = 12, l2 = 0 gives "12 " plus the channels text. l1 = 3, l2 = 2 joins
        /// both parts with a space. Both zero falls back to the empty-folder text.
        /// </summary>
        private void UpdateCounter()
        {
            int l1, l2;
            _Tree.Info_GetStatistic(out l1, out l2);

            string s = "";

            if (l1 > 0)
            {
                s = string.Format("{0} {1}", l1, g.GetString("FolderInfo_channels"));
            }

            if (l2 > 0)
            {
                if (s != "")
                {
                    s += " ";
                }
                s += string.Format("{0} {1}", l2, g.GetString("FolderInfo_files"));
            }

            if (s == "")
            {
                s = g.GetString("VOD_Empty");
            }

            _StatisticLevel.SetText(s);
        }

        public override string GetCaption()
        {
            return g.GetString("List properties");
        }

        /// <summary>
        /// Writes the form back into _TreeParams and the tree. eResult collects the strongest
        /// rebuild needed (sort, regroup or recreate) and carries it out once. The return value
        /// reports a style refresh and whether the caption or the number display changed, and the
        /// tree is saved when that value ranks above No.
        /// </summary>
        public override EApplyDialogResult ApplyOptions()
        {
            EChangeResult eResult = EChangeResult.None;

            // Save channel numbers and sat postions
            var nOldChannelNumberMode = _TreeParams.m_ChannelNumberMode;
            // The mode is rebuilt from the checkboxes instead of edited, so unchecking a box
            // removes its flag. When nothing is set, for example both boxes unchecked or not
            // shown, it falls back to ShowDefaultNumbers. The old value is kept to detect a change
            // later.
            _TreeParams.m_ChannelNumberMode = 0;
            if (_ShowSatPositions != null && _ShowSatPositions.GetValueFromUI())
            {
                _TreeParams.m_ChannelNumberMode |= ChList.Tree.EChannelNumberMode.ShowSatPositions;
            }
            if (_ShowNumbers != null && _ShowNumbers.GetValueFromUI())
            {
                _TreeParams.m_ChannelNumberMode |= ChList.Tree.EChannelNumberMode.ShowChannelNumbers;
            }
            if (_TreeParams.m_ChannelNumberMode == 0)
            {
                _TreeParams.m_ChannelNumberMode = ChList.Tree.EChannelNumberMode.ShowDefaultNumbers;
            }

            // Changed compact mode ?
            bool bCompact = _ChannelListStyleMeldaTra != null && _ChannelListStyleMeldaTra.IsCompact();
            // Compares the stored Compact bit with the UI choice. When the style combo does not
            // exist, bCompact is false, so the Compact bit is cleared.
            bool bRefreshStyle = ((_TreeParams.m_TreeFlags & ChList.Tree.ETreeFlags.Compact) != 0) != bCompact;
            // Only the Compact bit is replaced, and all other tree flags are kept.
            _TreeParams.m_TreeFlags = (_TreeParams.m_TreeFlags & ~ChList.Tree.ETreeFlags.Compact) | (bCompact ? ChList.Tree.ETreeFlags.Compact : 0);

            // Save sort
            if (_SortBy.GetUIMode() != _TreeParams.m_SortType)
            {
                // A sort change is the weakest rebuild. Scan point or group changes below may
                // raise it.
                eResult = EChangeResult.Resort;
            }

            // Saving list of providers from combobox with logos
            if (_ChannelListStyleProgTV != null)
            {
                // The logo style combo stores its own choice and does not affect eResult.
                _ChannelListStyleProgTV.OnOK();
            }

            // Chekboxs with list of provideres
            if (_ScanPointsCheckBoxs.Count > 0)
            {
                // Collects the checked points by index, which relies on the alignment built in the
                // constructor.
                var list = new List<ShortProviderID>();

                for (int i = 0; i < _ScanPointsCheckBoxs.Count; i++)
                {
                    if (_ScanPointsCheckBoxs[i].GetValueFromUI())
                    {
                        list.Add(_ScanPoints[i]);
                    }
                }

                var list1 = _Tree.Parameters.GetScanPoints();

                // Any difference in the chosen scan point set means a full recreate. Example:
                // stored {A, B} and checked {A, C} have the same count, but C is not present, so
                // the result is Recreate. When nothing was stored, any checked point forces a
                // recreate. Checking nothing in that case changes nothing.
                if (list1.Count == 0)
                {
                    if (list.Count > 0)
                    {
                        eResult = EChangeResult.Recreate;
                    }
                }
                else
                {
                    if (list.Count != list1.Count)
                    {
                        eResult = EChangeResult.Recreate;
                    }
                    else
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (!_Tree.Parameters.IsScanPointPresent(list[i]))
                            {
                                eResult = EChangeResult.Recreate;
                                break;
                            }
                        }
                    }
                }

                // The new set is stored even when nothing changed, before the tree is rebuilt from
                // the full list.
                _Tree.Parameters.SetScanPoints(list);
            }

            // Test group
            var l = ChList.ChannelList._m.GetSubChannelListProc(ESubListType.AllChannels);

            // In new-form mode the tree is always rebuilt, regrouped and saved, together with the
            // whole channel list, whatever eResult says. eResult is set to Regroup on a group
            // change, which is then used only for the later refresh decisions.
            if (m_bNewFormMode)
            {
                // The tree is recreated from the full channel list without saving. Regroup then
                // saves the final state once.
                _Tree.Creator_RecreateDynamicTreeWithoutSave(l);

                var newtype = GetGroupTypeFromUI();
                if (_Tree.Parameters.m_GroupType != newtype)
                {
                    eResult = EChangeResult.Regroup;
                }

                _Tree.Creator_Regroup(newtype);

                _Tree.Save();
                ChList.ChannelList._m.Save();
            }
            else
            {
                var newtype = GetGroupTypeFromUI();
                // A group change raises the result to Regroup but never lowers a Recreate. The new
                // group type is written into the parameters first, so a recreate also uses it.
                if (_Tree.Parameters.m_GroupType != newtype && eResult < EChangeResult.Regroup)
                {
                    eResult = EChangeResult.Regroup;
                }

                _Tree.Parameters.m_GroupType = newtype;

                // Exactly one rebuild runs, the one matching the strongest change. None leaves the
                // tree untouched.
                switch (eResult)
                {
                    case EChangeResult.Resort:
                        _Tree.Creator_Sort(_SortBy.GetUIMode()); break;

                    case EChangeResult.Regroup:
                        _Tree.Creator_Regroup(newtype); break;

                    case EChangeResult.Recreate:
                        _Tree.Creator_RecreateDynamicTree(l); break;

                    default:
                        break;
                }
            }


            // UI is non-null only when this tree is the one currently shown. Every refresh below
            // is skipped otherwise.
            var UI = ChList.ChannelList._m.GetUiChannelTreeIfCurrent(_Tree);

            // A most-popular tree always saves its settings and rebuilds its list, which makes the
            // separate node refresh unnecessary.
            if (_Tree is ChList.MostPopularTree)
            {
                ChList.ChListOptions._m.m_MostPopularSettings.Save();
                ChList.TreesManager.GetMostPopularList().TotalRecreate2();
            }
            else if (eResult == EChangeResult.None && _TreeParams.m_ChannelNumberMode != nOldChannelNumberMode && UI != null)
            {
                // Only a number display change without any rebuild needs the node data refreshed,
                // because a rebuild already refreshes it.
                UI.RefreshDataInNodes(null);
            }

            // Callback for display style changed (compact - mode or not)
            if (bRefreshStyle && UI != null)
            {
                UI.UpdateStyle();
            }

            // A style change returns NoNeedMessageToInformParentAboutModel instead of No. Later
            // changes OR Changed into it.
            EApplyDialogResult eReturnValue = bRefreshStyle ? EApplyDialogResult.NoNeedMessageToInformParentAboutModel : EApplyDialogResult.No;

            // The caption is compared as text, and the open view is told about the new name only
            // when it is the current tree.
            if (_Tree.GetTreeCaption() != _Caption.GetValueFromUI())
            {
                _Tree.SetTreeCaption(_Caption.GetValueFromUI());
                if (UI != null)
                {
                    UI.OnChangeCaption(_Caption.GetValueFromUI(), _Tree);
                }
                eReturnValue |= EApplyDialogResult.Changed;
            }

            if (_TreeParams.m_ChannelNumberMode != nOldChannelNumberMode)
            {
                eReturnValue |= EApplyDialogResult.Changed;
            }

            if (_OnAllScreen != null)
            {
                Options.SetChListOnAllScreen(OwnerAppWindow, _OnAllScreen.GetValueFromUI());
            }

            if (_OnlyOneColumn != null)
            {
                Options.bForceOneColumnList = _OnlyOneColumn.GetValueFromUI();
            }

            // With no flag set, the tree is not saved here, though the mode-specific steps above
            // may have saved it already.
            if (eReturnValue > EApplyDialogResult.No)
            {
                _Tree.Save();
            }

            return eReturnValue;
        }

        /// <summary>
        /// Gives the group type chosen in the UI. The combo's value is used when it exists. When
        /// the checkbox exists instead, off means None, and on takes the first group type the tree
        /// collects, skipping a leading None. Example: {None, X} gives X, and {X} gives X. When no
        /// control exists, the stored type is kept unchanged.
        /// </summary>
        private ChList.Tree.EGroupType GetGroupTypeFromUI()
        {
            if (_GroupBy != null)
            {
                return _GroupBy.GetUIMode();
            }
            else if (_GroupCheckBox != null)
            {
                // The collected groups are read before the checkbox state, so they are fetched
                // whether or not the box is checked.
                var col = _Tree.Info_CollectGroupsFromTree();

                if (!_GroupCheckBox.GetValueFromUI())
                {
                    return ChList.Tree.EGroupType.None;
                }

                if (col[0] == ChList.Tree.EGroupType.None && col.Length > 1)
                {
                    return col[1];
                }

                return col[0];
            }
            else
            {
                return _Tree.Parameters.m_GroupType;
            }
        }

        /// <summary>
        /// Only asks for confirmation. The most-popular data is cleared in DoClearTree when the
        /// user agrees.
        /// </summary>
        private void ClearClick(object ev, EventArgs eventArgs)
        {
            ShortFunctions.MessageBox_Dlg(g.GetString("Caption_Confirmation"), g.GetString("Do you wish to clear channels"), DoClearTree, OwnerAppWindow);
        }

        /// <summary>
        /// The counter is refreshed so the label shows the cleared state at once.
        /// </summary>
        private void DoClearTree()
        {
            ChList.ChannelList._m.ClearMostPopular();
            UpdateCounter();
        }
        #endregion local members
    }

    /// <summary>
    /// Reuses the channel list page with a source of deleted channels. Clicks are taken over by a
    /// confirm-and-undelete handler instead of the controller's default action.
    /// </summary>
    class ChannelListUndeletePageModel : ChannelListPageModel
    {
        public ChannelListUndeletePageModel(CreateParams p, bool bBeforeSearch) : base(p, bBeforeSearch, new Source())
        {
            // The handler is attached after the base constructor has created the controller and
            // view.
            _ChannelListModelController.CustomClick += OnClick;
        }

        public override string GetCaption()
        {
            return g.GetString("Undelete");
        }

        /// <summary>
        /// Shows a confirmation with the node text on a new line. needSelectItem is left unchanged.
        /// The undelete runs only if the user confirms.
        /// </summary>
        public void OnClick(ChList.Node node, bool byTouch, ref bool needSelectItem)
        {
            var s = string.Format("{0}\n({1})", g.GetString("Do you wish to undelete"), node.Text);
            PopupDialogs.MessageBox.ShowMessageBox(g.GetString("Caption_Confirmation"), s, () => UndeleteNode(node), OwnerAppWindow);
        }

        /// <summary>
        /// Undeletes into the current tree, not into the tree the node came from, and does nothing
        /// when there is no current tree. The tree is saved before the list is refreshed.
        /// </summary>
        void UndeleteNode(ChList.Node node)
        {
            var tree = ChList.ChannelList._m.GetCurrentTree();
            if (tree == null)
            {
                return;
            }

            var l = new List<Channel>();
            l.Add(node.Channel);

            tree.UndeleteChannels(l);
            tree.Save();

            // When the refresh returns false, the page navigates back one level.
            if (!_ChannelListModelController.RefreshList(false))
            {
                OwnerAppWindow.IUIMainApi_Back(EBackType.Normal, ELeftSideDialogButton.Unknow, false);
            }
        }
        
        /// <summary>
        /// Supplies the undelete candidates with no current node and no tree, so the controller has
        /// nothing preselected.
        /// </summary>
        class Source : IChNodesSource
        {
            public List<ChList.Node> GetCurrentItems(out ChList.Node current, out ChList.ChannelTree curentTree)
            {
                current = null;
                curentTree = null;
                return ChList.InfoFunctions.GetListForUndelete();
            }
        }
    }
}

/*
 * Edits a channel list's display, grouping, sorting and scan-point settings, lets the user restore
 * deleted channels, and lets them remove the channels of chosen scan points from the base. The
 * properties panel builds only the controls that the tree's capabilities and the platform allow,
 * and ApplyOptions later reads them back into the tree parameters. It then runs at most one of
 * sort, regroup or recreate, refreshes any UI tree for the list and saves. Both the properties
 * panel and the removal panel take the user channel list from the storage behind ChannelList._m as
 * the source of scan points. The undelete panel confirms each clicked node before restoring it,
 * then saves and refreshes its list.
 */
using UIC.UIElementModels;
using BaseTypes;
using ChList;
using UIC.UIElementModels.CheckBox;
using UIC.ChannelList;
using ChList.Tree;
using CPC.Customization;
using Providers;
using Ch = BaseTypes.Channel;
using Loc = CPC.Loc;
using CPC.Engines.Settings;
using UIC.Helpers;
using UIC.UIElementModels.ComboBox;
using UIC.PopupDialogs;
using CPC.PlatformDepended;
using Providers.Devices;
using Options = UIC.Options;
using ChListOptions = ChList.ChListOptions;
using List = System.Collections.Generic.List<BaseTypes.Channel>;
using System.Collections.Generic;
using System.Threading.Tasks;
using Storage = ChList.Storage;
using System;
using System.Linq;
namespace UIC.DialogPanels.ChListDlgPanels
{
	/// <summary>
	/// Any control model field left null means that control was never shown, so ApplyOptions checks
	/// each one for null before reading it.
	/// </summary>
	class ChannelListPropertiesDlgPanel : BaseDlgPanel
	{
		ChList.ChannelTree		_Tree;
		ChList.Tree.ChListTreeParameters _TreeParams;
		bool	m_bNewFormMode;
		UIC.UIElementModels.TextBoxModel		_Caption;
		UIC.UIElementModels.ComboBox.ChannelListStyleProgDVB _ChannelListStyleProgDVB;
		UIC.UIElementModels.ComboBox.ChListStyleForLogos 	 _ChannelListStyleProgTV;
		UIC.UIElementModels.CheckBox.BaseModel2			_ShowNumbers;
		UIC.UIElementModels.CheckBox.BaseModel2			_ShowSatPositions;
		UIC.UIElementModels.CheckBox.BaseModel2			_OnAllScreen;
		UIC.UIElementModels.CheckBox.BaseModel2			_OnlyOneColumn;
		UIC.UIElementModels.ComboBox.ChannelListGroupBy		_GroupBy;
		UIC.UIElementModels.CheckBox.BaseModel2			_GroupCheckBox;
		UIC.UIElementModels.ComboBox.ChannelListSortBy		_SortBy;
		UIC.UIElementModels.LabelModel						_StatisticLevel;

		/// <summary>
		/// Ranks how much rebuilding ApplyOptions needs. Only one value is kept, and outside
		/// new-form mode a single matching tree operation runs.
		/// </summary>
		enum EChangeResult
		{
			None,
			Resort,
			Regroup,
			Recreate,
		}

		/// <summary>
		/// Parallel to _ScanPointsCheckBoxs, where checkbox i stands for scan point i; ApplyOptions
		/// depends on this index pairing.
		/// </summary>
		List<BaseTypes.ShortProviderID>						_ScanPoints = new List<BaseTypes.ShortProviderID>();
		List<UIC.UIElementModels.CheckBox.BaseModel2>		_ScanPointsCheckBoxs = new List<UIC.UIElementModels.CheckBox.BaseModel2>();

		public ChannelListPropertiesDlgPanel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
			: base(cp)
		{
			// ObjectParam must hold a ChannelTree, because the next line dereferences the result
			// of the cast.
			_Tree = imps.ObjectParam as ChList.ChannelTree;
			_TreeParams = _Tree.Parameters;
			// In new-form mode ApplyOptions always rebuilds, regroups and saves both the tree and
			// the storage.
			m_bNewFormMode = imps.BoolParam;

			//	Определим общие возможности этого списка каналов – нам это будет нужно для определения того, какие настройки нам нужно будет показать.
			EGroupType[] groups;
			// The returned flags decide whether the numbers and satellite checkboxes appear, and
			// the group types decide between a group combo box and an on/off checkbox.
			var info = _Tree.Info_GetCaps(null, false, out groups);

			//	Общие элементы управления: имя списка и общее количество каналов
			var viewCreator = cp.Creator;
			var fav = _Tree is ChList.FavoritesTree;
			var popular = _Tree is ChList.MostPopularTree;
			_Caption				= new TextBoxModel(this, viewCreator.RootGroup, Loc.g.GetString("ChName"), _Tree.GetTreeCaption(), "cap");
			_Caption.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

			//	Разделитель.
			UIElementModelsViewCreator.Factory.CreateDivLiveView(viewCreator.RootGroup);

			//	1) Варианты отображения списка.
			//	Плитка/сопроводительная информация могут быть только для ТВ - для ProgDVB недопустимо.
			bool	bNeedNewDiv = false;
			// On ProgDVB the satellite positions checkbox can appear even for lists of local files
			// only, while the style control and numbers checkbox cannot.
			if (GlobalCPC.CpcPlatform == ECpcPlatform.ProgDVB)
			{
				if (!_Tree.Parameters.IsOnlyLocalFiles())
				{
					bNeedNewDiv = true;

					//	2.1) Показывать список списков.
					_ChannelListStyleProgDVB				= new ChannelListStyleProgDVB(this, _Tree.Parameters);
					_ChannelListStyleProgDVB.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

					//	3.1) Дополнительно:	
					//	3.1.1) Показывать номера каналов.
					if ((info & EListCaps.HaveChannelsNumbers) != 0)
					{
						_ShowNumbers = new UIC.UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("Show numbers"),
										(_TreeParams.m_ChannelNumberMode & EChannelNumberMode.LogicalNumber) != 0);
					}
				}

				//	3.1) Дополнительно:	
				//	3.1.2) Показывать позиции спутников.
				if ((info & EListCaps.HaveSatellitesPositions) != 0)
				{
					bNeedNewDiv = true;
					_ShowSatPositions = new UIC.UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("Show satellite positions"),
									(_TreeParams.m_ChannelNumberMode & EChannelNumberMode.SatPosition) != 0);
				}
			}
			else
			{
				if (!_Tree.Parameters.IsOnlyLocalFiles())
				{
					bNeedNewDiv = true;

					//	2.1) Показывать список списков.
					_ChannelListStyleProgTV					= new ChannelListStyleForLogos(this);

					// The full-screen option is offered only when the window cannot host the
					// extended-width panel.
					if (!OwnerAppWindow.DisplayState.bIsPossibleForExtWidthPanel)
					{
						_OnAllScreen = new UIC.UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("ChList on all screen"),
									Options.GetChListOnAllScreen(OwnerAppWindow));
					}
				}

				if (GlobalUI.IsGridChannelListPossible)
				{
					bNeedNewDiv = true;

					_OnlyOneColumn					= new UIC.UIElementModels.CheckBox.BaseModel2(this, Loc.g.GetString("Always one column"),
											Options.bForceOneColumnList);
				}
			}

			//	Разделитель.
			if (bNeedNewDiv)
			{
				UIElementModelsViewCreator.Factory.CreateDivLiveView(viewCreator.RootGroup);
			}

			//	2) Группировать по:
			if (groups != null && groups.Length > 0)
			{
				// With several group types the user picks one; with exactly one, a checkbox only
				// turns grouping on or off. With none, neither control exists and
				// GetGroupTypeFromUI keeps the stored type.
				if (groups.Length > 1)
				{
					_GroupBy								= new ChannelListGroupBy(this, _Tree);
					_GroupBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
				}
				else
				{
					_GroupCheckBox							= new UIC.UIElementModels.CheckBox.BaseModel2(	this, Loc.g.GetString("EnableGroup"),
													_Tree.Parameters.m_GroupType != EGroupType.NoGroups);
				}
			}

			//	3) Сортировать по:
			//	3.2)	Не сортировать
			_SortBy										= new ChannelListSortBy(this, _TreeParams, popular ? null : _Tree);
			_SortBy.SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);

			UIElementModelsViewCreator.Factory.CreateDivLiveView(viewCreator.RootGroup);

			//	4) Точки сканирования в список каналов
			if (!fav && !popular)
			{
				var list = ((Storage.ChannelsStorage)ChList.ChannelList._m).GetSubChannelListProc(Storage.ESubListType.ByUserChannels);
				_ScanPoints = InfoFunctions.GetScanPoints(list);

				// Checkboxes are built only when more than one scan point exists, so with zero or
				// one the checkbox list stays empty and ApplyOptions leaves the tree's scan points
				// untouched. Each checkbox starts checked if the tree already uses that point.
				if (_ScanPoints.Count > 1)
				{
					foreach (var scanPoint in _ScanPoints)
					{
						UIC.UIElementModels.CheckBox.BaseModel2	checkBox = new BaseModel2(	this, 
																					Providers.ProvidersManager.stGetProviderCaptionByShortProviderID(scanPoint),
																					_Tree.Parameters.IsScanPointPresent(scanPoint));
						_ScanPointsCheckBoxs.Add(checkBox);
					}

					// n is fixed before appending, so each stored point is compared only with
					// points found in the storage list, never with points appended here.
					var n = _ScanPoints.Count;
					// Scan points saved in the tree but no longer found among the user channels
					// are appended with a checked box. They therefore stay selected unless the
					// user unchecks them.
					foreach (var scanPoint in _Tree.Parameters.GetScanPoints())
					{
						bool	isPresent = false;
						for (int i=0; !isPresent&&i<n; i++)
						{
							var	p = _ScanPoints[i];
							// Points match on device ID, LNB and position together; a point with
							// the same device but another LNB counts as absent.
							if (p.m_DeviceID.Compare(scanPoint.m_DeviceID) == 0 && p.m_Lnb == scanPoint.m_Lnb && p.m_Position == scanPoint.m_Position)
							{
								isPresent = true;
							}
						}

						if (!isPresent)
						{
							_ScanPoints.Add(scanPoint);
							UIC.UIElementModels.CheckBox.BaseModel2	checkBox = new BaseModel2(	this, 
																						Providers.ProvidersManager.stGetProviderCaptionByShortProviderID(scanPoint),
																						true);
							_ScanPointsCheckBoxs.Add(checkBox);
						}
					}

					UIElementModelsViewCreator.Factory.CreateDivLiveView(viewCreator.RootGroup);
				}
			}

			//	Показ статистики - информация о списке каналов.
			_StatisticLevel							= new LabelModel(this, viewCreator.RootGroup, "", false, false, false);
			UpdateCounter();

			//	6) Имя файла с каналами
			if (CpcEnginesOptions.LogEnabled == BaseEngine.ELogMode.INI_File)
			{
				new LabelModel(this, viewCreator.RootGroup, _Tree.Parameters.m_FileName, false, false, false);
			}

			//	7) Очистка списка популярных каналов
			if (popular)
			{
				// ClearClick only asks for confirmation; clearing runs in DoClearTree.
				new ButtonModel(this, viewCreator.RootGroup, Loc.g.GetString("Channel_numbers_Clear"), "", ClearClick, true, false);
			}
		}

		/// <summary>
		/// Builds the statistic text from the tree's counters. For example, 12 channels and 3 files
		/// give "12 channels 3 files", 12 and 0 give "12 channels", and 0 and 0 give the localized
		/// empty text. It is also called after the most-popular list is cleared.
		/// </summary>
		void UpdateCounter()
		{
			int	channelsCounter, filesCounter;
			_Tree.Info_GetStatistic(out channelsCounter, out filesCounter);

			string	s = "";
			if (channelsCounter > 0)
			{
				s = string.Format("{0} {1}", channelsCounter, Loc.g.GetString("FolderInfo_channels"));
			}

			if (filesCounter > 0)
			{
				if (s != "")
				{
					s += " ";
				}
				s += string.Format("{0} {1}", filesCounter, Loc.g.GetString("FolderInfo_files"));
			}

			if (s == "")
			{
				s = Loc.g.GetString("VOD_Empty");
			}

			_StatisticLevel.SetText(s);
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("List properties");
		}

		/// <summary>
		/// Writes the UI values back into the tree parameters and returns Changed only when the
		/// compact mode, the caption or the number mode changed. Scan-point, grouping and sorting
		/// changes rebuild the tree but do not set Changed by themselves.
		/// </summary>
		public override EApplyDialogResult ApplyOptions()
		{
			EChangeResult	change = EChangeResult.None;

			//	Проверяем и обновляем режим отображения номеров
			var currentChannelNumberMode = _TreeParams.m_ChannelNumberMode;
			// The mode is rebuilt from the checkboxes, and a hidden checkbox adds nothing. For
			// example, satellite alone gives SatPosition, both give SatPosition plus
			// LogicalNumber, and neither falls back to FavoritesNumber. The old value is kept to
			// detect a change.
			_TreeParams.m_ChannelNumberMode = EChannelNumberMode.Empty;

			if (_ShowSatPositions != null && _ShowSatPositions.GetValueFromUI())
				_TreeParams.m_ChannelNumberMode |= EChannelNumberMode.SatPosition;

			if (_ShowNumbers != null && _ShowNumbers.GetValueFromUI())
				_TreeParams.m_ChannelNumberMode |= EChannelNumberMode.LogicalNumber;

			if (_TreeParams.m_ChannelNumberMode == EChannelNumberMode.Empty)
				_TreeParams.m_ChannelNumberMode = EChannelNumberMode.FavoritesNumber;

			//	Меняем режим представления списка в списке каналов
			var newModeForList	= _ChannelListStyleProgDVB != null ? _ChannelListStyleProgDVB.IsCompact() : false;
			var modeChanged = ((_TreeParams.m_TreeFlags & ETreeFlags.IsCompact) != 0) != newModeForList;
			_TreeParams.m_TreeFlags = (_TreeParams.m_TreeFlags & ~ETreeFlags.IsCompact) | 
														(newModeForList ? ETreeFlags.IsCompact : 0);

			//	Если наш тип сортировки отличается от того, что было установлено у нас – обновим тип сортировки.
			if (_SortBy.GetUIMode() != _TreeParams.m_SortType)
			{
				change	= EChangeResult.Resort;
			}

			//	Выбранный стиль списка списков
			if (_ChannelListStyleProgTV != null)
				_ChannelListStyleProgTV.OnOK();

			//	Точки сканирования
			if (_ScanPointsCheckBoxs.Count > 0)
			{
				List<ShortProviderID> newScanPoints = new List<ShortProviderID>();
				// Collects the checked points through the index pairing of the two lists.
				for (int i=0; i<_ScanPointsCheckBoxs.Count; i++)
				{
					if (_ScanPointsCheckBoxs[i].GetValueFromUI())
					{
						newScanPoints.Add(_ScanPoints[i]);
					}
				}

				// A recreate is needed when points appear where there were none, when the count
				// changes, or when a new point is missing from the old set. For example, old {A,B}
				// and new {A,C} have the same count, but C is absent, so the result is Recreate.
				var sps	= _Tree.Parameters.GetScanPoints();
				if (sps.Count == 0)
				{
					//	Ничего не было - если теперь стали, нужно пересчитать
					if (newScanPoints.Count > 0)
						change = EChangeResult.Recreate;
				}
				else
				{
					if (newScanPoints.Count != sps.Count)
					{
						//	Что-то добавилось или удалилось
						change = EChangeResult.Recreate;
					}
					else
					{
						//	Точки сканирования одинаковые? Или что-то добавилось?
						for (int i=0; i<newScanPoints.Count; i++)
						{
							if (!_Tree.Parameters.IsScanPointPresent(newScanPoints[i]))
							{
								change	= EChangeResult.Recreate;
								break;
							}
						}
					}
				}

				// The new set is stored only after the comparison, because IsScanPointPresent
				// reads the old set.
				_Tree.Parameters.SetScanPoints(newScanPoints);
			}

			//	Получаем новый набор каналов для построения списка.
			List	src		= ((Storage.ChannelsStorage)ChList.ChannelList._m).GetSubChannelListProc(Storage.ESubListType.ByUserChannels);
			
			// This path always rebuilds from src and then regroups, so no separate Creator_Sort
			// call is made for a pending Resort.
			if (m_bNewFormMode)
			{
				_Tree.Creator_RecreateDynamicTreeWithoutSave(src);

				//	Группировка идёт после пересоздания списка
				var groupp	= GetGroupTypeFromUI();
				if (_Tree.Parameters.m_GroupType != groupp)
				{
					change	= EChangeResult.Regroup;
				}
				// Regrouping must follow the rebuild, since the rebuild replaces the tree's nodes.
				_Tree.Creator_Regroup(groupp);

				//	Сохраняем список списков!
				_Tree.Save();
				((Storage.ChannelsStorage)ChList.ChannelList._m).Save(new SaveParameters());
			}
			else
			{
				var groupp	= GetGroupTypeFromUI();
				// A grouping change turns Resort into Regroup, but a pending Recreate is kept
				// because it rebuilds the whole tree.
				if (_Tree.Parameters.m_GroupType != groupp && change != EChangeResult.Recreate)
				{
					change	= EChangeResult.Regroup;
				}
				// Stored before the switch, because the Regroup case reads the group type back
				// from the parameters.
				_Tree.Parameters.m_GroupType = groupp;
				// Only one of sort, regroup or recreate runs. A regroup caused by a grouping
				// change replaces a pending Resort, but not a pending Recreate.
				switch (change)
				{
					case EChangeResult.Resort:
						// Sorts by the UI mode; this method does not copy that mode into
						// m_SortType itself.
						_Tree.Creator_Sort(_SortBy.GetUIMode());
						break;
					case EChangeResult.Regroup:
						_Tree.Creator_Regroup(_Tree.Parameters.m_GroupType);
						break;
					case EChangeResult.Recreate:
						//	Перестроение – пересчитываем плоский список в списке каналов.
						_Tree.Creator_RecreateDynamicTree(src);
						break;
				}
			}

			//	Обновляем заголовок этого списка
			ChList.IUIChannelTree	uiTree = ChList.ChannelList._m.GetUiChannelTreeIfCurrent(_Tree);
			// The most-popular list saves its settings and is recreated immediately. For other
			// lists, when only the number mode changed and nothing was rebuilt, the nodes are
			// refreshed in place.
			if (_Tree is ChList.MostPopularTree)
			{
				//	Для недавно просмотренного нам нужно вызвать ChListOptions.m_MostPopularSettings.Save()
				ChListOptions._m.m_MostPopularSettings.Save();
				//	И, не дожидаясь автоматического пересчета, взять актуальную версию.
				TreesManager.GetMostPopularList().TotalRecreate2();
			}
			else if (change == EChangeResult.None && _TreeParams.m_ChannelNumberMode != currentChannelNumberMode && uiTree != null)
			{
				uiTree.RefreshDataInNodes();
			}

			//	Если изменился режим отображения, обновим стиль списка.
			if (modeChanged && uiTree != null)
			{
				uiTree.UpdateStyle();
			}

			// Starts from the compact-mode change; the caption and number-mode checks below can
			// add Changed.
			EApplyDialogResult	ret = modeChanged ? EApplyDialogResult.Changed : EApplyDialogResult.None;

			//	Обновляем имя
			if (_Tree.GetTreeCaption() != _Caption.GetValueFromUI())
			{
				_Tree.SetTreeCaption(_Caption.GetValueFromUI());
				if (uiTree != null)
				{
					uiTree.OnChangeCaption(_Caption.GetValueFromUI(), _Tree);
				}

				ret |= EApplyDialogResult.Changed;
			}

			//	Что-то изменилось из настроек?
			if (_TreeParams.m_ChannelNumberMode != currentChannelNumberMode)
			{
				ret |= EApplyDialogResult.Changed;
			}

			//	Сохраним глобальный признак "список каналов на весь экран"
			if (_OnAllScreen != null)
				Options.SetChListOnAllScreen(OwnerAppWindow, _OnAllScreen.GetValueFromUI());

			//	Сохраним глобальный признак "одна колонка"
			if (_OnlyOneColumn != null)
				Options.bForceOneColumnList = _OnlyOneColumn.GetValueFromUI();

			//	Если что-то изменилось, то мы обновляем все.
			if (ret >= EApplyDialogResult.Changed)
			{
				(_Tree).Save();
			}

			return ret;
		}

		//	Данная функция превращает в внутренее представление UI-ный режим группировки
		EGroupType GetGroupTypeFromUI()
		{
			if (_GroupBy != null)
			{
				return _GroupBy.GetUIMode();
			}
			else
			if (_GroupCheckBox != null)
			{
				var	grp	= _Tree.Info_CollectGroupsFromTree();
				if (!_GroupCheckBox.GetValueFromUI())
				{
					return EGroupType.NoGroups;
				}

				//	Нам нужно обновить с той группировкой, которая была последней (т.е. не None)
				return grp[0] == EGroupType.NoGroups && grp.Length > 1 ? grp[1] : grp[0];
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
										  DoClearTree,
										  OwnerAppWindow);
		}

		void DoClearTree()
		{
			// Recounting afterwards refreshes the statistic label to show the cleared list.
			MostPopularTree.ClearMostPopular();
			UpdateCounter();
		}
	}

	//	Панель восстановления удаленных каналов.
	class ChannelListUndeleteDlgPanel : ChannelListPageModel
	{
		/// <summary>
		/// Nodes come from Source, and clicks reach OnClick through the controller's CustomClick
		/// instead of a normal selection.
		/// </summary>
		public ChannelListUndeleteDlgPanel(DlgPanelsFactory.CreateParams p, bool bBeforeSearch)
			: base(p, bBeforeSearch, new Source())
		{
			_ChannelListModelController.CustomClick +=  OnClick;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Undelete");
		}

		//	От контроллера списка пришёл нам CustomClick
		public void OnClick(ChList.Node node, bool byTouch, ref bool needSelectItem)
		{
			// The question shows the channel name in parentheses on a second line.
			var	question			= string.Format("{0}\n({1})", Loc.g.GetString("Do you wish to undelete"),
															   node.Text);

			MessageBox.ShowMessageBox(Loc.g.GetString("Caption_Confirmation"),
									  question,
									  () => {
										  UndeleteNode(node);
									  },
									  OwnerAppWindow);
		}

		/// <summary>
		/// Restores the channel into the current tree, not into a tree taken from the node, and
		/// does nothing when no tree is current.
		/// </summary>
		void UndeleteNode(ChList.Node node)
		{
			var	tree = ChList.ChannelList._m.GetCurrentTree();
			if (tree == null)
			{
				return;
			}

			List	channels		= new List();
			channels.Add(node.Channel);
			// Saving after the undelete keeps the restored channel.
			tree.UndeleteChannels(channels);

			//	Восстановили флаг, но ещё нужно сохранить список списков.
			tree.Save();

			//	Обновляем отображаемый список.
			if (!_ChannelListModelController.RefreshList(false))
			{
				//	Если что-то в этом списке не получилось сделать, то просто устроим возврат из него.
				OwnerAppWindow.IUIMainApi_Back(AppWindows.EBackType.Normal, AppWindows.ELeftSideDialogButton.Unknow, false);
			}
		}

		/// <summary>
		/// Supplies the channels that can be undeleted, with no current node or tree to highlight.
		/// </summary>
		class Source : IChNodesSource
		{
			//	Источник – список каналов, доступных для восстановления.
			public List<Node> GetCurrentItems(out Node current, out ChannelTree curentTree)
			{
				current = null;
				curentTree = null;

				return InfoFunctions.GetListForUndelete();
			}
		}
	}

	//	Панель удаления из базы каналов выбранных точек сканирования
	internal class RemoveChannelsFromBaseDlgPanel : BaseDlgPanel
	{
		/// <summary>
		/// Maps each checkbox to the scan point it removes.
		/// </summary>
		Dictionary<BaseModel2, ShortProviderID>	m_CheckBoxs = new Dictionary<BaseModel2, ShortProviderID>();

		public RemoveChannelsFromBaseDlgPanel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams imps)
		:base (cp)
		{
			var list = ((Storage.ChannelsStorage)ChList.ChannelList._m).GetSubChannelListProc(Storage.ESubListType.ByUserChannels);

			// Each item pairs a scan point ID with the number of user channels on it, which is
			// shown next to its checkbox.
			var sourceListDeviceCouner = InfoFunctions.GetScanPointsAndCount(list);
			foreach (var item in sourceListDeviceCouner)
			{
				var id = item.ID;
				var name = Providers.ProvidersManager.stGetProviderCaptionByShortProviderID(id);
				// Without a provider caption the name falls back to the device ID as eight hex
				// digits plus "net" or the tuner type. For example, a network device with ID 0x1A
				// gives "XX 0000001A - net".
				if (string.IsNullOrEmpty(name))
				{
					name = string.Format("XX {0:X8} - {1}", id.m_DeviceID.All, id.m_DeviceID.IsNetDevice ? "net" : DeviceInfoWrapper.GetDeviceTypeCaption(id.m_TunerType));
				}

				var	checkBox = new BaseModel2(
										this, 
										name,
										false,
										cp.Creator.RootGroup,
										item.Counter.ToString() + " " + Loc.g.GetString("FolderInfo_channels")
										);

				m_CheckBoxs[checkBox] = id;
			}
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Remove channel from base");
		}

		/// <summary>
		/// Returns Normal at once without waiting. The confirmation is shown later on the UI
		/// thread, and StopChannelAndRemoveScanPointsFromBase receives the checked points only if
		/// the user agrees; with none checked, nothing is shown.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			var	forRemove = new List<ShortProviderID>();
			foreach (var kv in m_CheckBoxs)
			{
				if (kv.Key.GetValueFromUI())
				{
					forRemove.Add(kv.Value);
				}
			}

			if (forRemove.Count > 0)
			{
				Task.Run(() =>
				{
					Sync.UIRunAsync(() => {
						PopupDialogs.MessageBox.ShowMessageBox(
							Loc.g.GetString("Caption_Confirmation"),
							Loc.g.GetString("Confirmation_Delete"),
							() => {
								TVSourcesDlgPanel.DiseqTreeComparer.StopChannelAndRemoveScanPointsFromBase(forRemove);
							},
							OwnerAppWindow);
					});
				});
			}

			return EResult.Normal;
		}
	}
}

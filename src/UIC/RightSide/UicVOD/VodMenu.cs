/*
 * Fills a UicMenuItemList with VOD actions. For a given node it adds an open entry, which becomes
 * a two-level submenu of children and grandchildren when the node's data is ready, plus
 * Information and a Favorite toggle for films and serial folders. Next come genre, favorites-list
 * and sort entries from the VOD manager, then Home, an optional content submenu and Back to
 * channel. withSubMenu decides whether genres and sorting appear as nested submenus or as single
 * items that open list dialogs through ShowGenres and ShowSort. ShowLongPressMenu flattens the
 * top-level items of the same menu into a platform list dialog.
 */
using System;
using System.Collections.Generic;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.MenuModels;
using static UIC.PlatformDepended.API;
using UIC.Actions;
using VOD;

namespace UIC.RightSide.UicVOD
{
	public class VodMenu
	{
		/// <summary>
		/// The owner supplies the current item and refreshes its favorite mark after a toggle; when
		/// no owner is passed, the Favorite entry is not added.
		/// </summary>
		public interface IVodContextMenuOwner
		{
			VodNode IVodContextMenuOwner_GetCurrentItem();
			void IVodContextMenuOwner_UpdateItemFavoriteAttr(VodNode node);
		}

		public enum EMenuType
		{
			OpenByRCKey,
			NodeContextMenu,
			AppHeaderMenu,
			TopMenu,
			Other,
		}


		public static void Create(UicMenuItemList list, bool withSubMenu, IVodContextMenuOwner VodContextMenuOwner, EMenuType mt, VodNode currentVodNode = null)
		{
			AppWindow appWindow = list.OwnerAppWindow;

			if (currentVodNode != null)
			{
				if (currentVodNode.Childs != null && currentVodNode.IsDataReady2())
				{
					UicMenuItemList genres = new UicMenuItemList(appWindow);

					int iii = 0;
					foreach (VodNode _node in currentVodNode.Childs)
					{
                        // Parent links are set while the menu is built, so a clicked node can
                        // refer back to its branch of the tree.
                        _node.Parent = currentVodNode;
						UicMenuItemList _genres = new UicMenuItemList(appWindow);
						if (_node.Childs != null)
						{
							foreach (VodNode childNode in _node.Childs)
							{
                                childNode.Parent = _node;
								_genres.AddProcItem(childNode.GetCaption(), () => UicVodManager._m.OnItemClick(childNode, UicVodManager.EOpenMode.Open));
								iii++;
							}
						}
						genres.AddSubList(_node.GetCaption(), _genres);
					}

					// With a single child group, its submenu is attached directly under the open
					// entry to avoid an extra level; with no groups, no open entry is added.
					if (genres.Count > 1)
					{
						list.AddSubList(CPC.Loc.g.GetString("OpenChannel"), genres);
					}
					else
					{
						if (genres.Count > 0)
							list.AddSubList(CPC.Loc.g.GetString("OpenChannel"), genres[0].SubList);
					}

				}
				else
				{
					// If the node has no children or its data is not ready, a single item opens
					// the node itself.
					list.AddProcItem(CPC.Loc.g.GetString("OpenChannel"), () => UicVodManager._m.OnItemClick(currentVodNode, UicVodManager.EOpenMode.Open));
				}

				if (currentVodNode.Item is VodFilm || currentVodNode.Item is VodSerialFolder)
				{
					list.AddProcItem(CPC.Loc.g.GetString("Information"), () =>
					{
						UicVodManager._m.OpenVodInfo(currentVodNode);
					}
					);

					if (CPC.Customization.GlobalUI.IsVodFavoritesSupported)
					{
						var favList = UicVodManager._m.VodProcessor.GetVodFavoritesList();
						if (favList != null && VodContextMenuOwner != null)
						{
							UicMenuItem uimi = list.AddProcItem(CPC.Loc.g.GetString("Favorite"), () =>
							{
								// The click toggles membership; the check mark set below shows the
								// membership at the time the menu was built.
								if (favList.Contains(currentVodNode)) favList.Remove(currentVodNode);
								else favList.Add(currentVodNode);
								VodContextMenuOwner.IVodContextMenuOwner_UpdateItemFavoriteAttr(currentVodNode);
							}
							);
							uimi.IsCheckable = true;
							uimi.Checked = favList.Contains(currentVodNode);
						}
					}

					list.AddSeparatorMark();
				}
			}

			if (UicVodManager._m != null)
			{
				List<VodGenre2> genres = UicVodManager._m.GetGenresWithAllGenresIfNeed();
				if (genres != null && genres.Count > 0)
				{
					VodGenre2 LastGenre_inCurPath = UicVodManager._m.VodProcessor.GetLastGenreInPath();
					if (withSubMenu)
					{
						UicMenuItemList _genres = new UicMenuItemList(appWindow);
						foreach (VodGenre2 _genre in genres)
						{
							UicMenuItem uimi = _genres.AddProcItem(_genre.Caption, () => UicVodManager._m.VodProcessor.DoSelectGenre(_genre));
							if (_genre.ID == LastGenre_inCurPath.ID) uimi.SetChecked(true);
						}
						list.AddSubList(CPC.Loc.g.GetString("Genres"), _genres);
					}
					else
					{
						list.AddProcItem(CPC.Loc.g.GetString("Genres"), () => ShowGenres());
					}
				}

				if (CPC.Customization.GlobalUI.IsVodFavoritesSupported)
				{
					// The state is captured when the menu is built, and the click selects the
					// opposite state.
					bool fav = UicVodManager._m.VodProcessor.IsFavoritesListSelected();
					{
						UicMenuItem bt = list.AddProcItem(CPC.Loc.g.GetString("ChannelListCaption_Favorites"), () =>
						{
							UicVodManager._m.VodProcessor.SelectFavoritesList(!fav);
						}
						);
						bt.IsCheckable = true;
						bt.Checked = fav;
					}
				}

				List<VodSortType> sortTypes = UicVodManager._m.VodProcessor.GetSortTypes();
				if (sortTypes != null && sortTypes.Count > 0)
				{
					if (withSubMenu)
					{
						UicMenuItemList sortTypesmenu = new UicMenuItemList(appWindow);
						foreach (VodSortType vst in sortTypes)
						{
							UicMenuItem uimi = sortTypesmenu.AddProcItem(vst.Caption, () => UicVodManager._m.VodProcessor.SelectSortBy(vst));
							if (UicVodManager._m.VodProcessor.GetCurrentSortType().IsSame(vst))
							{
								uimi.SetChecked(true);
							}
						}
						list.AddSubList(CPC.Loc.g.GetString("Sort By"), sortTypesmenu);
					}
					else
					{
						list.AddProcItem(CPC.Loc.g.GetString("Sort By"), () => ShowSort());
					}
				}
			}

			list.AddProcItem(CPC.Loc.g.GetString("Teletext_Home"), () => UicVodManager._m.VodProcessor.GoHome());

			// The content submenu is added only while the app header is hidden and never for the
			// top menu; the header menu gets the header-level variant.
			if (!list.OwnerAppWindow.AppWindowHeaderApi.IsVisible())
			{
                if (mt != EMenuType.TopMenu)
				    list.AddSubMenu( (mt == EMenuType.AppHeaderMenu) ? EMenuMode.VodContentAppHeaderLevel : EMenuMode.VodContentLevel);
			}

            // Back to channel is offered for the remote-key, header and top menus, but not for
            // node context menus or Other.
            switch (mt)
            {
                case EMenuType.OpenByRCKey:
                case EMenuType.AppHeaderMenu:
                case EMenuType.TopMenu:
                    list.AddProcItem(CPC.Loc.g.GetString("Back to channel"), () => Actions.Items.LastChannel.BackToChannelClick());
                    break;
            }
		}

		public static void ShowLongPressMenu(AppWindow wnd, VodNode item)
		{
			UicMenuItemList list = new UicMenuItemList(wnd);
			// Passing false turns genres and sorting into single items that open their own
			// dialogs, which suits the flat list shown here; the null owner means there is no
			// Favorite entry.
			Create(list, false, null, EMenuType.OpenByRCKey, item);
			List<string> pars = new List<string>();
			foreach (UicMenuItem mi in list)
			{
				pars.Add(mi.Text);
			}

			PlatformDialogs.ShowCustomListDlg(
				pars
				, -1
				, ""
				, (int index) =>
				{
					// Dialog indexes match list indexes because the captions were collected in
					// list order.
					list[index].RaiseAction(index);
				},
				true
			);
		}

		public static void ShowGenres()
		{
			System.Threading.Tasks.Task.Run(() =>
			{
				// Waits 300 ms on a worker thread, not the UI thread, then builds the dialog back
				// on the UI thread from a fresh read of the genres.
				System.Threading.Thread.Sleep(300);
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					List<string> pars = new List<string>();
					List<VodGenre2> grs = UicVodManager._m.GetGenresWithAllGenresIfNeed();
					VodGenre2 LastGenre_inCurPath = UicVodManager._m.VodProcessor.GetLastGenreInPath();
					// Stays -1 when the current genre is not in the list, so nothing is
					// preselected.
					int iSelIndex = -1;
					foreach (VodGenre2 _genre in grs)
					{
						if (LastGenre_inCurPath.ID == _genre.ID)
							iSelIndex = pars.Count;
						pars.Add(_genre.Caption);
					}

					PlatformDialogs.ShowCustomListDlg(
						pars
						, iSelIndex
						, ""
						, (int index) =>
						{
							UicVodManager._m.VodProcessor.DoSelectGenre(grs[index]);
						},
						true
					);
				});
			});
		}
		public static void ShowSort()
		{
			System.Threading.Tasks.Task.Run(() =>
			{
				System.Threading.Thread.Sleep(300);
				CPC.PlatformDepended.Sync.UIRunAsync(() =>
				{
					List<string> pars = new List<string>();
					List<VodSortType> grs = UicVodManager._m.VodProcessor.GetSortTypes();
					int iSelIndex = -1;
					foreach (VodSortType _genre in grs)
					{
						// Matches the current sort by Type, whereas Create compares the whole sort
						// type with IsSame.
						if (_genre.Type == UicVodManager._m.VodProcessor.GetCurrentSortType().Type)
							iSelIndex = pars.Count;
						pars.Add(_genre.Caption);
					}

					PlatformDialogs.ShowCustomListDlg(
						pars
						, iSelIndex
						, ""
						, (int index) =>
						{
							UicVodManager._m.VodProcessor.SelectSortBy(grs[index]);
						},
						true
					);
				});
			});
		}




	}
}

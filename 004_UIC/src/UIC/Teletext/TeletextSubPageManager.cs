/*
 * Tracks which subpages exist for the current teletext page and chooses the next page or subpage
 * when stepping. SetPage loads the subpage presence flags from TeletextApi when the page changes,
 * and SubPageUpdate adds flags as subpages arrive. GetNextSubPage and GetNextPage wrap around,
 * searching the flags for the nearest present entry in the given direction.
 */
using System.Collections.Generic;
using BaseEngine;


namespace UIC.Teletext {
		internal class TeletextSubPageManager {
			/// <summary>
			/// One flag per subpage number, and only indices 0–99 are written or stepped through.
			/// </summary>
			private bool[] m_PressentArray = new bool[102];
			private int m_CurrentPage = -1;
			private const int MAX_SUB_PAGE = 100;
			private const int MAX_PAGE = 999;
			private const int MIN_PAGE = 100;
			private int m_Value2;
			private TeletextApi _API;
			public int GetValue() {
				return this.m_Value2;
			}
			public int GetPageValue() {
				return this.m_CurrentPage;
			}
			public void Init(TeletextApi api) {
				this._API = api;
				this.UpdatePage();
			}
			public void SetPage(int v, int subpage) {
				// A new page's flags are read into a copy first, so a failed API call or a page
				// with no subpages leaves the previous page and flags unchanged.
				if (v != this.m_CurrentPage) {
					bool[] newArray = (bool[])this.m_PressentArray.Clone();
					if (this._API != null && !this._API.GetPresentSubPageArray(v, newArray)) {
						return;
					}
					bool isok = false;
					for (int nn = 0; nn < newArray.Length; nn++) {
						if (newArray[nn]) {
							isok = true;
							break;
						}
					}
					if (!isok) {
						return;
					}
					newArray.CopyTo(this.m_PressentArray, 0);
				}
				bool is_update = this.m_CurrentPage == v || this.m_Value2 == subpage;
				this.m_CurrentPage = v;
				this.m_Value2 = subpage;
				if (is_update) {
					this.UpdatePage();
				}
			}
			public void ResetAfterChangeChannel() {
				for (int nn = 0; nn < this.m_PressentArray.Length; nn++) {
					this.m_PressentArray[nn] = false;
				}
				this.UpdatePage();
			}
			private void UpdatePage() {
			}
			/// <summary>
			/// pages and subpages are parallel lists, and entries for other pages or subpages of
			/// 100 or more are skipped.
			/// </summary>
			public void SubPageUpdate(List<int> pages, List<int> subpages) {
				bool is_update = false;
				for (int mm = 0; mm < pages.Count; mm++) {
					if (pages[mm] == this.m_CurrentPage) {
						int sub = subpages[mm];
						if (sub < 100) {
							is_update = (is_update || !this.m_PressentArray[sub]);
							this.m_PressentArray[sub] = true;
						}
					}
				}
				if (is_update) {
					this.UpdatePage();
				}
			}
			public bool IsEnabled(int subpage) {
				return this.m_PressentArray[subpage];
			}
			public int GetNextSubPage(int direction, int current) {
				for (int nn = 0; nn <= 100; nn++) {
					current += direction;
					// Adding 100 before the modulo wraps one step back from 0 to 99.
					int n = (100 + current) % 100;
					if (n >= 0 && this.m_PressentArray[n]) {
						return n;
					}
				}
				// With no flags set, the current subpage value is returned.
				return this.GetValue();
			}
			public int GetNextPage(int direction) {
				int current = this.m_CurrentPage - 100;
				bool[] PageArrayPresent = new bool[1000];
				if (this._API != null) {
					bool ret = this._API.GetPresentPageArray(PageArrayPresent);
					if (!ret) {
						return this.m_CurrentPage;
					}
				}
				for (int nn = 899, i = 0; i <= nn; i++) {
					current += direction;
					// Wraps over 899 positions, from 100 to 998, so stepping back from 100 tries
					// 998 and stepping forward from 998 tries 100.
					int n = (current + nn) % nn + 100;
					if (n >= 0 && PageArrayPresent[n]) {
						return n;
					}
				}
				// Also reached when no page is present, or when the API reports failure earlier.
				return this.m_CurrentPage;
			}
		}
}

/*
 * Tracks which subpages of the current teletext page are present, and finds the neighbouring page
 * or subpage to step to. SetPage loads the presence flags for a new page from the API,
 * SubPageUpdate adds subpages as they are reported, and ResetAfterChangeChannel clears all flags.
 * GetNextSubPage and GetNextPage search forward or backward with wrap-around. The current page and
 * subpage live in m_CurrentPage and m_Value2.
 */
using System.Collections.Generic;
using BaseEngine;

namespace UIC.Teletext
{
	internal class TeletextSubPageManager
	{
        private const int MAX_SUB_PAGE = 100;
        private const int MAX_PAGE = 999;
        private const int MIN_PAGE = 100;

        /// <summary>
        /// Indexed by subpage number. Only indices below MAX_SUB_PAGE are set by SubPageUpdate or
        /// searched by GetNextSubPage.
        /// </summary>
        private bool[] m_PresentArray = new bool[MAX_SUB_PAGE + 2];
        private int m_CurrentPage = -1;
        private int m_Value2 = 0;
        private TeletextApi _API;

        public int GetValue()
        {
            return m_Value2;
        }

        public int GetPageValue()
        {
            return m_CurrentPage;
        }

        public void Init(TeletextApi api)
        {
            _API = api;
            UpdatePage();
        }

        public void SetPage(int v, int subpage)
        {
            // A new page is adopted only if the API fills the flags and at least one subpage is
            // present; otherwise the old page, subpage and flags all stay. Querying into a clone
            // keeps the old flags intact when the query fails.
            if (v != m_CurrentPage)
            {
                bool[] newArray = (bool[])m_PresentArray.Clone();
                if (_API != null)
                {
                    if (!_API.GetPresentSubPageArray(v, newArray))
                        return;
                }
                bool found = false;
                for(int i=0;i<newArray.Length;i++)
                {
                    if (newArray[i])
                    {
                        found = true;
                        break;
                    }
                }
                if (!found) return;
                newArray.CopyTo(m_PresentArray, 0);
            }

            // Computed before the fields change, because it compares the old page and subpage with
            // the new ones.
            bool useSubpageLogic = m_CurrentPage == v || m_Value2 == subpage;
            m_CurrentPage = v;
            m_Value2 = subpage;

            if (useSubpageLogic)
                UpdatePage();
        }

        public void ResetAfterChangeChannel()
        {
            for (int i = 0; i < m_PresentArray.Length; i++)
            {
                m_PresentArray[i] = false;
            }

            UpdatePage();
        }

        private void UpdatePage()
        {
        }

        public void SubPageUpdate(List<int> pages, List<int> subpages)
        {
            bool need_update = false;
            // pages and subpages are parallel lists. Entries for other pages, and subpages of 100
            // or more, are skipped. An update is needed only when a subpage was not already
            // marked.
            for (int i = 0; i < pages.Count; i++)
            {
                if (pages[i] != m_CurrentPage) continue;
                int subpage = subpages[i];
                if (subpage >= MAX_SUB_PAGE) continue;
                need_update = need_update || !m_PresentArray[subpage];
                m_PresentArray[subpage] = true;
            }
            if (need_update)
                UpdatePage();
        }

        public bool IsEnabled(int subpage)
        {
            return m_PresentArray[subpage];
        }

        /// <summary>
        /// Steps by direction with wrap-around over 0..99, trying at most 101 positions: forward
        /// from 99 comes 0, and backward from 0 comes 99. If no subpage is present, it returns the
        /// current subpage.
        /// </summary>
        public int GetNextSubPage(int direction, int current)
        {
            for (int i = 0; i <= MAX_SUB_PAGE; ++i)
            {
                current += direction;
                int subpage = (MAX_SUB_PAGE + current) % MAX_SUB_PAGE;

                if (subpage >= 0 && m_PresentArray[subpage])
                {
                    return subpage;
                }
            }

            return GetValue();
        }

        public int GetNextPage(int direction)
        {
            // Works on offsets from 100, wrapping modulo 899: forward from page 150 the first try
            // is 151, and backward from 100 it is 998. It returns the current page when the API
            // call fails or nothing is present. With no API set, all flags stay false and the
            // current page comes back.
            int page = m_CurrentPage - MIN_PAGE;
            bool[] presentPages = new bool[MAX_PAGE + 1];

            if (_API != null)
            {
                if (!_API.GetPresentPageArray(presentPages))
                    return m_CurrentPage;
            }

            int presentCount = MAX_PAGE - MIN_PAGE;

            for (int i = 0; i <= presentCount; ++i)
            {
                page += direction;
                int realPage = (page + presentCount) % presentCount + MIN_PAGE;

                if (realPage >= 0 && presentPages[realPage])
                {
                    return realPage;
                }
            }

            return m_CurrentPage;
        }
    }
}

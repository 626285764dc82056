/*
 * A video page that holds no video: it never auto-selects, declines OSD playing, ignores added
 * graphs and double-clicks, and answers false to every graph remove or select request.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using UIC.MultiChannel;
using BaseEngine;
using ProgDvbNet.Panels;
using DaldeRix.Skins;


namespace ElmeVex.VideoPanels
{
	public class ServicePage : BaseVideoPage
	{
        protected override bool IsNeedAutoSelectPage()
        {
            return false;
        }

        internal ServicePage(Manager m, string caption, string name, SkinTabPage tappage)
            : base(m, caption, name, tappage)
		{
		}

		public override bool IsGoodForOSD() // page know that it can be uset for OSD playing.
		{
			return false;
		}

		public override void AddGraph(GraphDescription descr)
		{
		}

		/// <summary>
		/// Each call builds a new empty list, so callers see no windows and share no list with the
		/// page or each other.
		/// </summary>
		public override List<IBaseMultiChannelVideoWindow> GetVideoWindows()
		{
			return new List<IBaseMultiChannelVideoWindow>();
		}

		public override bool IMultiVideoWindowPage_RemoveGraphIfNeed(GraphID gr)
		{
			return false;
		}

		public override bool IMultiVideoWindowPage_SelectGraphOnPage(GraphID current)
		{
			return false;
		}

		public override void OnDoubleClick(MouseEventArgs e)
		{
		}
	}
}

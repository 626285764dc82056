/*
 * A video page that hosts no graphs: it opts out of automatic selection and OSD, ignores added
 * graphs and double-clicks, reports no video windows, and answers false to every remove or select
 * request.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;

namespace ElmeVex.VideoPanels
{
    public class ServicePage : BaseVideoPage
    {
        protected override bool IsNeedAutoSelectPage()
        {
            return false;
        }

        /// <summary>
        /// Passes everything to BaseVideoPage unchanged; the page adds no state of its own.
        /// </summary>
        internal ServicePage( Manager m, string caption, string name, DaldeRix.Skins.SkinTabPage tappage)
                : base(m, caption, name, tappage)
        {

        }
        
        #region Both
        public override bool IsGoodForOSD()
        {
            return false;
        }
        public override void AddGraph(GraphDescription descr)
        {
        }

        public override List<UIC.MultiChannel.IBaseMultiChannelVideoWindow> GetVideoWindows()
        {
            // A fresh empty list on each call, so a caller that adds to it changes nothing on the
            // page.
            return new List<UIC.MultiChannel.IBaseMultiChannelVideoWindow>();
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
        #endregion
    }
}

/*
 * Fills the back and forward history buttons' drop-downs with channel entries and turns a click on
 * one into a multi-step history move, with each item's Tag holding both direction and distance.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using PritaRio;
using ChList;
using CPC.Engines.Storage;

namespace ElmeVex
{
    public class CChannelsHistory
    {
        static void OnClickProc(object sender, EventArgs e)
        {
            // Back entries carry negative Tags and forward entries positive ones, and none is
            // zero.
            int indx = (int)((DaldeRix.Skins.SkinToolStripMenuItem)sender).Tag;
            if (indx < 0)
            {
                ChannelsHistory._m.Back(-indx);
                return;
            }
            ChannelsHistory._m.Forward(indx);
        }
        static public void UpdatePopupMenu(DaldeRix.Skins.SkinToolStripSplitButton btn, bool isback)
        {
            btn.DropDownItems.Clear();
            List<ChannelsHistory.HistoryItem> list = isback ? ChannelsHistory._m.GetBackList() : ChannelsHistory._m.GetForwardList();
            for (int i = 0; i < list.Count; i++)
            {
                BaseTypes.Channel ch = ChannelList._m.FindChannel(list[i].m_ChannelID);
                if (ch == null) continue;
                var mnu = new DaldeRix.Skins.SkinToolStripMenuItem();
                btn.DropDownItems.Add(mnu);
                mnu.Text = ch.m_Caption;
                mnu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
                mnu.Image = GlobalResources.m_ChannelTreeImageList.Images[(int)ch.GetImageIndex()];
                // i still counts entries skipped above, so step counts match history positions:
                // the third back entry gets Tag -3 and calls Back(3).
                mnu.Tag = isback ? -(i + 1) : (i + 1);
                mnu.Click += OnClickProc;
            }
        }
    }
}

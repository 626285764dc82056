/*
 * A WinForms user control that shows a list of VOD nodes as a vertically scrolling grid of
 * VodFilmCustomPanel tiles drawn onto panel1. ReceiveList destroys the old tiles, creates one tile
 * per node and preselects the one matching the page's last channel. UpdatePanelsPositions then
 * sizes the tiles from the client width and Style, places them in rows, configures the scroll bar
 * and calls OnScroll. OnScroll lets each tile react to the visible window and batches cover
 * requests. Clicks find a tile under the mouse, select it and forward its node to VodMainPage or
 * UicVodManager. OnClosing releases the tiles, brushes and pen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DaldeRix.Skins;
using VOD;
using UIC;
using UIC.RightSide.UicVOD;
using UicVodManager = UIC.RightSide.UicVOD.UicVodManager;

namespace ElmeVex.VideoPanels
{
	public class VodFilmsPanel : SkinUserControl, MovingMainFormByMouseInPanelOwner
	{
		/// <summary>
		/// Style drives tile width, tile height, caption fonts, background brushes and whether the
		/// background image is painted.
		/// </summary>
		internal enum EStyle { VOD, ORS, ForYoutube };
		internal VodMainPage VodMainPage;

		/// <summary>
		/// List order is display order, and m_SelectedIndex indexes into it.
		/// </summary>
		List<VodFilmCustomPanel> Panels = new List<VodFilmCustomPanel>();
		internal SolidBrush CaptionBrush=null;
		internal SolidBrush YearBrush=null;
		internal SolidBrush SelectedCaptionBrush = null;
		internal Font CaptionFont = null;
		internal Font RootCaptionFont = null;
		internal SolidBrush FilmBackBrush = null;
		internal SolidBrush FilmBackBrush2 = null;
		internal SolidBrush SelectedFilmBackBrush = null;
		internal Pen FilmBorderPan = null;
		/// <summary>
		/// A value of -1 means no tile is selected.
		/// </summary>
		internal int m_SelectedIndex = -1;	
		internal EStyle Style = EStyle.VOD;
		/// <summary>
		/// Stays -1 until UpdateMinWidth runs, and it is only assigned when Style is ForYoutube.
		/// </summary>
		private int g_MinFilmPanelWidth = -1;
		/// <summary>
		/// Layout cache; resetting it to -1 forces UpdatePanelsPositions to reposition every tile
		/// on its next call.
		/// </summary>
		private int m_LastPerRow = -1;
		private int m_LastFilmWidth = -1;
		private VodFilmCustomPanel m_LastClickPanel=null;
		private MovingMainFormByMouseInPanel m_MovingMainFormByMouseInPanel;

		/// <summary>
		/// Returns the selected tile's node, or the first tile's node when nothing is selected, or
		/// null when there are no tiles.
		/// </summary>
		public VOD.VodNode GetCurrentNodeOrFirst()
		{
			int index = m_SelectedIndex < 0 ? 0 : m_SelectedIndex;
			return index < Panels.Count ? Panels[index].VodItem : null;
		}

 		internal VodFilmsPanel(VodMainPage p)
		{							
			InitializeComponent();

			//ВНИМАНИЕ!!! СМЕНА СТИЛЯ - ВЫПОЛНЯТЬ ДО ВЫЗОВА INIT PANELS 
			Style = EStyle.ForYoutube;

			// With the style forced to ForYoutube, the minimum is still -1 here. At the designer
			// width of 318 and a scale of 1.0 it becomes 450, because 318/6 is only 53.
			if (MinFilmPanelWidth < 0)
			{
				UpdateMinWidth();
			}

			this.VodMainPage = p;
			this.BackColor = PanelsSkinParams.BackColor;
			this.ForeColor= PanelsSkinParams.ForeColor;
			this.BackgroundImage = Customization._m.GetBitmap(Customization.EBitmaps.ChListVODBackGround,null);
			this.BackgroundImageLayout = ImageLayout.Stretch;

			m_MovingMainFormByMouseInPanel = new MovingMainFormByMouseInPanel(panel1, this);
			
			CaptionBrush = new SolidBrush(this.ForeColor);
			YearBrush = new SolidBrush(Color.FromArgb(255, Color.FromArgb(0x8B8B8B)));
			SelectedCaptionBrush = new SolidBrush(this.ForeColor);
			CaptionFont = PanelsSkinParams.CaptionsFont; 
			if (Style != EStyle.ORS)
			{
				// Non-ORS styles use a regular-weight copy of the skin caption font.
				CaptionFont = new Font(CaptionFont, FontStyle.Regular);
			}
			RootCaptionFont = CaptionFont;

 			if (Style == EStyle.ORS)
			{
				FilmBackBrush = new SolidBrush(Color.FromArgb(255, Color.FromArgb(0xE9EBEB)));
				FilmBackBrush2 = new SolidBrush(Color.FromArgb(255, Color.FromArgb(0xC9CBCB)));
				RootCaptionFont = new Font(RootCaptionFont.FontFamily, RootCaptionFont.Size*1.2f, RootCaptionFont.Style);
			}
			else
			{
				FilmBackBrush = new SolidBrush(this.BackColor);
				// The alternate background is the back colour brightened by 5 per channel, clamped
				// at 255, so (250,10,10) becomes (255,15,15).
				FilmBackBrush2 = new SolidBrush(Color.FromArgb(255, Math.Min(255,BackColor.R+5), Math.Min(255, BackColor.G + 5), Math.Min(255, BackColor.B + 5)));
			}
			
			
			SelectedFilmBackBrush = new SolidBrush(PanelsSkinParams.SelectedBackColor);
			FilmBorderPan = new Pen(PanelsSkinParams.BorderColor);
			this.BorderStyle = BorderStyle.None;


		}//

		public void GridInvalidate()
		{
			panel1.Invalidate();
		}



		/// <summary>
		/// The minimum width depends on the new width, so it is recomputed before the layout that
		/// uses it.
		/// </summary>
		private void VodFilmsPanel_SizeChanged(object sender, EventArgs e)
		{
			UpdateMinWidth();
			UpdatePanelsPositions();
			if (m_SelectedIndex >= 0) EnsureVisible();
		}
		internal void BeforeNewRequest()
		{
			m_LastPerRow = -1;
		}
		

		/// <summary>
		/// The tiles are destroyed without a repaint because panel1 has already been destroyed; the
		/// GDI brushes and the pen are disposed after that.
		/// </summary>
		internal void OnClosing()
		{
			panel1.Destroy();
			this.ClearAllFilmPanelss(false);
			SelectedFilmBackBrush.Dispose();
			CaptionBrush.Dispose();
			YearBrush.Dispose();
			SelectedCaptionBrush.Dispose();
			FilmBackBrush.Dispose();
			FilmBorderPan.Dispose();
			FilmBackBrush2.Dispose();
		}
		


		/// <summary>
		/// Resets the selection and the layout cache, so the new list is fully repositioned even if
		/// the width is unchanged.
		/// </summary>
		internal void ReceiveList(List<VodNode> list)
		{
			this.ClearAllFilmPanelss(false);

			UpdateOrsChannelListMode(list);

			m_LastPerRow = -1;
			m_SelectedIndex = -1;

			int index = 0;
			BaseTypes.ChannelID lastIDFound;
			// An empty ID means no previous channel, which skips the preselection check for every
			// node.
			lastIDFound = new BaseTypes.ChannelID();
			if(VodMainPage.VodPage.LastChannel!=null)
				lastIDFound = VodMainPage.VodPage.LastChannel.m_ID;

			foreach (VodNode node in list)
			{
				VodFilmCustomPanel fpanel =new VodFilmCustomPanel(node,this,index++);
				AddPanelToNextPosition(fpanel);

				if(!lastIDFound.IsEmpty())
				{
					VOD.VodSources.VodChListFilm nodeCh = node.Item as VOD.VodSources.VodChListFilm;
					// Only leaf channel-list nodes are compared; if several match, the last one
					// wins the selection.
					if(nodeCh!=null && nodeCh._Node.Type==ChList.Node.EType.Leaf)
					{
						BaseTypes.Channel ch = nodeCh._Node.Channel;
						if(ch.m_ID.CompareIDes(lastIDFound)==0)
						{
							m_SelectedIndex = Panels.Count-1;
						}
					}
				}
			}

			// Tiles get their coordinates only here; adding them only appended them to the list.
			UpdatePanelsPositions();
			if(m_SelectedIndex>=0)EnsureVisible();
		}

		internal void ClearAllFilmPanelss(bool repaint)
		{
			foreach (VodFilmCustomPanel f in Panels)
			{
				f.Destroy();
			}
			Panels.Clear();

			if(repaint)
				panel1.Invalidate();
		}



		/// <summary>
		/// For ForYoutube the minimum is 450 scaled, raised to a sixth of the client width, so a
		/// 3000-pixel width at scale 1.0 gives 500. Other styles leave the field unchanged.
		/// </summary>
		private void UpdateMinWidth()
		{
			if (Style == EStyle.ForYoutube)
			{
                g_MinFilmPanelWidth = (int)((Style == EStyle.ForYoutube ? 450 : 170) * IxroTor.Tools.UiScale.NoSkinKoof);
                int w2=VirtualClientWidth/6;
				if(w2>g_MinFilmPanelWidth)
					g_MinFilmPanelWidth=w2;
			}
    }

		private int MinFilmPanelWidth
		{
			// In ORS style every tile spans the full width, giving one tile per row.
			get { return Style == EStyle.ORS ? VirtualClientWidth : g_MinFilmPanelWidth; }
		}

		/// <summary>
		/// Расчитывает ширину панели фильма.
		/// </summary>
		/// <returns></returns>
		internal int CalculPanelWidth()
		{
			// Splits the usable width into as many minimum-width columns as fit and widens each to
			// fill the row: 1000 pixels with a 450 minimum gives 2 per row, each 500 wide. A
			// window narrower than the minimum yields one tile of the window width.
			if(Style!=EStyle.ORS)
			{
				int clientW = VirtualClientWidth - Border * 2; //Ширину partialRightBorder вычитать нельзя, возникает бесконечный цикл, т.к. clientW влияет на VirtualClientWidth

				if (VirtualClientWidth < this.MinFilmPanelWidth) //если окно меньше минимальной-фиксированной, то и панель уменьшить
					return VirtualClientWidth;
				else if (clientW == 0)
					return this.MinFilmPanelWidth;
				else
				{
					int perRow=clientW/MinFilmPanelWidth;//на сколько частей делить
					return clientW/perRow;
				}
			}
			else
			{
				return VirtualClientWidth;
			}

		}

		/// <summary>
		/// Рассчитывает высоту панели фильма.
		/// </summary>
		/// <returns></returns>
		private int CalculPanelHeight()
		{
			// ForYoutube tiles are 120 scaled pixels tall, VOD 60 and ORS 34; the default 50 is
			// not scaled.
			switch (Style)
			{
				case EStyle.ORS:
					return (int)(34.0*IxroTor.Tools.UiScale.NoSkinKoof);
				case EStyle.ForYoutube:
					return (int)(120 * IxroTor.Tools.UiScale.NoSkinKoof);
				case EStyle.VOD:
					return (int)(60 * IxroTor.Tools.UiScale.NoSkinKoof);
				default:
					return 50;
			}
		}

		/// <summary>
		/// Возвращает ширину области в панеле для проекции фильма.
		/// </summary>
		private int VirtualClientWidth
		{
			get
			{
				return panel1.ClientSize.Width;
			}
		}

		/// <summary>
		/// Возвращает высоту области в панеле для проекции фильма.
		/// </summary>
		private int VirtualClientHeight
		{
			get
			{
				return panel1.ClientSize.Height;
			}
		}
		/// <summary>
		/// Добавляет панель фильма на следующую позицию.
		/// </summary>
		private void AddPanelToNextPosition(VodFilmCustomPanel panel)
		{
			// Width and per-row values are computed with a floor of 1 so a zero-width panel cannot
			// divide by zero.
			int w = Math.Max(1, CalculPanelWidth());
			int index=Panels.Count;

			int perRow = Math.Max(1, VirtualClientWidth / w); //на сколько частей делить

			int line = index / perRow;

			Panels.Add(panel);
		}

		/// <summary>
		/// Example: 120-pixel rows, 2 tiles per row and a 385-pixel client height fit 3 rows. Seven
		/// tiles need 4 rows, so the bar shows with Maximum = 4*120 - 385 + 120 = 215.
		/// </summary>
		private void SetScrollBarSettings()
		{
			int h = CalculPanelHeight();
			int w = VirtualClientWidth / Math.Max(1, CalculPanelWidth());

			if (w < 1)
				w = 1;

			int fits = panel1.ClientSize.Height / h;
			bool visible = w * fits < Panels.Count;
			vScrollBar1.Visible = visible;
			if (visible)
			{
				fits = Panels.Count - w * fits;
				fits = (fits + w - 1) / w;

				vScrollBar1.LargeChange = Math.Min(h, panel1.ClientSize.Height);
				vScrollBar1.SmallChange = vScrollBar1.LargeChange/4;
				int maximum = (Panels.Count + w - 1) / w * CalculPanelHeight() - panel1.ClientSize.Height;
				int lc = vScrollBar1.LargeChange;
				// LargeChange is added because a WinForms scroll bar only reaches Maximum -
				// LargeChange + 1 by user interaction, so the true scroll range is preserved.
				maximum += lc;

				vScrollBar1.Maximum = maximum;
         
			}
			else
			{
				// When everything fits, the view is reset to the top so no tile stays offset.
				vScrollBar1.Value = 0;
			}
		}



		private void UpdateOrsChannelListMode(List<VodNode> list)
		{
		}

		private int Border
		{
			get { return 0; }
		}

		/// <summary>
		/// Tile coordinates are content coordinates, not shifted by the scroll position. With width
		/// 500, 2 per row and height 120, the third tile lands at Left 0, Top 120. The outer loop
		/// is capped at 500 rows.
		/// </summary>
		private void UpdatePanelsPositions()
		{
			int c = Panels.Count;

			SetScrollBarSettings();

			int w = CalculPanelWidth();
			if (w <= 0)
				w = 1;

			int b = Border;
			int h = CalculPanelHeight();

			int perRow = Math.Max(1, VirtualClientWidth / w); //на сколько частей делить
			if (m_LastPerRow != perRow || m_LastPerRow != w)
			{
				m_LastFilmWidth = w;
				m_LastPerRow = perRow;

				int t = 0;
				for (int i = 0, k = 0; i < c && k < 500; k++)
				{
					for (int n = 0; i < c && n < perRow; n++, i++)
					{
						VodFilmCustomPanel p = Panels[i];
						p.Left = n * w + b;
						p.Top = t + b;
						p.Bottom = h + t;
						p.Right = w + p.Left;
					}
					t += h;
				}
			}
			// Runs after layout so visibility and cover requests reflect the new positions.
			OnScroll();//for update invalidate rect for fiod visibled items

			panel1.Invalidate();
		}

		internal void RepaintFilmPanel(VodFilmCustomPanel panel)
		{
			int offset = vScrollBar1.Value;
			// Converts the tile's content coordinates to panel1 coordinates by subtracting the
			// scroll offset.
			panel1.Invalidate(Rectangle.FromLTRB(panel.Left, panel.Top - offset, panel.Right, panel.Bottom - offset));
		}

		private void OnScroll()
		{
			// The visible window in content coordinates runs from the scroll value to the scroll
			// value plus the client height.
			int t=vScrollBar1.Value;
			int b=vScrollBar1.Value+VirtualClientHeight;
			
			List<VodNode> framePanelsForCoverRequesting = new List<VodNode>();

			foreach (VodFilmCustomPanel fp in Panels)
			{
				fp.OnScroll(t,b, framePanelsForCoverRequesting);
			}

			panel1.Invalidate();

			if (framePanelsForCoverRequesting.Count > 0)
			{
				// Tiles add nodes to the shared list, and they are requested from the manager in
				// one batch.
				UicVodManager._m.DoRequestReceiveFilmsByIndexes(framePanelsForCoverRequesting);
			}
		}
		
		private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
		{
			OnScroll();
		}

		/// <summary>
		/// A positive delta lowers the value and scrolls up. The value is clamped to the bar's
		/// range, and OnScroll runs only when it actually changes.
		/// </summary>
		internal void MyMouseWheel(int delta)
		{
			if (!vScrollBar1.Visible) return;

			int newValue = vScrollBar1.Value - delta;

			if (newValue < vScrollBar1.Minimum)
				newValue = vScrollBar1.Minimum;
			if (newValue > vScrollBar1.Maximum)
				newValue = vScrollBar1.Maximum;

			if (vScrollBar1.Value != newValue)
			{
				vScrollBar1.Value = newValue;
				OnScroll();
			}

		}

		/// <summary>
		/// Converts the cursor to panel1 coordinates and adds the scroll offset to compare in
		/// content coordinates. The first tile containing the point is returned, and a negative
		/// coordinate yields null.
		/// </summary>
		private VodFilmCustomPanel FindPanelByMousePosition()
		{
			Point p = panel1.PointToClient(Control.MousePosition);
			if (p.X < 0 || p.Y < 0)
				return null;

			if (vScrollBar1.Visible)
				p.Y += vScrollBar1.Value;

			foreach (VodFilmCustomPanel panel in Panels)
			{
				if (panel.Left <= p.X && panel.Right > p.X && panel.Top <= p.Y && panel.Bottom > p.Y)
				{
					return panel;
				}
			}
			return null;

		}

		internal void VodFilmsPanel_Click(object sender, EventArgs e)
		{
			// Passes null arguments, so the tile is selected but OnFilmClick is not called.
			OnMouseClick(null, null);
		}
		
		public bool OnContextMenu2(Control sender)
		{
			VodFilmCustomPanel p=FindPanelByMousePosition();
			if (p != null)
			{
				p.OnContextMenu(this);
			}
			return true;
		}
		
		public void OnMouseClick(Control sender, MouseEventArgs e2)
		{
			VodFilmCustomPanel p=FindPanelByMousePosition();
			if (p == null) return;

			// resend is true when the same tile is clicked twice in a row, and it is passed on to
			// OnFilmClick.
			bool resend =m_LastClickPanel == p;
			
			m_LastClickPanel = p;
			if (m_LastClickPanel == null) return;
			
			{
				m_SelectedIndex = Panels.IndexOf(m_LastClickPanel);
				EnsureVisible();
				panel1.Invalidate();
			}

			if (e2 != null && e2.Button == MouseButtons.Left)
			{
					this.VodMainPage.OnFilmClick(m_LastClickPanel.VodItem,resend);
			}

		}

		/// <summary>
		/// Uses the same selection steps as a click, then either opens the description or opens the
		/// item in the given mode.
		/// </summary>
		internal void OnOpenItem(VodFilmCustomPanel p, UicVodManager.EOpenMode eOpenMode, bool forceDescription)
		{
			bool resend = m_LastClickPanel == p;

			m_LastClickPanel = p;
			if (m_LastClickPanel == null) return;

			m_SelectedIndex = Panels.IndexOf(m_LastClickPanel);
			EnsureVisible();
			panel1.Invalidate();

			if(forceDescription)
				UicVodManager._m.OpenVodInfo(p.VodItem);
			else
				UicVodManager._m.OnItemClick(p.VodItem, eOpenMode);
		}



		public virtual void OnDoubleClick(MouseEventArgs e)
		{}

		
		
		/// <summary>
		/// Does nothing for a list of fewer than two tiles. Otherwise it scrolls up to align the
		/// tile's top, or down so its bottom meets the viewport bottom, clamped to Maximum.
		/// </summary>
		internal void EnsureVisible()
		{
			if (m_SelectedIndex < 0 || Panels.Count < 2 || Panels.Count <= m_SelectedIndex)
				return;

			int t = vScrollBar1.Value ;
			int b = vScrollBar1.Value + VirtualClientHeight;
			VodFilmCustomPanel panel = Panels[m_SelectedIndex];
			if(panel.Top<t)
			{
				vScrollBar1.Value = Math.Min(panel.Top,vScrollBar1.Maximum);
				OnScroll();
			}
			else if(panel.Bottom>b)
			{
				vScrollBar1.Value = Math.Min(panel.Bottom - VirtualClientHeight, vScrollBar1.Maximum);
				OnScroll();
			}
		}

		private void panel1_Paint(object sender, PaintEventArgs e)
		{
			// Drawing goes to panel1's render surface, and AfterRenderer hands it to the paint
			// event's Graphics at the end.
			Graphics g = panel1.GetGraphicsForRender();
			if (this.BackgroundImage == null || Style == EStyle.ORS)
			{
				g.FillRectangle(FilmBackBrush, Rectangle.FromLTRB(0, 0, VirtualClientWidth, VirtualClientHeight));
			}
			else
			{
				g.DrawImage(this.BackgroundImage, Rectangle.FromLTRB(0, 0, VirtualClientWidth, VirtualClientHeight));
			}

			int i = 0;
			foreach (VodFilmCustomPanel panel in Panels)
			{
				// Each tile receives the scroll value along with its selected state.
				panel.Draw(i == m_SelectedIndex, vScrollBar1.Value, g);
				i++;
			}

				// An empty list shows the localized "VOD_Empty" text centred in panel1.
				if(i==0)
				{
					string s=CPC.Loc.g.GetString("VOD_Empty");
					SizeF f= g.MeasureString(s,CaptionFont);
					g.DrawString(s, CaptionFont, CaptionBrush,
						(panel1.Width - f.Width) / 2.0f, (panel1.Height - f.Height) / 2.0f);
				}

				

			panel1.AfterRenderer(e.Graphics);
		}

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private VScrollBar vScrollBar1;
		private PanelWithoutEraseBackground panel1;
		private System.ComponentModel.IContainer components=null;

		/// <summary>
		/// The scroll bar docks right and panel1 fills the rest; panel1's resize and paint events
		/// drive the layout and drawing above.
		/// </summary>
		private void InitializeComponent()
		{
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.panel1 = new ElmeVex.VideoPanels.PanelWithoutEraseBackground();
			this.SuspendLayout();
			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScrollBar1.Location = new System.Drawing.Point(318, 0);
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.Size = new System.Drawing.Size(15, 385);
			this.vScrollBar1.TabIndex = 0;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(318, 385);
			this.panel1.TabIndex = 1;
			this.panel1.SizeChanged += new System.EventHandler(this.VodFilmsPanel_SizeChanged);
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// VodFilmsPanel
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.vScrollBar1);
			this.Name = "VodFilmsPanel";
			this.Size = new System.Drawing.Size(333, 385);
			this.ResumeLayout(false);

		}
 
		#endregion

	}//
}//

/*
 * Draws indicator histories on a label as a scrolling line chart. DoStep samples every added
 * indicator once and advances a scroll counter. PaintTo fills the background, draws a dotted grid
 * that shifts with that counter, and refreshes the shared signal snapshot. It then draws each
 * working indicator's line and caption, then a sunken border.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using ElmeVex.StatusForm.Indicators;

namespace ElmeVex.StatusForm
{
  class UsegeChartRender : IDisposable
  {
    /// <summary>
    /// Pixels between grid lines in both directions.
    /// </summary>
    private static int GRID_SPACING = 30;

    private int m_HorizontalScroll = 0;
    private List<Base> m_Indicators = new List<Base>();
    public bool m_bBold = false;

    private int BoderSize = 3;

    public UsegeChartRender()
    { }

    public void Dispose()
    {
      m_Indicators.Clear();
    }

    /// <summary>
    /// An indicator already present is ignored; a new one has its history cleared so its line
    /// starts empty.
    /// </summary>
    public void AddIndicator( Base v )
    {
      if ( m_Indicators.IndexOf( v ) >= 0 ) return;
      v.Points.Clear();
      m_Indicators.Add( v );
    }

    public void RemoveIndicator( Base v )
    {
      int i = m_Indicators.IndexOf( v );
      if ( i >= 0 ) m_Indicators.RemoveAt( i );
    }

    public void DoStep()
    {
      foreach ( Base v in m_Indicators )
      {
        v.TakeNext();
      }

      // One increment per sample moves the vertical grid lines one pixel left, in step with the
      // points.
      m_HorizontalScroll++;
    }

    private void DrawPolyLines( Graphics gr, int width, int height, Font font )
    {
      if ( m_Indicators.Count == 0 ) return;

      height -= 2 * BoderSize;

      for ( int i = 0; i < m_Indicators.Count; i++ )
      {
        if ( !m_Indicators[i].IsWorking() ) continue;

        int cnt = m_Indicators[i].Points.Count;
        // Only as many points as fit between the side borders are drawn, newest first.
        int pcnt = Math.Min( cnt, width - 2 * BoderSize );

        if ( pcnt > 0 )
        {
          Point prev = new Point( -1, -1 );
          Point apoint = new System.Drawing.Point();
          using ( Pen p = new Pen( m_Indicators[i].Color ) )
          {
            if ( m_bBold )
            {
              p.Width = 2.0f;
            }

            for ( int j = 0; j < pcnt; j++ )
            {
              // The newest point sits at the right border and each older one a pixel further left.
              apoint.X = width - j - BoderSize;
              float value = m_Indicators[i].GetPointValue( cnt - j - 1 );
              // Example: a label height of 100 leaves an inner height of 94; value 0.5 maps to y =
              // 3 + 94 - 47 = 50, value 0 to the bottom border and 1 to the top.
              apoint.Y = BoderSize + height - (int)( value * height );

              // Points below -0.1 are not drawn, and the first drawn point of a line is a single
              // dot.
              if ( value >= -0.1 )
              {
                if ( prev.Y < 0 )
                {
                  gr.DrawLine( p, apoint, apoint );
                }
                else
                {
                  gr.DrawLine( p, prev, apoint );
                }
              }
              prev = apoint;
            }
          }
        }
      }
    }

    private void DrawCaptions( Graphics gr, int width, int height, Font font )
    {
      int ypos = 2 + BoderSize;
      for ( int i = 0; i < m_Indicators.Count; i++ )
      {
        if ( !m_Indicators[i].IsWorking() ) continue;

        using ( SolidBrush b = new SolidBrush( m_Indicators[i].Color ) )
        {
          gr.DrawString( m_Indicators[i].Caption, font, b, 2 + BoderSize, ypos );
        }
        ypos += font.Height;
      }
    }

    public void PaintTo( Graphics gr, Label label )
    {
      int width = label.Width;
      int height = label.Height;

      using ( SolidBrush bb = new SolidBrush( Color.Black ) )
      {
        gr.FillRectangle( bb, 0, 0, width, height );
      }

      using ( Pen p = new Pen( Color.Green ) )
      {
        p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

        // Example: after 45 steps 45 % 30 = 15, so the first vertical line lies 15 pixels left of
        // the right border.
        for ( int x = width - BoderSize- ( m_HorizontalScroll % GRID_SPACING ); x >= 0; x -= GRID_SPACING )
        {
          gr.DrawLine( p, x, 0, x, height );
        }

        for ( int y = height - BoderSize; y > 0; y -= GRID_SPACING )
        {
          gr.DrawLine( p, 0, y, width, y );
        }
      }

      // Refreshes the signal snapshot so IsWorking selects the signal or the network indicators
      // for this paint.
      Manager.InitBeforStep();
      
      DrawPolyLines( gr, width, height, label.Font );
      DrawCaptions( gr, width, height, label.Font );

      Border3DStyle bord_style = Border3DStyle.Sunken;
      ControlPaint.DrawBorder3D( gr, 0, 0, width, height, bord_style );
    }
  }
}

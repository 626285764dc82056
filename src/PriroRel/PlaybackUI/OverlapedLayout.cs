/*
 * Stacks views in one shared grid cell so they overlap, and places the subtitle view inside it.
 * AddView, RemoveView and IndexOfView act on the Grid's Children list. SubtitlesLayout stores a
 * pixel rectangle, converts it to device-independent units with DisplayState.PixelsToDip, and
 * expresses it as margins on the subtitle view.
 */
using CPC.UI;
using PriroRel.MyViews.Skia;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PriroRel.PlaybackUI
{
    public class OverlapedLayout : Grid, IOverlapedLayout
    {
        public Layout MainLayout
        {
            get
            {
                return this;
            }
        }

        public OverlapedLayout()
        {
            
            base.RowDefinitions.Add(new RowDefinition()
            {
                Height = GridLength.Star
            });
            base.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = GridLength.Star
            });
        }

        public void AddView(Xamarin.Forms.View v)
        {
            // Every view goes into row 0, column 0, the single star-sized cell, so children
            // overlap and fill the whole layout.
            base.Children.Add(v, 0, 0);
        }

        public void RemoveView(Xamarin.Forms.View v)
        {
            base.Children.Remove(v);
        }

        public int IndexOfView(Xamarin.Forms.View v)
        {
            return base.Children.IndexOf(v);
        }

        public void ForceUpdateLayout(Xamarin.Forms.View p)
        {
        }
        /// <summary>
        /// The last rectangle passed to SubtitlesLayout, kept in pixels before conversion.
        /// </summary>
        int _LastSubLeft;
        int _LastSubTop;
        int _LastSubWidth;
        int _LastSubHeight;

        public void SubtitlesLayout(int l,int t,int w,int h)
        {
            _LastSubLeft = l;
            _LastSubTop = t;
            _LastSubWidth = w;
            _LastSubHeight = h;

            SubtitlesSkiaView v = null;
            // Only the first SubtitlesSkiaView child is positioned; if there is none, the
            // rectangle is still recorded but no view moves.
            foreach(var child in this.Children)
            {
                if(child is SubtitlesSkiaView)
                {
                    v = child as SubtitlesSkiaView;
                    break;
                }
            }
            if (v == null)
                return;



            // For example, with a layout Width of 400 and a converted left of 50 and width of 300,
            // the right margin is 400 - 50 - 300 = 50.
            Rectangle childBounds = new Rectangle(
                DisplayState.PixelsToDip(l),
                DisplayState.PixelsToDip(t),
                DisplayState.PixelsToDip(w),
                DisplayState.PixelsToDip(h));
           
            // Right and bottom margins are width minus left minus width (and likewise for height),
            // so they match the rectangle wherever it is placed.
            v.Margin = new Thickness(childBounds.Left, childBounds.Top, this.Width - childBounds.Left - childBounds.Width, this.Height - childBounds.Top - childBounds.Height);
           
        }

    }
}

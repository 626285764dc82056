/*
 * Base for spectrum renderers: subclasses implement Draw and call UpdateValues, which fetches from
 * the engine one value per slot, scaled to the given height.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace ElmeVex.AudioVisualizationItems
{
    using Drawing = System.Drawing;

    /// <summary>
    /// Базовый класс для нарисовки
    /// </summary>
    public abstract class AudioVisualizationBaseItem
    {
        protected int  _EngineSpectrMax = 0;
        protected int[] _EngineSpectrValues;

        public abstract void Draw(System.Drawing.Graphics graphics, Rectangle dirtyRect);
        protected int GetValuesCount(int width)
        {
            // Allows ten pixels per value, clamped to 1..50: width 300 gives 30, width 800 gives
            // 50 and width 5 gives 1.
            return Math.Max (1, Math.Min (width / 10, 50));
        }

        protected bool UpdateValues(int width, int height)
        {
            if (!CPC.PlatformDepended.EnginesCreator.IsProgEngineLoaded())
                return false;
            int valCount = GetValuesCount(width);
            _EngineSpectrMax = height;
            _EngineSpectrValues = BaseEngine.Graph.ApSpecterGetValues(valCount, _EngineSpectrMax);
            return _EngineSpectrValues != null && _EngineSpectrValues.Length != 0;
        }
    }
}

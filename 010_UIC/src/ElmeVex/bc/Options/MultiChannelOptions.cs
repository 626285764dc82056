/*
 * Stores where small picture-in-picture windows go, as four integers in hundredths of a percent,
 * where 10000 means the full width or height. Load and Save move them as integers under the
 * Options key of an ini object, and Load falls back to the current values. GetSmallWindowBounds
 * scales them to a client size and stacks the windows upward in columns.
 */
using System.Drawing;

using Tools;

namespace ElmeVex.bc.Options
{
    public class MultiChannelOptions
    { 
        private NetIniFile m_ini = null;

        public MultiChannelOptions()
        {
        }

        public void Load(NetIniFile ini)
        { 
            m_ini = ini;

            m_PipLeftPercent100 = ini.ReadInt("Options", "PipLeftPercent100", m_PipLeftPercent100);
            m_PipTopPercent100 = ini.ReadInt("Options", "PipTopPercent100", m_PipTopPercent100);

	        m_PipSizePercent100 = ini.ReadInt("Options", "PipSizePercent100", m_PipSizePercent100);
            m_PipSpacePercent100 = ini.ReadInt("Options", "PipSpacePercent100", m_PipSpacePercent100);
        }

        public void Save(NetIniFile ini)
        {
            ini.WriteInt("Options", "PipLeftPercent100", m_PipLeftPercent100);
            ini.WriteInt("Options", "PipTopPercent100", m_PipTopPercent100);

            ini.WriteInt("Options", "PipSizePercent100", m_PipSizePercent100);
            ini.WriteInt("Options", "PipSpacePercent100", m_PipSpacePercent100);
        }

        public void SetDefault()
        {
	        m_PipLeftPercent100 = 7800;
	        m_PipTopPercent100 = 7700;
	        m_PipSizePercent100 = 2000;
            m_PipSpacePercent100 = 300;
        }

        private int m_PipLeftPercent100 = 7800;
        private int m_PipTopPercent100 = 7700;
        private int m_PipSizePercent100 = 2000;
        private int m_PipSpacePercent100 = 300;

        public int SmallWindowPercentSize
        {
            get { return m_PipSizePercent100/100; }
            // Clamps the value to 5..90 percent, then keeps Left+Size and Top+Size unchanged, so
            // the window resizes about its bottom-right edge; from the defaults, setting 30 gives
            // size 3000, left 9800-3000=6800 and top 9700-3000=6700. The getter truncates, so 2050
            // reads back as 20.
            set { 
                int right_down_val = value; 
                if (right_down_val < 5) right_down_val = 5;
                if (right_down_val > 90) right_down_val = 90;
                int value100 = right_down_val * 100;
                int left_top_sum = m_PipSizePercent100 + m_PipTopPercent100;
                int right_top_sum = m_PipSizePercent100 + m_PipLeftPercent100;
                m_PipSizePercent100 = value100; 
                m_PipLeftPercent100 = right_top_sum - value100; 
                m_PipTopPercent100 = left_top_sum - value100; 
            }
        }

        private int ConvertPercent100(int width, int left100)
        {
            return width * left100 / 10000;
        }

        public Rectangle GetSmallWindowBounds(int index, int count, int width, int height)
        {
            // An index at or past the count is placed as if count were index + 1.
            if (count <= index)
                count = index + 1;
            int zone_width = ConvertPercent100(width, m_PipSizePercent100);
            int zone_height = ConvertPercent100(height, m_PipSizePercent100);
            int zone_top = ConvertPercent100(height, m_PipTopPercent100);
            int zone_space = ConvertPercent100(height, m_PipSpacePercent100);
            // The number of windows that fit in a column, from the top of the PIP zone upward. The
            // guard against zero covers a divisor of zero, and rows is kept at least 1 when the
            // zone is small.
            int rows = (zone_space + zone_height) != 0
                                    ? (zone_top + zone_height + 1) / (zone_space + zone_height)
                                    : 1;
            if (rows < 1)
                rows = 1;
            // cols_r is the number of the last column and cols_l is this window's column; each
            // column before the last shifts left by a window width plus the space, so the last
            // column sits at the Left position. At 1920x1080 with the defaults, rows is 1048/248 =
            // 4; with count 6, index 0 lands at x 1497-416 = 1081, y 831, and index 5 at x 1497, y
            // 831-248 = 583.
            int cols_r = (count - 1) / rows;
            int cols_l = index / rows;
            int zone_right = ConvertPercent100(width, m_PipLeftPercent100) - (zone_width + zone_space) * (cols_r - cols_l);
            int zone_left = zone_right + zone_width;

	        Rectangle r = new Rectangle(zone_right, zone_top - (zone_space + zone_height) * (index % rows), zone_width, zone_height);
	        return r;
        }
    }
}

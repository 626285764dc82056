/*
 * Keeps the picture-in-picture layout settings and the dual-tuner flag, loads and saves them in
 * the "Options" ini section, and computes small window rectangles from them. Positions and size
 * are in hundredths of a percent, so 7800 means 78%. Load also keeps the ini so the PipMode setter
 * can write the layout at once.
 */
using PritaRio;
using Tools;

namespace ElmeVex.bc.Options
{
    public class MultiChannelOptions
    {
        private NetIniFile m_ini;
        public bool m_bDualTunerEnabled = true;
        private int m_PipLeftPercent100 = 78 * 100;
        private int m_PipTopPercent100 = 77 * 100;
        private int m_PipSizePercent100 = 20 * 100;
        private int m_PipSpacePercent100 = 3 * 100;
        private PritaRio.MultiChannel.EPipMode? _PipMode = null;
        public PritaRio.MultiChannel.EPipMode PipMode
        { 
            get
            {
                    return PritaRio.MultiChannel.EPipMode.Pip; 
            }
            set
            {
                _PipMode = value;
                // Writes through m_ini, which only Load sets, so Load must run before this setter;
                // Save does not write this value.
                m_ini.WriteInt("Options", "MultiChLayout", (int)value);
            }
        }//layout


        public MultiChannelOptions()
        {
        }
        public void Load(NetIniFile ini)
        {
            m_ini = ini;
            m_bDualTunerEnabled = ini.ReadBool("Options", "DualTunerEnabled", m_bDualTunerEnabled);
            m_PipLeftPercent100 = ini.ReadInt("Options", "PipLeftPercent100", m_PipLeftPercent100); 
            m_PipTopPercent100 = ini.ReadInt("Options", "PipTopPercent100", m_PipTopPercent100); 
            m_PipSizePercent100 = ini.ReadInt("Options", "PipSizePercent100", m_PipSizePercent100); 
            m_PipSpacePercent100 = ini.ReadInt("Options", "PipSpacePercent100", m_PipSpacePercent100);
        }
        public void Save(NetIniFile ini)
        {
            ini.WriteBool("Options", "DualTunerEnabled", m_bDualTunerEnabled);
            ini.WriteInt("Options", "PipLeftPercent100", m_PipLeftPercent100);
            ini.WriteInt("Options", "PipTopPercent100", m_PipTopPercent100); 
            ini.WriteInt("Options", "PipSizePercent100", m_PipSizePercent100); 
            ini.WriteInt("Options", "PipSpacePercent100", m_PipSpacePercent100);
            
        }
        public void SetDefault()
        {
            m_bDualTunerEnabled = true;
            m_PipLeftPercent100 = 78 * 100;
            m_PipTopPercent100 = 77 * 100;
            m_PipSizePercent100 = 20 * 100;
            m_PipSpacePercent100 = 3 * 100;
        }
        
        /// <summary>
        /// Scales a pixel length by a hundredths-of-a-percent value: 1000 px at 2000 gives
        /// 1000*2000/10000 = 200.
        /// </summary>
        private int ConvertPercent100(int with, int left100)
        {
            return (with * left100) / (100 * 100);
        }
        public System.Drawing.Rectangle GetSmallWindowBounds(int index, int count, int with, int height)
        {
            // Raises count when index exceeds it, so the index always falls inside the layout.
            if (count < index)
                count = index + 1;
            int w = ConvertPercent100(with, m_PipSizePercent100);
            int h = ConvertPercent100(height, m_PipSizePercent100);
            int p1 = ConvertPercent100(height, m_PipTopPercent100);
            int p2 = ConvertPercent100(height, m_PipSpacePercent100);
            // Windows stack upward from the top position, and cols is how many fit in one column.
            // With 1000x1000 and the defaults: w=h=200, p1=770, p2=30, so cols=(770+200+1)/230=4.
            // The gap p2 comes from the height but is also used horizontally.
            int cols = (p2 + h) != 0 ? (p1 + h + 1) / (p2 + h) : 1;
            if (cols < 1)
                cols = 1;
            int currentcol = ((count - 1) / cols);
            int col = (index / cols);
            // Each column sits (w+p2) further left for every step it lies before the column of the
            // last window. With the values above, index 1 of count 3 gives currentcol 0 and col 0,
            // so x=780 and y=770-230*1=540.
            int x = ConvertPercent100(with, m_PipLeftPercent100) - (w + p2) * (currentcol - col);
            return new System.Drawing.Rectangle(x, p1 - (p2 + h) * (index % cols), w, h);

        }
        public int SmallWindowPercentSize
        {

            get
            {
                return m_PipSizePercent100 / 100;
            }
            set
            {
                // Clamped to 5..90 percent before scaling to hundredths.
                int wh = value;
                if (wh < 5)
                    wh = 5;
                if (wh > 90)
                    wh = 90;

                wh *= 100;
                // Left plus size and top plus size are kept, so resizing keeps the bottom-right
                // corner fixed. From the defaults, setting 30 gives size 3000, left 9800-3000=6800
                // and top 9700-3000=6700.
                int top = m_PipSizePercent100 + m_PipTopPercent100;
                int left = m_PipSizePercent100 + m_PipLeftPercent100;

                m_PipSizePercent100 = wh;
                m_PipLeftPercent100 = left - wh;
                m_PipTopPercent100 = top - wh;

            }

        }


    }





}

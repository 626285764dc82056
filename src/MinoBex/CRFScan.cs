/*
 * Plain data holder pairing a CDiseqTreeItem with a frequency and polarisation flag.
 */
namespace MinoBex {
    public class CRFScan {
        public CDiseqTreeItem m_DiseqTreeItem;
        public int m_Frequency;
        public bool m_IsVerticalPolarisation;
    }
}

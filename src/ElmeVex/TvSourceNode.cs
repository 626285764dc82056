using System.Linq;
using System.Windows.Forms;

using MinoBex;

namespace ElmeVex
{
    /// <summary>
    /// Node in engine control tree
    /// </summary>
    public class TvSourceNode
    {
        /// <summary>
        /// Reference to engine directX control
        /// </summary>
        internal Diseq.CObject m_Object=null;

        /// <summary>
        /// Info associated with this node
        /// </summary>
        CDiseqTreeItem m_DiseqTreeItem = new CDiseqTreeItem();
        public CDiseqTreeItem DiseqTreeItem { get { return m_DiseqTreeItem; } }

        /// <summary>
        /// Tree item caption
        /// </summary>
        public string Caption
        {
            // The name comes from the engine, keyed by the filter item built from this node. A set
            // value only reaches a URL source, so for other nodes the getter result is unaffected
            // by the setter.
            get { return Diseq.CManager._m.GetScanPointName(ToDynamicListFilterItem()); }
            set
            {
                if (m_Object!=null && m_Object is Diseq.CUrlSource)
                    ((Diseq.CUrlSource)m_Object).Caption = value;
            }
        }

        /// <summary>
        /// internal helper, returns true if type param is a switch type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        bool IsSwitchHelper(EDiseqTypes type)
        {
            if (type == EDiseqTypes.etDiseqc1_0 ||
                type == EDiseqTypes.etRotor ||
                type == EDiseqTypes.etDiseqc1_1 ||
                type == EDiseqTypes.etDiseqc1_2 ||
                type == EDiseqTypes.etToneBurst)
                return true;
            return false;
        }
        /// <summary>
        /// Switch port value
        /// </summary>
        public int SwitchPort
        {
            // Slot 0 takes priority over slot 1. Example: slot 0 is DiSEqC 1.0 on port 2 and slot
            // 1 is a rotor at 5, so the result is 2. Zero means no switch device in either slot.
            get
            {
                // look for no unicable diseqc
                if (IsSwitchHelper(m_DiseqTreeItem.m_DiseqDevices[0].m_Type))
                    return m_DiseqTreeItem.m_DiseqDevices[0].m_PortOrPosition;
                else if (IsSwitchHelper(m_DiseqTreeItem.m_DiseqDevices[1].m_Type))
                    return m_DiseqTreeItem.m_DiseqDevices[1].m_PortOrPosition;
                // no switch defined
                return 0;
            }
        }

        /// <summary>
        /// Satellite motorized position 
        /// </summary>
        public int SatPosition
        {
            get
            {
                // Only DVB-S2 sources carry a dish position. For all other tuner types the result
                // is 0, even when a position is stored.
                if (m_DiseqTreeItem.m_DeviceID.m_Type != BaseTypes.ETunerTypes.ttDvbS2)
                    return 0;
                // The position is in tenths of a degree, so 19.2 is stored as 192.
                return m_DiseqTreeItem.m_AngularPositionX10; // must be in xx.x format
            }
        }

        /// <summary>
        /// Static constructor for TvSourceNode from a dynamic filter list item
        /// </summary>
        /// <param name="it"></param>
        /// <returns></returns>
        public static TvSourceNode FromDynamicListFilterItem(ChFormat.CDynamicListFilterItem it)
        {
            // Nodes built here have no engine object, so IptvUrl returns null and CodePage returns
            // -1. TranponderListID is null unless the source is DVB-S2.
            TvSourceNode o = new TvSourceNode();
            o.m_DiseqTreeItem.m_DeviceID = it.m_DeviceID;
            o.m_DiseqTreeItem.m_AngularPositionX10 = it.m_Position;
            // A zero or negative LNB leaves the devices unchanged. A positive one becomes a DiSEqC
            // 1.1 port in slot 0, which SwitchPort reads back unchanged.
            if (it.m_Lnb > 0)
            {
                o.m_DiseqTreeItem.m_DiseqDevices[0].m_Type =
                    EDiseqTypes.etDiseqc1_1;
                o.m_DiseqTreeItem.m_DiseqDevices[0].m_PortOrPosition =
                    it.m_Lnb;
            }
            return o;
        }

        /// <summary>
        /// Constuctor for a dynamic filter list item from this node
        /// </summary>
        /// <returns></returns>
        public ChFormat.CDynamicListFilterItem ToDynamicListFilterItem()
        {
            // A position on a non-DVB-S2 source comes back as 0 through SatPosition, so it is lost
            // on a round trip.
            return new ChFormat.CDynamicListFilterItem()
            {
                m_DeviceID = m_DiseqTreeItem.m_DeviceID,
                m_Position = this.SatPosition,
                m_Lnb = this.SwitchPort
            };
        }

        /// <summary>
        /// Return transponder list ID for source
        /// if nothing is defined returns null
        /// Normal DVBS sources are entirely defined by the engine
        /// </summary>
        public CTransponderListID TranponderListID
        {
            // The DVB-S2 case is tested before the engine object check, so it also works for nodes
            // made from filter items.
            get
            {
                // if is dvbs2 can use stored dish position.
                if (m_DiseqTreeItem.m_DeviceID.m_Type == BaseTypes.ETunerTypes.ttDvbS2)
                    return new CTransponderListID(m_DiseqTreeItem.m_DeviceID.m_Type,this.SatPosition);

                if (m_Object == null)
                    return null;

                // Some tuners, but not all can get the iptv url
                if (m_Object is Diseq.CTuner)
                {
                    Diseq.CTuner tuner = (Diseq.CTuner)m_Object;
                    if (tuner.m_DeviceID.m_Type== BaseTypes.ETunerTypes.ttIPTV)
                       return new CTransponderListID(tuner.m_DeviceID.m_Type, tuner.IptvUrl);
                    // Non-IPTV tuners use their cable transponder list, which may be null.
                    return tuner.CableTranspondersListFile;
                }

                // This is how we get urls for plugin node types
                if (m_Object is Diseq.CUrlSource)
                {
                    CTransponderListID tlst;
                    tlst = new CTransponderListID(this.m_DiseqTreeItem.m_DeviceID.m_Type, ((Diseq.CUrlSource)m_Object).Url);
                    return tlst;
                }

                return null;
            }
        }

        /// <summary>
        /// IPTV url if tuner type is EtunerTypes.ttIPTV
        /// </summary>
        public string IptvUrl
        {
            get
            {
                if (m_Object == null)
                    return null;

                if (m_Object is Diseq.CTuner)
                {
                    Diseq.CTuner tuner = (Diseq.CTuner)m_Object;
                    if (tuner.m_DeviceID.m_Type == BaseTypes.ETunerTypes.ttIPTV)
                        return tuner.IptvUrl;
                }

                if (m_Object is Diseq.CUrlSource)
                {
                    return ((Diseq.CUrlSource)m_Object).Url;
                }

                return null;
            }
            set
            {
                if (m_Object == null)
                    return;
                // A non-IPTV tuner ignores the new URL.
                if (m_Object is Diseq.CTuner)
                {
                    Diseq.CTuner tuner = (Diseq.CTuner)m_Object;
                    if (tuner.m_DeviceID.m_Type == BaseTypes.ETunerTypes.ttIPTV)
                        tuner.IptvUrl=value;
                }

                if (m_Object is Diseq.CUrlSource)
                {
                    ((Diseq.CUrlSource)m_Object).Url=value;
                }
            }
        }

        /// <summary>
        /// Codepage override for this source
        /// </summary>
        public int CodePage
        {
            get
            {
                if (m_Object == null)
                    return -1;
                // For a tuner, the codepage belongs to the URL source on its port 0. A value of -1
                // means no codepage is available.
                if (m_Object is Diseq.CTuner && m_Object.GetPort(0) is Diseq.CUrlSource)
                    return ((Diseq.CUrlSource)m_Object.GetPort(0)).Codepage;
                else if (m_Object is Diseq.CUrlSource)
                    return ((Diseq.CUrlSource)m_Object).Codepage;
                return -1;
            }
            set
            {
                if (m_Object != null)
                {
                    if (m_Object is Diseq.CTuner)
                    {
                        if (m_Object.GetPort(0) is Diseq.CUrlSource)
                            ((Diseq.CUrlSource)m_Object.GetPort(0)).Codepage = value;
                    }
                    else if (m_Object is Diseq.CUrlSource)
                        ((Diseq.CUrlSource)m_Object).Codepage = value;
                }
            }
        }
    }
}

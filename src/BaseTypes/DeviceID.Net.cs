namespace BaseTypes
{
    public partial struct DeviceID
    {
        /// <summary>
        /// Both are network sources made by the same network provider.
        /// </summary>
        public bool IsSameNetBase2(DeviceID dev)
        {
            return IsNetDevice && dev.IsNetDevice && IsSameNetBase(dev);
        }

        /// <summary>The network source kind of a net device (its sub id), else UNKNOWN.</summary>
        public Providers.Devices.ENetProvID NetProviderID
        {
            get { return IsNetDevice ? (Providers.Devices.ENetProvID)SubID : Providers.Devices.ENetProvID.UNKNOWN; }
        }
    }
}

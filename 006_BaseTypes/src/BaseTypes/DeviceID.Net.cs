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
    }
}

/*
 * The standard, non-custom release reports IsCustomVersion as false, keeps the base hide rules,
 * and hides devices listed in GlobalUI.NotSupportedDevices.
 */
namespace CPC.Customization
{
    /// <summary>
    /// Standard version.
    /// </summary>
    internal class NormalVersion : BaseCustom
    {
        public override bool IsCustomVersion { get { return false; } }

        public override bool IsHide(EHideFlags f)
        {
            return base.IsHide(f);
        }

        /// <summary>
        /// Hides the devices listed in GlobalUI.NotSupportedDevices.
        /// </summary>
        public override bool IsHideThisDevice(BaseTypes.DeviceID devID)
        {
            // A null list, the field's initial value, hides nothing; otherwise the first entry for
            // which IsSameNetBase2 holds returns true.
            if (GlobalUI.NotSupportedDevices == null)
                return false;
            foreach (var d in GlobalUI.NotSupportedDevices)
            {
                if (d.IsSameNetBase2(devID))
                    return true;
            }
            return false;
        }
    }
}

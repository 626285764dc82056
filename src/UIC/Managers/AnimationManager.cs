/*
 * Holds the global UI animation switch, read from the common ini ("UI", "Animation") with a
 * customization default. The setter writes it back only when the value changes. The file also
 * declares enums naming effects, actions, panel directions and modes.
 */
using CPC.Customization;

namespace UIC.Managers
{
    public class AnimationManager
    {
        public enum EEffect
        {
            Normal,
            Fade,
            NoAnimation,
        }

        public enum EAction
        {
            Show,
            Hide,
        }

        public enum EDirection
        {
            LeftPanel,
            RightPanel,
            TopPanel,
            BottomPanel
        }

        public enum EMode
        {
            None,
            Fade,
            Move
        }

        protected static bool _IsEnabled = true;

        public static bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                if( value != _IsEnabled )
                {
                    _IsEnabled = value;
                    Options.CommonIni.WriteBool( "UI", "Animation", value );
                }
            }
        }

        public const EEffect ShowInfoOnSetChannelEffect = EEffect.Fade;
        /// <summary>
        /// Sets the field directly, so loading never writes to the ini.
        /// </summary>
        public static void LoadSettings()
        {
            _IsEnabled = Options.CommonIni.ReadBool( "UI", "Animation", Manager.Current.GetDefault_BoolValue( BaseCustom.EBool.UiAnimation ) );
        }

    }
}

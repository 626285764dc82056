/*
 * Keeps the aspect ratio applied to the current channel and the source it came from, and derives a
 * letterbox zoom factor from it. OnSetChannel resets the state, applies the global default ratio,
 * then applies the channel's letterbox and ratio. SetFromERatio2 is the method that changes the
 * ratio, and it ignores player-level updates while a higher source holds an explicit ratio.
 * CalculAddZoomFromLetterBox reads whatever the last of these calls left.
 */
using System;
using BaseTypes;
using CPC.Customization;
using CPC.Engines.Settings;
using CPC.Engines;

namespace CPC.Helpers
{
    /// <summary>
    /// Хранилище текущего значения RatioXY.
    /// Различные источники (плеер, настройки, свойства канала)
    /// -1.0f - свободное соотношение, экран не влияет на RatioXY
    /// >1.0f - соотношение пропорций X / Y
    /// </summary>
    public class CurrentRatioStorage
    {
        /// <summary>
        /// Order matters: IsNotFromPlayer and SetFromERatio2 compare sources by position, so
        /// Custom, ChannelProperties and Manual each outrank Player.
        /// </summary>
        public enum ERatioSource { None, Player, Custom, ChannelProperties, Manual }

        private ELetterBox _LetterBox;
        /// <summary>
        /// Holds -100 until a ratio is set, and again at the start of each OnSetChannel call.
        /// </summary>
        private float _RatioXY = -100f;
        private Ratio _Ratio = Ratio.Unknow();
        ERatioSource _RatioSource = ERatioSource.None;
        
        public bool IsNotFromPlayer => ((int)_RatioSource) > (int)ERatioSource.Player;
        public float Value => _RatioXY;
        public Ratio Ratio => _Ratio;

        public void OnSetChannel(Channel channel)
        {
            _RatioXY = -100f;

            if (!GlobalUI.DefaultRatio.IsAutoOrUnknow)
            {
                SetFromERatio2(GlobalUI.DefaultRatio, ERatioSource.Custom);
            }

            if (channel == null)
            {
                Log.g_EngineLog.WriteLine("Ratio without channel!");
                //переключение в пустоту
                _RatioSource = ERatioSource.None;

                _Ratio = Main.CurrentGraph_GetAutoRatio();
                _RatioXY = _Ratio.Y > 0 ? _Ratio.FloatValue : Tools.RatioExtension.DefaultRatio.FloatValue;

                _LetterBox = ELetterBox.None;
                return;
            }

            SetChannelLetterBox(channel.m_LetterBox);
            // A channel ratio left on auto is applied only when there is no global default, so an
            // explicit global default survives the channel switch.
            if (!channel.m_Ratio.IsAutoOrUnknow || GlobalUI.DefaultRatio.IsAutoOrUnknow)
                SetFromERatio2(channel.m_Ratio, ERatioSource.ChannelProperties);
        }

        public void SetFromERatio2(Ratio ratio, ERatioSource source)
        {
            // A Player or None update is dropped while a Custom, ChannelProperties or Manual
            // source holds an explicit ratio; once the stored ratio is auto or unknown, the player
            // may replace it.
            if (IsNotFromPlayer && source <= ERatioSource.Player && !_Ratio.IsAutoOrUnknow)
                return;

            _RatioSource = source;

            // An auto or unknown ratio is taken from the playing graph and recorded as a Player
            // source, whatever source the caller passed.
            if (ratio.IsAutoOrUnknow)
            {
                _Ratio = Main.CurrentGraph_GetAutoRatio();
                _RatioSource = ERatioSource.Player;
            }
            else
            {
                _Ratio = ratio;
            }

            _RatioXY = _Ratio.IsFree ? -1f : _Ratio.FloatValue;
        }

        public void SetChannelLetterBox(ELetterBox lb)
        {
            _LetterBox = lb;
        }

        private void TryTakeFromCurrentChannel()
        {
        }

        public float CalculAddZoomFromLetterBox()
        {
            // The channel's letterbox is used unless it is None, in which case the global
            // letterbox setting applies.
            ELetterBox to = _LetterBox == ELetterBox.None ? EnginesSettings.AV.m_LetterBoxMode : _LetterBox;
            if (to == ELetterBox.None)
                return 1f;
            if (_Ratio.Y == 0 || _RatioXY < 0f || _Ratio.Value == Ratio.FreeRatio().Value)
                return 1f;
            Ratio second = Ratio.Unknow();
            switch (to)
            {
                case ELetterBox.R16_10:
                    second = new Ratio(16, 10);
                    break;
                case ELetterBox.R16_9:
                    second = new Ratio(16, 9);
                    break;
                case ELetterBox.R4_3:
                    second = new Ratio(4, 3);
                    break;
            }
            float to_return = 1f;
            // Example: a stored 4:3 ratio (1.333) with a 16:9 target (1.778) gives 0.75, which is
            // inverted to a zoom of 1.333. Ratios within 0.02 of each other give no zoom.
            if (second.Y > 0 && Math.Abs(second.FloatValue - _Ratio.FloatValue) > 0.02f)
            {
                to_return = _Ratio.FloatValue / second.FloatValue;
                if (to_return < 1f)
                    to_return = 1f / to_return;
            }
            return to_return;
        }
    }
}

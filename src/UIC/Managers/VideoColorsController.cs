/*
 * Holds the video color settings (brightness, contrast, saturation and hue) as ColorParameter
 * objects on a shared -100..100 scale, stored in CpcEnginesOptions. On Win32 all four are applied
 * to the playback engine's current graph, and SetupColorParameters reapplies saved non-zero values
 * whenever a non-VOD playback engine is created. On other platforms only brightness exists, and
 * only when the platform allows it; it drives the OS display brightness on a 0..1 scale through
 * ToFloat. Init hooks engine creation. OnPause puts back the display brightness captured on the
 * first OnResume, and OnResume reapplies the stored value. Parameter objects are created lazily
 * and cached in static fields.
 */
using CPC;
using CPC.Customization;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using static CPC.Loc;
using static CPC.PlatformDepended;
using NoPCL;
using System.Collections.Generic;
using static UIC.PlatformDepended.API;

namespace UIC.Managers
{
    public class VideoColorsController
    {
        /// <summary>
        /// Created lazily. It stays null on platforms without brightness control, and then every
        /// call checks again.
        /// </summary>
        private static ColorParameter g_BrightnessColorParameter;
        public static void Init()
        {
            // Hooks engine creation so new engines get the saved colors, then applies them to the
            // current graph right away.
            CPC.Engines.Main.OnCreatePlaybackEngine += Main_OnCreatePlaybackEngine;
            SetupColorParameters(BaseEngine.GraphID.Current());
        }

        public static void OnResume()
        {
            // Only the OS-brightness implementation reacts. On Win32 the engine parameter is
            // returned and the cast gives null.
            var osParameter = GetBrightnessColorParameter() as OsBrightnessColorParameter;
            if (osParameter != null)
            {
                osParameter.OnResume();
            }
        }
        public static void OnPause()
        {
            var osParameter = GetBrightnessColorParameter() as OsBrightnessColorParameter;
            if (osParameter != null)
            {
                osParameter.OnPause();
            }
        }

        private static void Main_OnCreatePlaybackEngine(bool ok, EPlaybackEngineType playbackEngineType)
        {
            // Only the engine type is checked, and VOD engines are skipped.
            if (playbackEngineType != EPlaybackEngineType.Vod)
            {
                SetupColorParameters(BaseEngine.GraphID.Current());
            }
        }

        /// <summary>
        /// Win32 uses the engine's brightness. Other platforms use the OS display brightness when
        /// GlobalUI allows it; otherwise null is returned.
        /// </summary>
        public static ColorParameter GetBrightnessColorParameter()
        {
            if (g_BrightnessColorParameter == null)
            {
                if (GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    g_BrightnessColorParameter = new EngineBrightnessColorParameter();
                }
                else if (GlobalUI.bIsBrightnessPossible)
                {
                    g_BrightnessColorParameter = new OsBrightnessColorParameter();
                }
            }
            return g_BrightnessColorParameter;
        }

        /// <summary>
        /// Cached list, built on the first call and never rebuilt.
        /// </summary>
        private static List<ColorParameter> g_AllColorParameters;
        public static List<ColorParameter> GetAllColorParameters()
        {
            if (g_AllColorParameters == null)
            {
                // On platforms with no brightness support the list stays empty.
                g_AllColorParameters = new List<ColorParameter>();

                if (GlobalCPC.IsWin32WindowsCpcPlatform)
                {
                    // Reuses the cached brightness instance, so this list and
                    // GetBrightnessColorParameter share one object and its OnChanged handler.
                    g_AllColorParameters.Add(GetBrightnessColorParameter());
                    g_AllColorParameters.Add(new EngineContrastColorParameter());
                    g_AllColorParameters.Add(new EngineSaturationColorParameter());
                    g_AllColorParameters.Add(new EngineHueColorParameter());
                }
                else if (GlobalUI.bIsBrightnessPossible)
                {
                    g_AllColorParameters.Add(GetBrightnessColorParameter());
                }
            }
            return g_AllColorParameters;
        }

        public static void SetupColorParameters(BaseEngine.GraphID graphID)
        {
            // Only Win32 pushes values into the engine; on other platforms this method does
            // nothing.
            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                // Zero is the neutral value, so it is not sent to a new graph.
                if (CpcEnginesOptions.Brightness != 0)
                {
                    EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(graphID, CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Brightness, CpcEnginesOptions.Brightness);
                }
                if (CpcEnginesOptions.Contrast != 0)
                {
                    EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(graphID, CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Contrast, CpcEnginesOptions.Contrast);
                }
                if (CpcEnginesOptions.Saturation != 0)
                {
                    EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(graphID, CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Saturation, CpcEnginesOptions.Saturation);
                }
                if (CpcEnginesOptions.Hue != 0)
                {
                    EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(graphID, CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Hue, CpcEnginesOptions.Hue);
                }
            }
        }

        /// <summary>
        /// Maps MIN_VALUE..MAX_VALUE linearly onto 0..1: -100 gives 0, 0 gives 0.5 and 50 gives
        /// 0.75.
        /// </summary>
        public static float ToFloat(int value)
        {
            return (value - ColorParameter.MIN_VALUE) / (float)(ColorParameter.MAX_VALUE - ColorParameter.MIN_VALUE);
        }

        /// <summary>
        /// Inverse of ToFloat, truncating toward zero: 0.75 gives (int)150 - 100 = 50, but 0.7449
        /// gives (int)148.98 - 100 = 48.
        /// </summary>
        public static int FromFloat(float value)
        {
            return (int)(value * (ColorParameter.MAX_VALUE - ColorParameter.MIN_VALUE)) + ColorParameter.MIN_VALUE;
        }

        /// <summary>
        /// Brightness is stored in CpcEnginesOptions and applied to the current graph through the
        /// engine platform API. The contrast, saturation and hue classes below follow the same
        /// pattern with their own option and parameter id.
        /// </summary>
        private class EngineBrightnessColorParameter : ColorParameter
        {
            public override string Caption
            {
                get
                {
                    return g.GetString("Brightness");
                }
            }

            public override void SetValue(int value)
            {
                // Clamped to -100..100 before it is stored or sent, so 130 becomes 100.
                value = System.Math.Min(MAX_VALUE, System.Math.Max(MIN_VALUE, value));
                CpcEnginesOptions.Brightness = value;
                // Applied to the graph that is current at call time.
                EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(BaseEngine.GraphID.Current(), CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Brightness, value);
                // Fired after the value is stored and applied, so handlers that read GetValue see
                // the new value.
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            public override int GetValue()
            {
                return CpcEnginesOptions.Brightness;
            }
        }

        private class EngineContrastColorParameter : ColorParameter
        {
            public override string Caption
            {
                get
                {
                    return g.GetString("Contrast");
                }
            }

            public override void SetValue(int value)
            {
                // Same clamp, storage and graph update as brightness, for contrast.
                value = System.Math.Min(MAX_VALUE, System.Math.Max(MIN_VALUE, value));
                CpcEnginesOptions.Contrast = value;
                EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(BaseEngine.GraphID.Current(), CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Contrast, value);
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            public override int GetValue()
            {
                return CpcEnginesOptions.Contrast;
            }
        }

        private class EngineSaturationColorParameter : ColorParameter
        {
            public override string Caption
            {
                get
                {
                    return g.GetString("Saturation");
                }
            }
            public override void SetValue(int value)
            {
                value = System.Math.Min(MAX_VALUE, System.Math.Max(MIN_VALUE, value));
                CpcEnginesOptions.Saturation = value;
                EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(BaseEngine.GraphID.Current(), CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Saturation, value);
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            public override int GetValue()
            {
                return CpcEnginesOptions.Saturation;
            }
        }

        private class EngineHueColorParameter : ColorParameter
        {
            public override string Caption
            {
                get
                {
                    return g.GetString("Hue");
                }
            }
            public override void SetValue(int value)
            {
                value = System.Math.Min(MAX_VALUE, System.Math.Max(MIN_VALUE, value));
                CpcEnginesOptions.Hue = value;
                EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.EnAPI_Video_SetParam(BaseEngine.GraphID.Current(), CPC.Engines.ProgEngine.IEnginePlatformApi.EVideoParamID.Hue, value);
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            public override int GetValue()
            {
                return CpcEnginesOptions.Hue;
            }
        }

        /// <summary>
        /// Brightness for non-Win32 platforms. It inherits the caption but drives the OS display
        /// brightness instead of the engine.
        /// </summary>
        private class OsBrightnessColorParameter : EngineBrightnessColorParameter
        {
            public override void SetValue(int value)
            {
                // Not clamped here; the stored value is converted to 0..1 with ToFloat before it
                // reaches the display.
                CpcEnginesOptions.Brightness = value;
                DisplayPlatformApi.SetBrightness(ToFloat(value));
                if (OnChanged != null)
                {
                    OnChanged();
                }
            }
            public override int GetValue()
            {
                return CpcEnginesOptions.Brightness;
            }

            /// <summary>
            /// double.MinValue means nothing has been captured yet. OnPause restores only a
            /// captured value of 0 or more.
            /// </summary>
            private double _ValueBeforeStart = double.MinValue;
            public void OnPause()
            {
                // Nothing is restored before the first OnResume has captured a value.
                if (_ValueBeforeStart >= 0)
                {
                    DisplayPlatformApi.SetBrightness(_ValueBeforeStart);
                }
            }
            public void OnResume()
            {
                // Captures the OS brightness only once. Later resumes keep the first captured
                // value, and every resume applies the stored app brightness again.
                if (_ValueBeforeStart == double.MinValue)
                {
                    _ValueBeforeStart = DisplayPlatformApi.GetBrightness();
                }
                // A stored zero leaves the OS brightness as it is, instead of setting it to 0.5.
                if (CpcEnginesOptions.Brightness != 0)
                {
                    DisplayPlatformApi.SetBrightness(ToFloat(CpcEnginesOptions.Brightness));
                }
            }
        }

        /// <summary>
        /// Base for one adjustable color value on the -100..100 scale. Subclasses supply storage
        /// and application through SetValue and GetValue, and this class adds reset and stepping on
        /// top.
        /// </summary>
        public abstract class ColorParameter
        {
            public const int MIN_VALUE = -100;
            public const int MAX_VALUE = 100;
            /// <summary>
            /// Step size used by DoIncStep and DoDecStep.
            /// </summary>
            public static int STEP { get { return 10; } }
            public const int ZERO_VALUE = 0;

            /// <summary>
            /// Public delegate field that SetValue implementations invoke after each change; it is
            /// null when nobody listens.
            /// </summary>
            public SimpleEventHandler OnChanged;

            /// <summary>
            /// Goes through SetValue, so the reset is applied and OnChanged fires like any other
            /// change.
            /// </summary>
            public void Reset()
            {
                SetValue(ZERO_VALUE);
            }
            /// <summary>
            /// Returns false at the top of the range without calling SetValue. Example: 95 becomes
            /// 100, capped, and returns true; at 100 it returns false.
            /// </summary>
            public bool DoIncStep()
            {
                int newValue = GetValue();
                if (newValue < MAX_VALUE)
                {
                    newValue = System.Math.Min(MAX_VALUE, newValue + STEP);
                    SetValue(newValue);
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Mirror of DoIncStep: -95 becomes -100 and returns true; at -100 it returns false.
            /// </summary>
            public bool DoDecStep()
            {
                int newValue = GetValue();
                if (newValue > MIN_VALUE)
                {
                    newValue = System.Math.Max(MIN_VALUE, newValue - STEP);
                    SetValue(newValue);
                    return true;
                }
                return false;
            }

            public abstract string Caption { get; }

            public abstract void SetValue(int value);
            public abstract int GetValue();
        }
    }
}

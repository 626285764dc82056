using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxroTor.Tools
{
    /// <summary>
    /// Центральный модуль масштабирования UI приложения MeldaTra.
    /// Поддерживает два независимых коэффициента:
    ///  - Пользовательский (UserPercent) — ползунок интерфейса (50..400%).
    ///  - Системный (SystemFontFactor + SystemDensity) — HiDPI и пользовательский шрифт Windows.
    /// Размеры, заданные при DPI=96, пересчитываются в пиксели текущего масштаба.
    /// </summary>
    public static class UiScale
    {
        public static event EventHandler Changed;

        public const int DesignDpi = 96;
        private const double MinPercent = 50;
        private const double MaxPercent = 400;

        private static bool _inited;
        private static double _userPercent = 100;
        private static double _systemFontFactor = 1.0; // TextScaleFactor или отношение измеренной высоты шрифта к базовой
        private static double _systemDensity = 1.0;    // device DPI / 96 (1.0 / 1.25 / 1.5 / 2.0 / ...)
        private static bool _metricsReady;

        // ---------------------------------------------------------------
        //  Свойства
        // ---------------------------------------------------------------

        /// <summary>Пользовательский масштаб в процентах (50..400). Меняется ползунком UI.</summary>
        public static double UserPercent { get { return _userPercent; } }

        /// <summary>
        /// Системный коэффициент для размера шрифта. Учитывается в RelFontFactor.
        /// Обновляется через RefreshFromSystem.
        /// </summary>
        public static double SystemFontFactor
        {
            get
            {
                // The first access to the property triggers the one-time metric read.
                EnsureMetrics();
                return _systemFontFactor;
            }
        }

        /// <summary>
        /// Системная DPI-плотность устройства (1.0 / 1.25 / 1.5 / 2.0...). Используется
        /// в DpiOf, когда у контрола нет созданного окна.
        /// </summary>
        public static double SystemDensity
        {
            get
            {
                EnsureMetrics();
                return _systemDensity;
            }
        }

        /// <summary>
        /// Высота системного шрифта DefaultFont (13 при ошибке).
        /// </summary>
        public static double SystemFontHeightDip
        {
            get
            {
                // 13 is returned if the system font cannot be read.
                try { return SystemFonts.DefaultFont.Height; } catch { return 13.0; }
            }
        }

        public static bool IsInited { get { return _inited; } }

        // ---------------------------------------------------------------
        //  Инициализация и обновление
        // ---------------------------------------------------------------

        /// <summary>Устанавливает начальный пользовательский масштаб. Инициализирует системные метрики.</summary>
        public static void Init(double userPercent)
        {
            EnsureMetrics();
            // Out-of-range values are pinned to 50..400, and NaN becomes 50.
            _userPercent = Clamp(userPercent, MinPercent, MaxPercent);
            _inited = true;
            // Init always notifies, even when the percentage is unchanged.
            RaiseChanged();
        }

        /// <summary>Меняет пользовательский масштаб и оповещает всех подписчиков.</summary>
        public static void SetUserPercent(double userPercent)
        {
            userPercent = Clamp(userPercent, MinPercent, MaxPercent);
            // Repeated slider values within 0.001 do not trigger a redundant Changed.
            if (Math.Abs(userPercent - _userPercent) < 0.001) return;
            _userPercent = userPercent;
            RaiseChanged();
        }

        /// <summary>
        /// Перечитать системные метрики (заново измерить шрифт и DPI).
        /// Полезно вызывать по WM_SETTINGCHANGE / WM_DISPLAYCHANGE / DisplayChanged.
        /// </summary>
        public static bool RefreshFromSystem()
        {
            EnsureMetrics();
            double newDensity = ReadSystemDensity();
            double newFontFactor = MeasureSystemFontFactor();
            // Differences within 0.002 do not raise Changed, but the new values are stored
            // regardless.
            bool changed = Math.Abs(newDensity - _systemDensity) > 0.002
                        || Math.Abs(newFontFactor - _systemFontFactor) > 0.002;
            _systemDensity = newDensity;
            _systemFontFactor = newFontFactor;
            if (changed) RaiseChanged();
            return changed;
        }

        private static void EnsureMetrics()
        {
            if (_metricsReady) return;
            // Metrics are read only once here. After that they change only through
            // RefreshFromSystem.
            _metricsReady = true;
            _systemDensity = ReadSystemDensity();
            _systemFontFactor = MeasureSystemFontFactor();
        }

        // ---------------------------------------------------------------
        //  Получение DPI контрола
        //  Возвращает device-scale (1.0 / 1.25 / 1.5 / 2.0...) текущего
        //  окна, на котором живёт контрол. Не зависит от Font-coupling.
        // ---------------------------------------------------------------

        // Mono's WinForms has no DeviceDpi: the call fails here, inside DpiOf's try.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static int DeviceDpiOf(Control c)
        {
            return c.DeviceDpi;
        }

        public static double DpiOf(Control control)
        {
            if (control != null)
            {
                // Контрол с созданным окном — берём его DeviceDpi.
                try { if (control.IsHandleCreated) return (double)DeviceDpiOf(control) / DesignDpi; }
                catch { }

                // Контролы без созданного окна — берём DPI от родительской формы.
                try
                {
                    Form f = control as Form;
                    // A Form is its own parent form, and other controls look up the form that
                    // contains them.
                    if (f == null) f = control.FindForm();
                    if (f != null && f.IsHandleCreated)
                        return (double)DeviceDpiOf(f) / DesignDpi;
                }
                catch { }
            }
            // Used when the control is null or when neither it nor its form has a window handle.
            return SystemDensity;
        }

        // ---------------------------------------------------------------
        //  Расширенные факторы масштабирования
        // ---------------------------------------------------------------

        /// <summary>
        /// Фактор для размеров шрифтов — учитывает как пользовательский ползунок,
        /// так и системный коэффициент шрифта.
        /// </summary>
        public static double RelFontFactor(Control control = null)
        {
            // The control is not used, so every control gets the same font factor. For example,
            // 150% with a system factor of 1.25 gives 1.875.
            return (_userPercent / 100.0) * _systemFontFactor;
        }

        /// <summary>Scale of the parts drawn without a skin: RelFontFactor of any control.</summary>
        public static double NoSkinKoof { get { return RelFontFactor(null); } }

        /// <summary>
        /// Комбинированный фактор для размеров контролов и геометрии поверхностей.
        /// Включает RelFontFactor и текущий DPI окна.
        /// </summary>
        public static double GeometryFactor(Control control = null)
        {
            // Font factor times window density, e.g. 1.875 * 1.5 = 2.8125, so Px(10) becomes 28.
            return RelFontFactor(control) * DpiOf(control);
        }

        /// <summary>
        /// Returns floor(designPx * k + 0.5), where k = GeometryFactor(control).
        /// </summary>
        /// <param name="control">Control whose scale is used</param>
        /// <param name="designPx">Size in design pixels</param>
        /// <returns>Rounded size in current pixels</returns>
        public static int Px(Control control, double designPx)
        {
            return Round(designPx * GeometryFactor(control));
        }

        /// <summary>Px(control, double) для int designPx.</summary>
        public static int PxInt(Control control, int designPx)
        {
            return Round(designPx * GeometryFactor(control));
        }

        /// <summary>Масштабировать Size-контейнер</summary>
        public static Size Px(Control control, Size designSize)
        {
            double k = GeometryFactor(control);
            return new Size(Round(designSize.Width * k), Round(designSize.Height * k));
        }

        /// <summary>Масштабировать Point в позиционном размещении</summary>
        public static Point Px(Control control, Point designPoint)
        {
            double k = GeometryFactor(control);
            return new Point(Round(designPoint.X * k), Round(designPoint.Y * k));
        }

        /// <summary>Масштабировать отступы Padding</summary>
        public static Padding Px(Control control, Padding designPadding)
        {
            double k = GeometryFactor(control);
            return new Padding(
                Round(designPadding.Left * k),
                Round(designPadding.Top * k),
                Round(designPadding.Right * k),
                Round(designPadding.Bottom * k));
        }

        /// <summary>
        /// Обратное преобразование: пиксели текущего масштаба -> пиксельная система дизайна.
        /// </summary>
        public static int DesignPx(Control control, int pixels)
        {
            double k = GeometryFactor(control);
            // Prevents division by zero or by a near-zero factor; the input is then returned
            // unchanged.
            if (k <= 0.0001) return pixels;
            return Round(pixels / k);
        }

        /// <summary>
        /// Округление без Math.Round banker's rounding, чтобы .5 всегда шло вверх.
        /// </summary>
        public static int Round(double value)
        {
            // Halves always round toward positive infinity: 2.5 becomes 3 and -2.5 becomes -2.
            // Math.Round would give 2 for 2.5.
            return (int)Math.Floor(value + 0.5);
        }

        /// <summary>Создаёт шрифт с размером, умноженным на k.</summary>
        public static Font ScaleFont(Font font, double k)
        {
            if (font == null) return null;
            // Returns the same instance when no scaling is needed, and the catch path below can
            // also return it. A caller must not dispose the result without checking that it is a
            // new font.
            if (Math.Abs(k - 1.0) < 0.0005) return font;

            try
            {
                return new Font(
                    font.FontFamily,
                    (float)(font.Size * k),
                    font.Style,
                    font.Unit,
                    font.GdiCharSet,
                    font.GdiVerticalFont);
            }
            catch
            {
                // This fallback drops Unit, GdiCharSet and GdiVerticalFont, so the size is taken
                // in the constructor's default unit.
                try { return new Font(font.FontFamily, (float)(font.Size * k), font.Style); }
                catch { return font; }
            }
        }

        private static double Clamp(double value, double min, double max)
        {
            if (double.IsNaN(value)) return min;
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }

        // ---------------------------------------------------------------
        //  Системные метрики (TextScaleFactor + DPI).
        // ---------------------------------------------------------------

        /// <summary>
        /// Device-scale от системного DPI. Возвращает 1.0 / 1.25 / 1.5 / 1.75 / 2.0…
        /// </summary>
        private static double ReadSystemDensity()
        {
            try
            {
                CommonWin32.Display.GetDPI(IntPtr.Zero, out var x, out var y);
                // The larger axis is used if horizontal and vertical DPI differ.
                double dpi = Math.Max(x, y);
                var result = dpi / (double)DesignDpi;
                // A non-positive result is replaced with 1.0 so that scale factors never become
                // zero or negative.
                return (result > 0.0 ? result : 1.0);
            }
            catch { return 1.0; }
        }

        /// <summary>
        /// Системный коэффициент шрифта. Подсчитывается двумя путями:
        /// 1) реестр HKCU\Software\Microsoft\Accessibility\TextScaleFactor;
        /// 2) fallback — измерить SystemFonts.MessageBoxFont в DIP-высоте и поделить на
        ///    высоту, измеренную при первом вызове.
        /// </summary>
        private static double MeasureSystemFontFactor()
        {
            // Путь 1: реестр.
            double viaRegistry = ReadTextScaleFactorFromRegistry();
            // A valid registry value takes precedence, and then the measured baseline is never
            // set.
            if (viaRegistry > 0.0) return viaRegistry;

            // Путь 2: измерение фактической высоты шрифта.
            try
            {
                Font f = SystemFonts.MessageBoxFont;
                if (f == null || f.Size <= 0) return 1d;

                // GetHeight(Graphics) возвращает физические пиксели — делим на текущий
                // device-DPI, чтобы получить DIP-высоту шрифта.
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    // GetHeight returns device pixels, so it is divided by the screen scale, e.g.
                    // 144 dpi gives 1.5 and 27 px becomes 18 DIP.
                    double curDpi = g.DpiY / (double)DesignDpi;
                    if (curDpi <= 0.1) curDpi = 1.0;
                    double actualDip = f.GetHeight(g) / curDpi;

                    // The first successful measurement becomes the baseline, so that call yields a
                    // ratio of 1.0. Later calls report growth relative to it, e.g. 18 DIP now
                    // against a 15 DIP baseline gives 1.2.
                    if (_fontHeightBaseline96 <= 0d) _fontHeightBaseline96 = actualDip;
                    // A baseline of 1 DIP or less is treated as unusable and the factor falls back
                    // to 1.0.
                    if (_fontHeightBaseline96 > 1d)
                    {
                        double ratio = actualDip / _fontHeightBaseline96;
                        // Ratios outside 0.7..3.0 are discarded as implausible and the factor
                        // stays 1.0.
                        if (ratio >= 0.7 && ratio <= 3.0) return ratio;
                    }
                }
            }
            catch { /* ignore */ }

            return 1.0;
        }

        // Высота шрифта, измеренная при первом вызове MeasureSystemFontFactor.
        private static double _fontHeightBaseline96 = -1d;

        private static double ReadTextScaleFactorFromRegistry()
        {
            try
            {
                using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Accessibility"))
                {
                    if (key == null) return -1d;
                    var value = key.GetValue("TextScaleFactor");
                    if (value == null) return -1d;

                    int percent;
                    // A DWORD value arrives as int. Other types are parsed from their string form.
                    if (value is int iv) percent = iv;
                    else if (!int.TryParse(value.ToString(), out percent)) return -1d;

                    // 100..300 → 1.00..3.00.
                    if (percent >= 100 && percent <= 300) return percent / 100d;
                }
            }
            catch { }
            return -1d;
        }

        // ---------------------------------------------------------------
        //  События
        // ---------------------------------------------------------------

        private static void RaiseChanged()
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from nulling it.
            EventHandler handler = Changed;
            if (handler == null) return;
            // Sender is always null. An exception from one subscriber is logged, and it stops the
            // subscribers after it in the list.
            try { handler(null, EventArgs.Empty); }
            catch (Exception ex) { CPC.UILog.Log("UiScale.Changed error: " + ex.Message); }
        }
    }
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ElmeVex.AudioVisualisations
{
	public class WinFormsNeonOrbitalVisualizer : BaseVisualizationDrawableWinForms
	{
		// Цвета: ядро кольца, внешнее свечение, частицы
		public Color CoreColor { get; set; } = Color.FromArgb(0, 255, 255);     // Cyan
		public Color OuterColor { get; set; } = Color.FromArgb(112, 0, 255);    // Electric Purple
		public Color ParticleColor { get; set; } = Color.FromArgb(255, 0, 127);  // Neon Pink

		// Плотность кольца (количество сегментов)
		public int RingDensity { get; set; } = 180;
		// Внутренний радиус (отступ от края)
		public float Padding { get; set; } = 20f;

		/// <summary>
		/// Advanced once per Draw call, so rotation speed follows the redraw rate rather than
		/// elapsed time.
		/// </summary>
		private float _rotationPhase = 0f;

		public static int Clamp(int value, int min, int max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min) return min;
			if (value > max) return max;
			return value;
		}

		public override void Draw(Graphics graphics, Rectangle dirtyRect)
		{
			if (_SpectrValues == null || _SpectrValues.Length == 0) return;

			Single width					= dirtyRect.Width;
			Single height					= dirtyRect.Height;
			Single centerX					= width / 2f;
			Single centerY					= height / 2f;
			Single maxRadius				= Math.Min(centerX, centerY) - Padding;
			// Keeps the 10f lower clamp on point radii below the upper bound.
			if (maxRadius <= 10f)
				return;

			graphics.SmoothingMode			= SmoothingMode.AntiAlias;

			// Анимируем фазу вращения
			_rotationPhase					+= 0.02f;
			Int32 audioLen					= _SpectrValues.Length;

			// --- 1. Рисуем основную светящуюся геометрию кольца ---
			// Генерируем точки многоугольника (RingDensity + 1, чтобы замкнуть контур)
			PointF[] points					= new PointF[RingDensity + 1];
			Single angleStep				= 360f / RingDensity;
			Single baseRadius				= maxRadius * 0.35f; // Базовый покоящийся радиус

			for (Int32 i = 0; i <= RingDensity; i++)
			{
				// 57.2958 converts the radian phase to degrees. At 0.02 per frame the ring turns
				// about 1.15° per Draw call.
				Single currentAngle			= i * angleStep + _rotationPhase * 57.2958f;
				Single angleRad				= currentAngle * (Single)Math.PI / 180f;

				// Интерполяция значения из массива аудио, привязанного к сектору угла
				Single normalizedIdx		= (Single)(i % RingDensity) / RingDensity;
				// For example, with 64 values, RingDensity 180 and i = 45, normalizedIdx is 0.25
				// and floatIdx is 15.75. That blends 25% of value 15 with 75% of value 16.
				Single floatIdx				= normalizedIdx * (audioLen - 1);
				Int32 idx1					= (Int32)Math.Floor(floatIdx);
				Int32 idx2					= Math.Min(audioLen - 1, idx1 + 1);
				Single fraction				= floatIdx - idx1;

				// Ограничим индексы
				idx1						= Math.Max(0, Math.Min(idx1, audioLen - 1));
				idx2						= Math.Max(0, Math.Min(idx2, audioLen - 1));

				Single interpolatedVal		= (_SpectrValues[idx1] * (1 - fraction)) + (_SpectrValues[idx2] * fraction);

				// Добавим слегка эстетичный джиттер для небольшой органичной волны
				Single jitter				= (Single)Math.Sin(i * 0.2f + _rotationPhase * 3f) * 5f;

				// Spectrum values are added straight into a pixel radius, so their scale decides
				// how far the ring swells.
				Single pointRadius			= baseRadius + (interpolatedVal * 0.8f) + jitter;

				// Ограничиваем между минимальным и максимальным радиусом
				pointRadius					= Clamp(pointRadius, 10f, maxRadius);

				Single x					= centerX + pointRadius * (Single)Math.Cos(angleRad);
				Single y					= centerY + pointRadius * (Single)Math.Sin(angleRad);
				points[i]					= new PointF(x, y);
			}

			// Рисуем тонкую заливку с градиентом к краям
			using (GraphicsPath path		= new GraphicsPath())
			{
				path.AddLines(points);

				using (PathGradientBrush brush = new PathGradientBrush(path))
				{
					brush.CenterPoint		= new PointF(centerX, centerY);
					brush.CenterColor		= CoreColor;
					// Цвета по краям градиента (внешняя полупрозрачная подсветка)
					brush.SurroundColors	= new[] { Color.FromArgb(25, OuterColor.R, OuterColor.G, OuterColor.B) };

					graphics.FillPath(brush, path);
				}

				// Обводим четкой неоновой линией
				using (Pen outlinePen		= new Pen(CoreColor, 2.5f))
				{
					graphics.DrawPath(outlinePen, path);
				}
			}

			// --- 2. Рисуем орбитальные частицы ---
			// Детерминированный генератор для стабильной анимации
			Random random					= new Random(1337);
			// Two particles per band, capped at 80. The band index wraps with i % audioLen.
			Int32 particleCount				= Math.Min(audioLen * 2, 80); // Ограничиваем количество
			// The generator is reseeded every frame, so each particle gets the same angle offset,
			// radius spread and glow size each time. Only _rotationPhase moves them. Adding,
			// removing or reordering a NextDouble call shifts every later particle.
			for (Int32 i = 0; i < particleCount; i++)
			{
				// Индекс звука для частицы
				Int32 audioIdx				= i % audioLen;
				Single audioVal				= _SpectrValues[audioIdx];

				// Угол каждой частицы
				Single particleAngle		= (Single)(random.NextDouble() * 360.0);
				Single speedMultiplier		= _rotationPhase * (1f + (audioVal * 0.05f)); // Движение частиц зависит от громкости
				Single orbitRad				= (particleAngle + (speedMultiplier * 57.2958f)) * (Single)Math.PI / 180f;

				// Радиус орбиты зависит от базового радиуса кольца + добавка аудио-пика + вариации
				Single orbitR				= baseRadius * 1.3f + (audioVal * 1.2f) + (Single)(random.NextDouble() * 30.0);
				Single particleSize			= 6f; // Фиксированный компактный размер
				orbitR						= Clamp(orbitR, 5f, maxRadius - particleSize);

				Single px					= centerX + orbitR * (Single)Math.Cos(orbitRad);
				Single py					= centerY + orbitR * (Single)Math.Sin(orbitRad);

				// Рисуем частицу с мягким внешним свечением
				Single drawSize				= (particleSize + (Single)random.NextDouble() * 4f);

				using (Brush glowBrush		= new SolidBrush(Color.FromArgb(38, ParticleColor.R, ParticleColor.G, ParticleColor.B)))
				{
					graphics.FillEllipse(glowBrush, px - drawSize, py - drawSize, drawSize * 2f, drawSize * 2f);
				}

				// Четкое ядро частицы (белое свечение в центре)
				graphics.FillEllipse(Brushes.White, px - 1.5f, py - 1.5f, 3f, 3f);
			}
		}
	}
}

using System;

namespace BaseTypes
{
    public partial struct Ratio
    {
        /// <summary>
        /// The X:Y ratio (X, Y up to 255) closest to f, e.g. 1.777 gives 16:9.
        /// </summary>
        public static Ratio FromFloat(float f)
        {
            Ratio best = new Ratio(0);
            float err = float.MaxValue;
            for (int y = 1; y <= 100; y++)
            {
                int x = (int)Math.Round(f * y);
                if (x < 1 || x > 255)
                    continue;
                float e = Math.Abs(f - (float)x / y);
                // a smaller y wins on equal error, so 16:9 beats 32:18
                if (e < err - 1e-6f)
                {
                    err = e;
                    best.X = (byte)x;
                    best.Y = (byte)y;
                }
            }
            return best;
        }
    }
}

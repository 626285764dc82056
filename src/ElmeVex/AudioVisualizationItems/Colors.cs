#pragma warning disable CS0108 // Член скрывает унаследованный член: отсутствует новое ключевое слово.
namespace ElmeVex.AudioVisualizationItems
{
    public static class Colors
    {
        static readonly public  Color White = Color.FromRgba(1.0f, 1.0f, 1.0f, 1.0f);
        static readonly public  Color Black = Color.FromRgba(0.0f, 0.0f, 0.0f, 1.0f);
        /// <summary>
        /// Alpha 0 makes it fully see-through, while Black has the same channels with alpha 1.
        /// </summary>
        static readonly public  Color Transparent = Color.FromRgba(0.0f, 0.0f, 0.0f, 0.0f);

        static readonly public  Color Red = Color.FromRgba(1.0f, 0.0f, 0.0f, 1.0f);
        static readonly public  Color Green = Color.FromRgba(0.0f, 1.0f, 0.0f, 1.0f);
        static readonly public  Color Blue = Color.FromRgba(0.0f, 0.0f, 1.0f, 1.0f);

        static readonly public  Color Cyan = Color.FromRgba(0.0f, 1.0f, 1.0f, 1.0f);
        static readonly public  Color Magenta = Color.FromRgba(1.0f, 0.0f, 1.0f, 1.0f);
        static readonly public  Color Yellow = Color.FromRgba(1.0f, 1.0f, 0.0f, 1.0f);

        /// <summary>
        /// Mixed shades use half-strength channels, as with the green of Orange and each channel of
        /// Gray.
        /// </summary>
        static readonly public  Color Orange = Color.FromRgba(1.0f, 0.5f, 0.0f, 1.0f);
        static readonly public  Color Purple = Color.FromRgba(0.5f, 0.0f, 0.5f, 1.0f);
        static readonly public  Color DeepPink = Color.FromRgba(1.0f, 0.08f, 0.58f, 1.0f);

        static readonly public  Color Gray = Color.FromRgba(0.5f, 0.5f, 0.5f, 1.0f);
    }
}
#pragma warning restore CS0108 // Член скрывает унаследованный член: отсутствует новое ключевое слово.

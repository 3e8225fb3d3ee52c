/*
 * Provides shared Arial fonts, all measured in pixels, for the product center's drawing code. The
 * overloads that take an existing font or only a size scale that size by PointToPixelRatio. The
 * overload that takes a size and a style does not scale; instead it adds one pixel when
 * GlobalSettings.Instance.IsWindows is false. Every static font field below is built through that
 * unscaled overload, so each number is already a pixel size and differs slightly by platform.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    internal static class Fonts
    {
        /// <summary>
        /// Multiplies sizes by about 1.41; for example, 10 × 96 / 68 ≈ 14.12 pixels.
        /// </summary>
        private const float PointToPixelRatio = 96.0F / 68.0F;

        public static Font ConvertFont(Font oldFont)
        {
            // Only the style of the passed font is kept; the family is always Arial and the unit
            // is always pixels, and the passed font is not disposed here.
            float newSize = oldFont.Size * PointToPixelRatio;
            return new Font("Arial", newSize, oldFont.Style, GraphicsUnit.Pixel);
        }

        public static Font ConvertFont(float size)
        {
            size = size * PointToPixelRatio;
            return new Font("Arial", size, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        public static Font ConvertFont(float size, FontStyle fontStyle)
        {
            // The platform is checked on every call; for example, a size of 12 gives a 12-pixel
            // font on Windows and a 13-pixel font elsewhere.
            if (GlobalSettings.Instance.IsWindows)
            {
                return new Font("Arial", size, fontStyle, GraphicsUnit.Pixel);
            }
            else
            {
                return new Font("Arial", size + 1, fontStyle, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// These fields are created once, when Fonts is first used, so GlobalSettings.Instance must
        /// already be usable at that point. The same instances are handed to every caller, such as
        /// TileButton, which stores references to them rather than copies.
        /// </summary>
        public static Font Font8Italic = ConvertFont(11.29f, FontStyle.Italic);
        public static Font Font8 = ConvertFont(11.29f, FontStyle.Regular);
        public static Font Font8Bold = ConvertFont(11.29f, FontStyle.Bold);

        public static Font Font85Italic = ConvertFont(12f, FontStyle.Italic);
        public static Font Font85 = ConvertFont(12f, FontStyle.Regular);
        public static Font Font85Bold = ConvertFont(12f, FontStyle.Bold);

        public static Font Font9 = ConvertFont(12.7f, FontStyle.Regular);
        public static Font Font9Bold = ConvertFont(12.7f, FontStyle.Bold);

        public static Font Font95 = ConvertFont(13.4f, FontStyle.Regular);
        public static Font Font95Bold = ConvertFont(13.4f, FontStyle.Bold);

        public static Font Font975 = ConvertFont(13.76f, FontStyle.Regular);
        public static Font Font975Bold = ConvertFont(13.76f, FontStyle.Bold);

        public static Font Font10 = ConvertFont(14.117f, FontStyle.Regular);
        public static Font Font10Bold = ConvertFont(14.117f, FontStyle.Bold);

        public static Font Font11 = ConvertFont(15.529f, FontStyle.Regular);
        public static Font Font11Bold = ConvertFont(15.529f, FontStyle.Bold);

        public static Font Font12 = ConvertFont(16.9f, FontStyle.Regular);
        public static Font Font12Bold = ConvertFont(16.9f, FontStyle.Bold);

        public static Font Font13 = ConvertFont(18.35f, FontStyle.Regular);
        public static Font Font13Bold = ConvertFont(18.35f, FontStyle.Bold);

        public static Font Font135 = ConvertFont(19.05f, FontStyle.Regular);
        public static Font Font135Bold = ConvertFont(19.05f, FontStyle.Bold);

        public static Font Font14 = ConvertFont(19.76f, FontStyle.Regular);
        public static Font Font14Bold = ConvertFont(19.76f, FontStyle.Bold);

        public static Font Font16 = ConvertFont(22.588f, FontStyle.Regular);
        public static Font Font16Bold = ConvertFont(22.588f, FontStyle.Bold);

        public static Font Font17 = ConvertFont(26f, FontStyle.Regular);
        public static Font Font17Bold = ConvertFont(26f, FontStyle.Bold);

        public static Font Font18 = ConvertFont(29f, FontStyle.Regular);
        public static Font Font18Bold = ConvertFont(29f, FontStyle.Bold);
    }
}

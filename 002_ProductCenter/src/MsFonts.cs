/*
 * Creates Arial fonts measured in pixels, either from preset sizes or by scaling a point size by
 * PointToPixelRatio. The named properties hold sizes already in pixels and pass them to the
 * two-argument overload, which does not scale again but adds one pixel outside Windows. The
 * overloads taking a single Font or float multiply by the ratio instead and skip the platform
 * adjustment. The MsFont overload maps each enum value to its property, with Font9 as fallback.
 * Each property read builds a new Font, which the caller owns.
 */
#pragma warning disable 1591

using System;
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    //In WPF, the font size is point, approximately 1.4117647 times that of wince
    internal class MsFonts
    {
        /// <summary>
        /// Used only by the two scaling overloads; the presets are already multiplied, e.g. 10 ×
        /// 1.4117647 ≈ 14.117 for Font10.
        /// </summary>
        private static float PointToPixelRatio = 1.4117647f;

        /// <summary>
        /// Every property returns a fresh Font on each read, so any caching or disposal is up to
        /// the caller.
        /// </summary>
        public static Font Font75
        {
            get { return ConvertToMsFont(10.5f, FontStyle.Regular); }
        }

        /// <summary>
        /// The 8 presets share 11.29 pixels, about 8 × 1.4117647, and differ only in style.
        /// </summary>
        public static Font Font8Italic
        {
            get { return ConvertToMsFont(11.29f, FontStyle.Italic); }
        }

        public static Font Font8
        {
            get { return ConvertToMsFont(11.29f, FontStyle.Regular); }
        }

        public static Font Font8Bold
        {
            get { return ConvertToMsFont(11.29f, FontStyle.Bold); }
        }

        /// <summary>
        /// 8.5 × 1.4117647 ≈ 12.0, shared by the three 8.5 presets.
        /// </summary>
        public static Font Font85Italic
        {
            get { return ConvertToMsFont(12f, FontStyle.Italic); }
        }

        public static Font Font85
        {
            get { return ConvertToMsFont(12f, FontStyle.Regular); }
        }

        public static Font Font85Bold
        {
            get { return ConvertToMsFont(12f, FontStyle.Bold); }
        }

        public static Font Font9
        {
            get { return ConvertToMsFont(12.7f, FontStyle.Regular); }
        }

        /// <summary>
        /// Underline presets reuse the regular size of their group.
        /// </summary>
        public static Font Font9Underline
        {
            get { return ConvertToMsFont(12.7f, FontStyle.Underline); }
        }

        public static Font Font9Bold
        {
            get { return ConvertToMsFont(12.7f, FontStyle.Bold); }
        }

        public static Font Font95
        {
            get { return ConvertToMsFont(13.4f, FontStyle.Regular); }
        }

        public static Font Font95Underline
        {
            get { return ConvertToMsFont(13.4f, FontStyle.Underline); }
        }

        public static Font Font95Bold
        {
            get { return ConvertToMsFont(13.4f, FontStyle.Bold); }
        }

        /// <summary>
        /// Bold and Underline are OR-ed as flags, so the font has both styles.
        /// </summary>
        public static Font Font95BoldUnderline
        {
            get { return ConvertToMsFont(13.4f, FontStyle.Bold | FontStyle.Underline); }
        }

        public static Font Font975
        {
            get { return ConvertToMsFont(13.76f, FontStyle.Regular); }
        }

        public static Font Font975Bold
        {
            get { return ConvertToMsFont(13.76f, FontStyle.Bold); }
        }

        public static Font Font10
        {
            get { return ConvertToMsFont(14.117f, FontStyle.Regular); }
        }

        public static Font Font10Bold
        {
            get { return ConvertToMsFont(14.117f, FontStyle.Bold); }
        }

        public static Font Font11
        {
            get { return ConvertToMsFont(15.529f, FontStyle.Regular); }
        }

        public static Font Font11Bold
        {
            get { return ConvertToMsFont(15.529f, FontStyle.Bold); }
        }

        public static Font Font12
        {
            get { return ConvertToMsFont(16.9f, FontStyle.Regular); }
        }

        public static Font Font12Bold
        {
            get { return ConvertToMsFont(16.9f, FontStyle.Bold); }
        }

        public static Font Font13
        {
            get { return ConvertToMsFont(18.35f, FontStyle.Regular); }
        }

        public static Font Font13Bold
        {
            get { return ConvertToMsFont(18.35f, FontStyle.Bold); }
        }

        public static Font Font135
        {
            get { return ConvertToMsFont(19.05f, FontStyle.Regular); }
        }

        public static Font Font135Bold
        {
            get { return ConvertToMsFont(19.05f, FontStyle.Bold); }
        }

        public static Font Font14
        {
            get { return ConvertToMsFont(19.76f, FontStyle.Regular); }
        }

        public static Font Font14Bold
        {
            get { return ConvertToMsFont(19.76f, FontStyle.Bold); }
        }

        public static Font Font16
        {
            get { return ConvertToMsFont(22.588f, FontStyle.Regular); }
        }

        public static Font Font16Bold
        {
            get { return ConvertToMsFont(22.588f, FontStyle.Bold); }
        }

        /// <summary>
        /// Font17 and Font18 pass 26 and 29 pixels straight through.
        /// </summary>
        public static Font Font17
        {
            get { return ConvertToMsFont(26f, FontStyle.Regular); }
        }

        public static Font Font17Bold
        {
            get { return ConvertToMsFont(26f, FontStyle.Bold); }
        }

        public static Font Font18
        {
            get { return ConvertToMsFont(29f, FontStyle.Regular); }
        }

        public static Font Font18Bold
        {
            get { return ConvertToMsFont(29f, FontStyle.Bold); }
        }

        /// <summary>
        /// Scales the font's Size by the ratio whatever its Unit and keeps its style, but always
        /// returns Arial in pixels; a 9-unit font becomes about 12.71 pixels, with no platform
        /// adjustment.
        /// </summary>
        public static Font ConvertToMsFont(Font systemFont)
        {
            float size = systemFont.Size * PointToPixelRatio;
            return new Font("Arial", size, systemFont.Style, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Applies the same scaling to a bare size with Regular style, so 10 gives about 14.12
        /// pixels.
        /// </summary>
        public static Font ConvertToMsFont(float size)
        {
            size = size * PointToPixelRatio;
            return new Font("Arial", size, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The size is taken as pixels without scaling; outside Windows one pixel is added, so
        /// Font9 becomes 13.7 pixels there.
        /// </summary>
        public static Font ConvertToMsFont(float size, FontStyle fontStyle)
        {
            if (IsWindows())
            {
                //Windows
                return new Font("Arial", size, fontStyle, GraphicsUnit.Pixel);
            }
            else
            {
                //Linux/Mac
                return new Font("Arial", size + 1, fontStyle, GraphicsUnit.Pixel);
            }
        }

        public static Font ConvertToMsFont(MsFont msFont)
        {
            switch (msFont)
            {
                case MsFont.Font8Italic: return MsFonts.Font8Italic;
                case MsFont.Font8: return MsFonts.Font8;
                case MsFont.Font8Bold: return MsFonts.Font8Bold;
                case MsFont.Font85Italic: return MsFonts.Font85Italic;
                case MsFont.Font85: return MsFonts.Font85;
                case MsFont.Font85Bold: return MsFonts.Font85Bold;
                case MsFont.Font9: return MsFonts.Font9;
                case MsFont.Font9Bold: return MsFonts.Font9Bold;
                case MsFont.Font95: return MsFonts.Font95;
                case MsFont.Font95Bold: return MsFonts.Font95Bold;
                case MsFont.Font975: return MsFonts.Font975;
                case MsFont.Font975Bold: return MsFonts.Font975Bold;
                case MsFont.Font10: return MsFonts.Font10;
                case MsFont.Font10Bold: return MsFonts.Font10Bold;
                case MsFont.Font11: return MsFonts.Font11;
                case MsFont.Font11Bold: return MsFonts.Font11Bold;
                case MsFont.Font12: return MsFonts.Font12;
                case MsFont.Font12Bold: return MsFonts.Font12Bold;
                case MsFont.Font13: return MsFonts.Font13;
                case MsFont.Font13Bold: return MsFonts.Font13Bold;
                case MsFont.Font135: return MsFonts.Font135;
                case MsFont.Font135Bold: return MsFonts.Font135Bold;
                case MsFont.Font14: return MsFonts.Font14;
                case MsFont.Font14Bold: return MsFonts.Font14Bold;
                case MsFont.Font16: return MsFonts.Font16;
                case MsFont.Font16Bold: return MsFonts.Font16Bold;
                case MsFont.Font17: return MsFonts.Font17;
                case MsFont.Font17Bold: return MsFonts.Font17Bold;
                case MsFont.Font18: return MsFonts.Font18;
                case MsFont.Font18Bold: return MsFonts.Font18Bold;
                case MsFont.Font9Underline: return MsFonts.Font9Underline;
                case MsFont.Font95BoldUnderline: return MsFonts.Font95BoldUnderline;
                case MsFont.Font95Underline: return MsFonts.Font95Underline;
                case MsFont.Font75: return MsFonts.Font75;

                // Any value not listed, including integers cast to MsFont, falls back to Font9.
                default: return MsFonts.Font9;
            }
        }

        private static bool IsWindows()
        {
            // Platform names such as Win32NT, Win32Windows and WinCE contain "win", while Unix and
            // MacOSX do not; the check runs again on every call.
            return Environment.OSVersion.Platform.ToString().ToLowerInvariant().Contains("win");
        }
    }
}

#pragma warning restore 1591

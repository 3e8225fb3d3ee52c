/*
 * Gives a dark variant of the base theme by overriding every color with darker backgrounds and
 * lighter text. Only four images are replaced, so the image-viewer arrows, dialog icons, logo,
 * search and failed-download images fall through to BaseTheme.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// A virtual member of BaseTheme that is not overridden here is inherited unchanged.
    /// </summary>
    internal class DarkTheme : BaseTheme
    {
        public override Color WindowBackColor { get { return ColorTranslator.FromHtml("#1a1a1a"); } }
        public override Color TabBackColor { get { return ColorTranslator.FromHtml("#242426"); } }
        public override Color GrayButtonColor { get { return ColorTranslator.FromHtml("#3c404a"); } }
        public override Color BorderColor { get { return ColorTranslator.FromHtml("#5a6268"); } }
        /// <summary>
        /// Text is light on dark: #cccccc is R=G=B=204 against the window background #1a1a1a at 26.
        /// </summary>
        public override Color TextColor { get { return ColorTranslator.FromHtml("#cccccc"); } }
        public override Color TitleTextColor { get { return ColorTranslator.FromHtml("#e5e5e5"); } }
        public override Color ButtonTextColor { get { return ColorTranslator.FromHtml("#f2f2f2"); } }
        public override Color LinkColor { get { return ColorTranslator.FromHtml("#60b9e2"); } }
        public override Color GreenButtonColor { get { return ColorTranslator.FromHtml("#51a551"); } }
        public override Color BlueButtonColor { get { return ColorTranslator.FromHtml("#0069d9"); } }
        public override Color OrangeButtonColor { get { return ColorTranslator.FromHtml("#ff7a14"); } }

        /// <summary>
        /// These dark images take effect wherever a caller reads them through a DarkTheme instance,
        /// even via a BaseTheme reference.
        /// </summary>
        public override Image SplashImage { get { return Resource.SplashImageDark; } }
        public override Image BackgroundImage { get { return Resource.BackgroundImageDark; } }
        public override Image Down { get { return Resource.DownDark; } }
        public override Image CheckMark { get { return Resource.CheckMarkDark; } }
    }
}

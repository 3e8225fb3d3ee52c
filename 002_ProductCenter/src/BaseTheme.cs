/*
 * Supplies the light default palette of colors and images for the user interface, with every
 * member virtual so a subclass can replace any subset and inherit the rest. Colors are not stored:
 * each getter parses a hex string with ColorTranslator.FromHtml on every read, so there is no
 * shared state and no call order to keep. Images come straight from the Resource class.
 */
using System.Drawing;

namespace DalreNia.MapSuite.ProductCenter
{
    /// <summary>
    /// Root of the theme hierarchy, so code holding a BaseTheme reference gets the overriding
    /// values when the instance is a subclass such as DarkTheme.
    /// </summary>
    internal class BaseTheme
    {
        /// <summary>
        /// FromHtml reads the #rrggbb form, so "#efefef" yields R=G=B=239, and each access returns
        /// a new Color value.
        /// </summary>
        public virtual Color WindowBackColor { get { return ColorTranslator.FromHtml("#efefef"); } }
        public virtual Color TabBackColor { get { return ColorTranslator.FromHtml("#d9d9d9"); } }
        public virtual Color GrayButtonColor { get { return ColorTranslator.FromHtml("#aaaaaa"); } }
        public virtual Color BorderColor { get { return ColorTranslator.FromHtml("#808080"); } }
        public virtual Color TextColor { get { return ColorTranslator.FromHtml("#58595b"); } }
        public virtual Color TitleTextColor { get { return ColorTranslator.FromHtml("#333333"); } }
        public virtual Color ButtonTextColor { get { return ColorTranslator.FromHtml("#f9f9f9"); } }
        public virtual Color LinkColor { get { return ColorTranslator.FromHtml("#577dc2"); } }
        public virtual Color GreenButtonColor { get { return ColorTranslator.FromHtml("#74b548"); } }
        public virtual Color BlueButtonColor { get { return ColorTranslator.FromHtml("#00a5cd"); } }
        public virtual Color OrangeButtonColor { get { return ColorTranslator.FromHtml("#b2983a"); } }

        /// <summary>
        /// Each image getter returns whatever the matching Resource property returns, so a subclass
        /// that overrides only some images keeps these for the rest.
        /// </summary>
        public virtual Image SplashImage { get { return Resource.SplashImage; } }
        public virtual Image BackgroundImage { get { return Resource.BackgroundImage; } }
        public virtual Image ImageViewerNext { get { return Resource.ImageViewerNext; } }
        public virtual Image ImageViewerPrevious { get { return Resource.ImageViewerPrevious; } }
        public virtual Image ImageViewerClose { get { return Resource.ImageViewerClose; } }
        public virtual Image ErrorImage { get { return Resource.Error; } }
        public virtual Image InformationImage { get { return Resource.Information; } }
        public virtual Image WarningImage { get { return Resource.Warning; } }
        public virtual Image QuestionImage { get { return Resource.Question; } }
        public virtual Image DalreNiaLogo { get { return Resource.DalreNiaLogo; } }
        public virtual Image Search { get { return Resource.Search; } }
        public virtual Image Down { get { return Resource.Down; } }
        public virtual Image CheckMark { get { return Resource.CheckMark; } }
        public virtual Image FailedDownload { get { return Resource.FailedDownload; } }
    }
}

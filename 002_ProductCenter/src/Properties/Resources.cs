/*
 * Gives the window program typed access to its embedded icon and four images. Each one is looked
 * up by name through a single ResourceManager that is created on first use, using the Culture
 * value taken from the shared message resources.
 */
using System.Drawing;
using System.Resources;
using DalreNia.ProductCenter;

namespace DalreNia.MapSuite.ProductCenter.Properties
{
    /// <summary>
    ///   The window program's resources: the messages shared with the command-line program, and its images.
    /// </summary>
    internal class Resources : MessageResources
    {
        private static ResourceManager resourceManager;

        /// <summary>
        /// The new modifier hides the base class's ResourceManager, so lookups here read this
        /// assembly's Properties.Resources table. The manager is built on the first read and reused
        /// after that.
        /// </summary>
        internal static new ResourceManager ResourceManager
        {
            get { return resourceManager ?? (resourceManager = new ResourceManager("DalreNia.MapSuite.ProductCenter.Properties.Resources", typeof(Resources).Assembly)); }
        }

        internal static Icon MapSuite
        {
            // GetObject gives null when no entry has this name, and the cast then yields null
            // instead of throwing. An entry of another type throws InvalidCastException.
            get { return (Icon)ResourceManager.GetObject("MapSuite", Culture); }
        }

        internal static Bitmap Error
        {
            get { return (Bitmap)ResourceManager.GetObject("Error", Culture); }
        }

        internal static Bitmap Information
        {
            get { return (Bitmap)ResourceManager.GetObject("Information", Culture); }
        }

        internal static Bitmap Warning
        {
            get { return (Bitmap)ResourceManager.GetObject("Warning", Culture); }
        }

        internal static Bitmap Question
        {
            get { return (Bitmap)ResourceManager.GetObject("Question", Culture); }
        }
    }
}

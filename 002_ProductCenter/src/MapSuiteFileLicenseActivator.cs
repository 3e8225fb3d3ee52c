/*
 * Keeps one licence-installation object and one redistribution generator for the whole process and
 * hands them out through read-only properties, so every caller of Installer or
 * RedistributionGenerator works on the same two instances.
 */
namespace DalreNia.MapSuite.ProductCenter
{
    internal static class MapSuiteFileLicenseActivator
    {
        /// <summary>
        /// Built once, when the class is first touched, and never replaced, because the field is
        /// readonly and has no setter.
        /// </summary>
        private static readonly MapSuiteFileLicenseInstallation installer = new MapSuiteFileLicenseInstallation();
        private static readonly IMapSuiteRedistributionGenerator redistributionGenerator = new MapSuiteRedistributionGenerator();

        public static MapSuiteFileLicenseInstallation Installer
        {
            get { return installer; }
        }

        public static IMapSuiteRedistributionGenerator RedistributionGenerator
        {
            get { return redistributionGenerator; }
        }
    }
}

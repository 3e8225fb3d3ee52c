namespace DalreNia.MapSuite.ProductCenter
{
    internal static class MapSuiteFileLicenseActivator
    {
        private static readonly MapSuiteFileLicenseInstallation installer = new MapSuiteFileLicenseInstallation();
        private static readonly IMapSutieRedistributionGenerator redistributionGenerator = new MapSutieRedistributionGenerator();

        public static MapSuiteFileLicenseInstallation Installer
        {
            get { return installer; }
        }

        public static IMapSutieRedistributionGenerator RedistributionGenerator
        {
            get { return redistributionGenerator; }
        }
    }
}

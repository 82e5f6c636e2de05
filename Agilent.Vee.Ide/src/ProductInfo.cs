namespace Agilent.Vee.VeerunInterop
{
    /// <summary>
    /// The product flavors the engine is started with (veerunApplyFlavor, appGetVeeFlavor).
    /// </summary>
    public static class Flavor
    {
        public const int VeeClassic = 1;
        public const int VeeRunOnly = 2;
        public const int VeeExpress = 5;
        public const int VeeStudent = 6;
    }

    /// <summary>
    /// Names and version of the product for each flavor, used for titles and settings folders.
    /// </summary>
    public static class ProductInfo
    {
        public const string ShortCompanyName = "Agilent";
        public const string MajorVersionString = "9.3";

        /// <summary>
        /// The product name without company and version, e.g. "VEE Pro"; it names the settings
        /// folder, so every flavor that is not listed shares the Pro name.
        /// </summary>
        public static string GetProductName(int flavor)
        {
            switch (flavor)
            {
                case Flavor.VeeRunOnly:
                    return "VEE Runtime";
                case Flavor.VeeExpress:
                    return "VEE Express";
                case Flavor.VeeStudent:
                    return "VEE Student";
                default:
                    return "VEE Pro";
            }
        }

        /// <summary>
        /// Company, product and version, e.g. "Agilent VEE Pro 9.3".
        /// </summary>
        public static string GetFullProductName(int flavor)
        {
            return string.Format("{0} {1} {2}", ShortCompanyName, GetProductName(flavor), MajorVersionString);
        }
    }

    /// <summary>
    /// The automation server mode the engine was started in (callserverGetServerMode).
    /// </summary>
    public enum ServerModeInfo
    {
        None = 0,
        Foreground = 1,
        Background = 2
    }
}

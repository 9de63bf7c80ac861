// Stand-in for the metaio AR SDK (a device's camera tracking, not rebuilt): it keeps the tracking
// configuration that it was given. The host plays the camera by showing a tracker's object.
namespace metaio
{
    public static class MetaioSDKUnity
    {
        /// <summary>The configuration loaded last.</summary>
        public static string trackingConfiguration { get; private set; }

        public static int setTrackingConfigurationFromAssets(string trackingConfigurationAssetPath)
        {
            trackingConfiguration = trackingConfigurationAssetPath;
            return 1;
        }
    }
}

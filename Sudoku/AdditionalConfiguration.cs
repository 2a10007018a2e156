namespace Sudoku
{
    /// <summary>
    /// Configurable settings for the software.
    /// </summary>
    public static class AdditionalConfiguration
    {
        /// <summary>
        /// The name of the platform under which this software version is sold.
        /// </summary>
        public static string Platform = "";

        /// <summary>
        /// Gets a value indicating whether the web interface for the seller should be displayed.
        /// </summary>
        public static bool HomepageVisible = true;

        /// <summary>
        /// Gets the url to the seller's site from which this software copy was bought.
        /// </summary>
        public static string SellerUrl = "";

        /// <summary>
        /// Field initializers run before this static constructor, so the values set here always
        /// replace the defaults above before any member is first read.
        /// </summary>
        static AdditionalConfiguration()
        {
            // e.g. "Google Play Store", "Over-the-Air", "Amazon AppStore",...
            Platform = "Pocketland";

            // Overrides the default of true, so the seller's web interface stays hidden.
            HomepageVisible = false;

            SellerUrl = "http://pocketland.de/30119";
        }
    }
}

/*
 * Collects the string identifiers the game passes to its backend, store, ad, social and tracking
 * integrations, grouped by service, with separate CI, staging and production values where a
 * service needs them. Everything is a compile-time constant except sbsGameId, the one place here
 * that picks an environment.
 */
namespace Alsanor.Futurama
{
    public static class ServiceConstant
    {
        /// <summary>
        /// Each public key is one unbroken string literal, so any whitespace or line break added
        /// inside would become part of the value; as const values they are copied into callers at
        /// compile time, so changing one needs the using code rebuilt.
        /// </summary>
        public const string
            SBS_ID_CI = "YOUR_SBS_ID_CI",
            SBS_ID_STAGING = "YOUR_SBS_ID_STAGING",
            SBS_ID_PRODUCTION = "YOUR_SBS_ID_PRODUCTION",
            SBS_PUBLIC_KEY_CI =
                "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAxsvhciZWCbN4WCT0nIWctUR7cuzW3EIeAkFrLusnMKY65fiYwzu7M4HHB6e8BRNQP9Kyp7+NNmfNPO+jCwhLrCm6RIVfP+ImxXGjRrDoiiN0RRnlLKYUIjLksN9xfzuJDXDpuEQRc8/ItKqIUeJRc24gG/f4NITlKnAGDXtmZtHBXtJiTHAnGL8Bc5LW2WzAZils4v/WGXIaP6VdN0UJm4lgZr4a2MQosqdsBjL0Yh3bebt84S7DBh0NkswSWglrZBwWjs4XfHFk+8heXTOheV2/ohHJw5OABkZPVC4pTqhPjSVmTpBXPkMPX7whneun80aZwN9vdJyuh0kW1laJCwIDAQAB",
            SBS_PUBLIC_KEY_STAGING =
                "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAvRiXxqtJk65MzejOvr+xw9D3AOMoHvAx0MV0jZJQHVJqI8V5tXJUrWDE2HG6NPqpcPt+Gct+VUWbRyb9okwjHrd0F8PVITW7C+q5WO41Kye7epb42AW+IA6ERlpZye5AUQCSR0/WbgoQXYeuzrRGn4pQGaXGECAGtCAlEPA5jowqBT7pbhl3AYkTqRiKrB83XfOF+7DIln87cuCdiW4z64U+u6SGtDvL8wzcRzEbNcym8IAgX/FOx/BqtFxuJLP1iOFVRBWzAeDPWbKS5SVZVXimgT9IXI5IU8Hb0Uqc6b9fdRtKT/Fav1FC3W+IkYixweGgVRC29cdYZFORET3p9wIDAQAB",
            SBS_PUBLIC_KEY_PRODUCTION =
                "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAx9QVHcN+a335SkWjSIe6NKuoOVIU1mfCheyw907ZVy7Y6dl9GouyQ5D22sraCoGRhxMlhKhcW527+a3OWEQ1bfq8iw8PKkGIYxLxU0eFNroaiu8y/u3xoa/E5y4Oqvij+hzRFMKKPwuqVg+vpJMiYzgWJEIIPztjtlZQfoXmyBecsxIUB+fWwPusBIjExL6apYanjk7UgfHlfTZ1cHaZC1yYnVfnuu5f8ywDn459cwgFFW7lj+qcI4JKkGxjO3Flu9EwXFQGeqSbIqKP75V1tBlw0JGC0M+/00jb9cAzaOvirioyWiWV1Y3urjInbU1dcTx6KdRVlLuoZCC7AGaNKQIDAQAB",
            GOOGLE_PLAY_STORE_PUBLIC_KEY = "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA2msoT+fvc3aZC0xPFEzjzwBSqgcaRTVK9AKJS1q/XPhSXdY+Tpxn295qGsDmLn0QPU/uLKES4yaQ01CBWSxLlUY8CQ1jNVo3sOLP1LgNnua5MyC60zS3/ogVwGE8iHGB9PZMv5YhvKh6yWqt8rWciLEu8d9DAOGdhW2SaD9qIP+sBEmY/h4Z1flIkKyy8OMjGAtzNINQ/fw/v5WkYhGI4rNtzG+LDRg3B+1yxwhQ056oD2PcNXpn6BHGlhuebHNcvVBYMTH3PARUKOD6gPJyRXXWMuAaAPNdS9MHk0o9Ua3lGx7+j0qwxBEMYeJIZRAOI8Pjf7ZXvQU8MI0T86CY4wIDAQAB",
            TRACKING_HOST = "fua.t.telemetry.example/w";

        /// <summary>
        /// Interstitial ad unit IDs are split by device class, phone versus tablet, for both normal
        /// and cross-linking interstitials; choosing between them is left to callers.
        /// </summary>
        public const string
            MOPUB_INTERSTITIAL_ADUNIT_ID_PHONE = "YOUR_MOPUB_INTERSTITIAL_ADUNIT_ID_PHONE",
            MOPUB_INTERSTITIAL_ADUNIT_ID_TABLET = "YOUR_MOPUB_INTERSTITIAL_ADUNIT_ID_TABLET",
            MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_PHONE = "YOUR_MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_PHONE",
            MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_TABLET = "YOUR_MOPUB_CROSSLINKING_INTERSTITIAL_ADUNIT_ID_TABLET";

        /// <summary>
        /// Bucket names for the key-value store; renaming one makes reads and writes use a
        /// different bucket name.
        /// </summary>
        public const string
            SBS_KV_BUCKET_USER_DATA = "userData",
            SBS_KV_BUCKET_COMMAND = "Command",
            SBS_KV_TWITCHER_FEED = "twitcherFeed";

        public const string
            FB_ID_CI = "YOUR_FB_APP_ID_CI",
            FB_ID_STAGING = "YOUR_FB_APP_ID_STAGING",
            FB_ID_PRODUCTION = "YOUR_FB_APP_ID_PRODUCTION",
            FB_API_VERSION = "v2.6";

        /// <summary>
        /// Test counterpart of TRACKING_HOST, kept in its own group.
        /// </summary>
        public const string
            TRACKING_HOST_TEST = "test.t.telemetry.example/w";

        /// <summary>
        /// Always returns the production ID, so the CI and staging IDs above are never selected by
        /// this getter, whatever the build.
        /// </summary>
        public static string sbsGameId
        {
            get { return SBS_ID_PRODUCTION; }
        }
    }
}

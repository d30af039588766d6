// Stand-in for the rate-us window package (AppAdvisory.VSRATE.RateUsManager): the window is a
// shown/hidden flag; rating opens this build's store page and the e-mail button a mailto: URL.
using UnityEngine;

namespace AppAdvisory.VSRATE
{
    public static class RateUsManager
    {
        /// <summary>A setting: where the feedback e-mail goes.</summary>
        public static string contactEmail = "support@example.com";
        static bool visible;

        public static void ShowRateUs(bool show) { visible = show; }
        public static bool RateUsIsVisible() { return visible; }
        public static void HideRateUsWindows() { visible = false; }

        public static void OpenRateUsURL()
        {
            Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
            visible = false;
        }

        public static void SendEmail()
        {
            Application.OpenURL("mailto:" + contactEmail + "?subject=" + System.Uri.EscapeDataString(Application.bundleIdentifier));
            visible = false;
        }
    }
}

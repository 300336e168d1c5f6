using System.Globalization;
using System.Threading;

namespace GenericList.Common.Culture
{
    /// <summary>
    /// Culture of GenericList.
    /// </summary>
    public class LbCultureInfo
    {
        /// <summary>
        /// Sets the culture and the UI culture of the current thread.
        /// </summary>
        /// <param name="lbCulture">culture name (e.g. "ja")</param>
        public static void SetThreadCulture(string lbCulture)
        {
            CultureInfo culture = CultureInfo.GetCultureInfo(lbCulture);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}

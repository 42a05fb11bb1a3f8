/*
 * Creates one HTTPProxySettings object on the first call and shows that same object again on each
 * later call.
 */
namespace BrinoTra.Types
{
    static public class HTTPProxyStatic
    {
        static HTTPProxySettings proxySettings;

        static public void ShowDialog()
        {
            if (proxySettings == null)
            {
                proxySettings = new HTTPProxySettings();
            }
            proxySettings.ShowDialog();
        }
    }
}

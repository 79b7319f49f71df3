/*
 * Commands for the browser: none, or set the user agent.
 */
namespace Obremex.Framework.Cloud
{
    public enum BrowserCmd
    {
        Nothing,
        SetUserAgent,
    }
}

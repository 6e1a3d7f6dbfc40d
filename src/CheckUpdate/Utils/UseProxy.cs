/*
 * Three proxy choices; NotUseProxy is zero and so the default.
 */
namespace CheckUpdate.Utils
{
    public enum UseProxy
    {
        NotUseProxy,
        UseDefaultProxy,
        UseProxy
    }
}

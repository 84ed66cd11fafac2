/*
 * Holds a process-wide FIPS mode flag as a plain static property; setting it calls nothing native.
 */
namespace OpenSSL.Core
{
    public static class FIPS
    {
        public static bool Enabled
        {
            get;
            set;
        }
    }
}

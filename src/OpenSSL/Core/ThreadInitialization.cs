namespace OpenSSL.Core
{
    /// <summary>
    /// Class for handling Thread initializations.  Client apps should
    /// call InitializeThreads before using threads and
    /// UninitializeThreads after.
    /// </summary>
    public class ThreadInitialization
    {
        /// <summary>
        /// Instances hold no state; all work is in the static methods.
        /// </summary>
        public ThreadInitialization()
        {
       
        }

        #region Methods

        /// <summary>
        /// Call once before any thread uses the library, and pair it with UninitializeThreads after
        /// those threads finish.
        /// </summary>
        public static void InitializeThreads()
        {
            OpenSSL.Core.Native.InitializeThreads();
        }

        public static void UninitializeThreads()
        {
            OpenSSL.Core.Native.UninitializeThreads();
        }

        #endregion
    }
}

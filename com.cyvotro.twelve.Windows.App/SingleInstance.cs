using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace com.cyvotro.twelve.Windows.App
{
    /// <summary>
    /// An application that runs once per user; a later start hands its command line to it.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// Keeps one instance per name and user, by a named mutex held while the instance runs.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex _mutex;

        /// <summary>
        /// Takes the mutex of the name; false when another instance of the name already holds it.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            bool createdNew;
            _mutex = new Mutex(true, MutexName(uniqueName), out createdNew);
            if (!createdNew)
            {
                _mutex.Dispose();
                _mutex = null;
            }
            return createdNew;
        }

        /// <summary>
        /// Whether an instance of the name runs for this user.
        /// </summary>
        public static bool InstanceExists(string uniqueName)
        {
            Mutex mutex;
            if (!Mutex.TryOpenExisting(MutexName(uniqueName), out mutex))
            {
                return false;
            }
            mutex.Dispose();
            return true;
        }

        /// <summary>
        /// Releases the mutex when the instance ends.
        /// </summary>
        public static void Cleanup()
        {
            if (_mutex == null) return;
            _mutex.ReleaseMutex();
            _mutex.Dispose();
            _mutex = null;
        }

        private static string MutexName(string uniqueName)
        {
            return uniqueName + ":" + Environment.UserName;
        }
    }
}

using System;
using System.Reflection;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// version and environment of the running program
    /// </summary>
    public static class CurrentEnvironment
    {
        /// <summary>
        /// version of the program's assemblies, which all share one version
        /// </summary>
        public static Version AssemblyVersion => Assembly.GetExecutingAssembly().GetName().Version;

        /// <summary>
        /// one line naming the program's version, the operating system, the runtime and the machine
        /// </summary>
        public static string CurrentEnvironmentInformation =>
            string.Format("twelve {0}, {1}, {2}bit, CLR {3}, {4}", AssemblyVersion, Environment.OSVersion, Environment.Is64BitProcess ? 64 : 32, Environment.Version, Environment.MachineName);
    }
}

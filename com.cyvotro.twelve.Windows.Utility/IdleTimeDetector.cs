using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace com.cyvotro.twelve.Windows.Utility
{
    /// <summary>
    /// reads the time since the last user input (Windows only: user32 GetLastInputInfo)
    /// </summary>
    public static class IdleTimeDetector
    {
        /// <summary>
        /// reads the time since the last keyboard or mouse input of the session
        /// </summary>
        /// <exception cref="Win32Exception">GetLastInputInfo failed</exception>
        /// <returns></returns>
        public static IdleTimeInfo GetIdleTimeInfo()
        {
            var info = new LastInputInfo { Size = (uint)Marshal.SizeOf(typeof(LastInputInfo)) };
            if (!GetLastInputInfo(ref info))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // Both are milliseconds since system start in 32 bits; the unsigned difference stays
            // right when the tick count wraps after 49.7 days.
            var idle = unchecked((uint)Environment.TickCount - info.Time);
            return new IdleTimeInfo(TimeSpan.FromMilliseconds(idle));
        }

        /// <summary>
        /// LASTINPUTINFO of user32
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct LastInputInfo
        {
            public uint Size;
            public uint Time;
        }

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool GetLastInputInfo(ref LastInputInfo info);
    }
}

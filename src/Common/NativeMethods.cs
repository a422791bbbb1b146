/*
 * Wraps two kernel32 platform invoke calls that return the current process and thread identifiers.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Xml.Serialization;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Common
{
    /// <summary>
    /// Native methods.
    /// </summary>
    static class NativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern uint GetCurrentProcessId();

        /// <summary>
        /// Returns the native Win32 thread identifier, not a managed thread ID.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern uint GetCurrentThreadId();
    }
}

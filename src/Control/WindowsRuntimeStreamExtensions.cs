/*
 * Returns the .NET Stream behind an input-stream value by casting it to PortingInputStream and
 * reading its InternalStream.
 */
using System.IO;

namespace Pelvitia.MyCloudBoard.Device.Desktop.Control
{
    public static class WindowsRuntimeStreamExtensions
    {
        public static Stream AsStreamForRead(this IInputStream windowsRuntimeStream)
        {
            PortingInputStream stream = windowsRuntimeStream as PortingInputStream;
            return stream.InternalStream;
        }
    }
}

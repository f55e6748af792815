// Stand-in for the .NET interop extensions between System.IO streams and the Windows Runtime's
// storage files and streams.
using System.Threading.Tasks;
using global::Windows.Storage;
using global::Windows.Storage.Streams;

namespace System.IO
{
    public static class WindowsRuntimeStreamExtensions
    {
        public static IInputStream AsInputStream(this Stream stream)
        {
            return new InputStreamOverStream(stream);
        }
    }

    public static class WindowsRuntimeStorageExtensions
    {
        /// <summary>
        /// Opens the file for reading.
        /// </summary>
        public static Task<Stream> OpenStreamForReadAsync(this IStorageFile windowsRuntimeFile)
        {
            return Task.FromResult<Stream>(File.OpenRead(windowsRuntimeFile.FullPath));
        }
    }
}

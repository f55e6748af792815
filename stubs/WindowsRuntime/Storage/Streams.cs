// Stand-in for the Windows Runtime: Windows.Storage.Streams' stream interfaces, the in-memory
// random access stream and the stream copy, over .NET streams.
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace Windows.Storage.Streams
{
    public interface IInputStream
    {
        /// <summary>
        /// The .NET stream read from (stand-in plumbing, not a Windows member).
        /// </summary>
        internal Stream Source { get; }
    }

    public interface IOutputStream
    {
        /// <summary>
        /// The .NET stream written to (stand-in plumbing, not a Windows member).
        /// </summary>
        internal Stream Target { get; }
    }

    public interface IRandomAccessStream : IInputStream, IOutputStream
    {
    }

    /// <summary>
    /// A random access stream held in memory: reads and writes share one position.
    /// </summary>
    public sealed class InMemoryRandomAccessStream : IRandomAccessStream
    {
        private readonly MemoryStream _stream = new MemoryStream();

        public void Seek(ulong position)
        {
            _stream.Position = (long)position;
        }

        Stream IInputStream.Source
        {
            get { return _stream; }
        }

        Stream IOutputStream.Target
        {
            get { return _stream; }
        }
    }

    /// <summary>
    /// The input stream that Stream.AsInputStream() hands back.
    /// </summary>
    internal sealed class InputStreamOverStream : IInputStream
    {
        private readonly Stream _stream;

        public InputStreamOverStream(Stream stream)
        {
            _stream = stream;
        }

        Stream IInputStream.Source
        {
            get { return _stream; }
        }
    }

    public static class RandomAccessStream
    {
        /// <summary>
        /// Copies the rest of the source into the destination at its position, which is left at
        /// the end of the copied data; answers the number of bytes copied.
        /// </summary>
        public static IAsyncOperation<ulong> CopyAsync(this IInputStream source, IOutputStream destination)
        {
            return AsyncInfo.Run(async token =>
            {
                long start = destination.Target.Position;
                await source.Source.CopyToAsync(destination.Target);
                return (ulong)(destination.Target.Position - start);
            });
        }
    }
}

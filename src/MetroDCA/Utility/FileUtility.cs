/*
 * Reads the whole text of a WinRT storage file into a string without blocking the caller.
 */
namespace Obrefen.Printers.Extensions.MetroDCA.Utility {
using System;
using System.IO;
using System.Threading.Tasks;

using Windows.Storage;

    internal class FileUtility {
        public async static Task<string> ReadAllText(StorageFile file) {
            Stream stream = await file.OpenStreamForReadAsync();
            using (var reader = new StreamReader(stream)) {
                Func<string> action = () => reader.ReadToEnd();

                // ReadToEnd blocks, so it runs on the thread pool; disposing the reader also
                // closes the stream.
                return await Task.Run(action);
            }
        }
    }
}

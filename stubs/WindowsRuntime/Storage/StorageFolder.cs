// Stand-in for the Windows Runtime: Windows.Storage's folders, files and FileIO over real files.
using System.IO;
using System.Threading.Tasks;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;

namespace Windows.Storage
{
    public enum CreationCollisionOption
    {
        OpenIfExists,
    }

    public interface IStorageFile
    {
        /// <summary>
        /// The file's full path on this machine (stand-in plumbing, not a Windows member).
        /// </summary>
        internal string FullPath { get; }
    }

    /// <summary>
    /// A folder on this machine.
    /// </summary>
    public sealed class StorageFolder
    {
        private readonly string _path;

        internal StorageFolder(string path)
        {
            _path = path;
        }

        /// <summary>
        /// The file at a path relative to this folder ('\' separates folders, as on Windows);
        /// FileNotFoundException when there is none.
        /// </summary>
        public IAsyncOperation<StorageFile> GetFileAsync(string name)
        {
            string path = Path.Combine(_path, name.Replace('\\', Path.DirectorySeparatorChar));
            return AsyncInfo.Run(token => File.Exists(path)
                ? Task.FromResult(new StorageFile(path))
                : Task.FromException<StorageFile>(new FileNotFoundException("The system cannot find the file specified.", path)));
        }

        /// <summary>
        /// Creates the file in this folder; with OpenIfExists an existing file is kept as it is.
        /// </summary>
        public IAsyncOperation<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            string path = Path.Combine(_path, desiredName);
            return AsyncInfo.Run(token =>
            {
                using (new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write))
                {
                }
                return Task.FromResult(new StorageFile(path));
            });
        }
    }

    /// <summary>
    /// A file on this machine.
    /// </summary>
    public sealed class StorageFile : IStorageFile
    {
        private readonly string _path;

        internal StorageFile(string path)
        {
            _path = path;
        }

        string IStorageFile.FullPath
        {
            get { return _path; }
        }
    }

    public static class FileIO
    {
        /// <summary>
        /// Appends the text to the file in UTF-8.
        /// </summary>
        public static IAsyncAction AppendTextAsync(IStorageFile file, string contents)
        {
            string path = file.FullPath;
            return AsyncInfo.Run(token => File.AppendAllTextAsync(path, contents));
        }
    }
}

// Stand-in for the Windows Runtime storage API (Windows.Storage): files and folders over System.IO.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Storage
{
    public enum FileAccessMode
    {
        Read = 0,
        ReadWrite = 1,
    }

    /// <summary>
    /// The platform enum also has GenerateUniqueName, FailIfExists and OpenIfExists; only
    /// ReplaceExisting is defined here.
    /// </summary>
    public enum CreationCollisionOption
    {
        ReplaceExisting = 1,
    }

    public sealed class StorageFolder
    {
        private StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public static IAsyncOperation<StorageFolder> GetFolderFromPathAsync(string path)
        {
            return Task.Run(() =>
            {
                if (!Directory.Exists(path))
                {
                    throw new FileNotFoundException("The system cannot find the folder specified.", path);
                }

                return new StorageFolder(System.IO.Path.GetFullPath(path));
            }).AsAsyncOperation();
        }

        public IAsyncOperation<StorageFile> GetFileAsync(string name)
        {
            return StorageFile.GetFileFromPathAsync(System.IO.Path.Combine(Path, name));
        }

        /// <summary>
        /// options is ignored: FileMode.Create always creates or empties the file, which is what
        /// ReplaceExisting does on the platform.
        /// </summary>
        public IAsyncOperation<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            string path = System.IO.Path.Combine(Path, desiredName);
            return Task.Run(() =>
            {
                using (new FileStream(path, FileMode.Create))
                {
                }

                return new StorageFile(path);
            }).AsAsyncOperation();
        }
    }

    public sealed class StorageFile
    {
        /// <summary>
        /// A fixed extension table takes the place of the system's registered file types, which the
        /// platform's ContentType reports.
        /// </summary>
        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".mp4", "video/mp4" },
            { ".wmv", "video/x-ms-wmv" },
            { ".wma", "audio/x-ms-wma" },
            { ".m4a", "audio/mp4" },
            { ".mp3", "audio/mpeg" },
            { ".png", "image/png" },
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" },
        };

        internal StorageFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        /// <summary>
        /// The MIME type named by the file's extension; application/octet-stream for any other.
        /// </summary>
        public string ContentType
        {
            get
            {
                string type;
                return ContentTypes.TryGetValue(System.IO.Path.GetExtension(Path), out type) ? type : "application/octet-stream";
            }
        }

        public static IAsyncOperation<StorageFile> GetFileFromPathAsync(string path)
        {
            return Task.Run(() =>
            {
                if (!File.Exists(path))
                {
                    throw new FileNotFoundException("The system cannot find the file specified.", path);
                }

                return new StorageFile(System.IO.Path.GetFullPath(path));
            }).AsAsyncOperation();
        }

        public IAsyncOperation<IRandomAccessStream> OpenAsync(FileAccessMode accessMode)
        {
            return Task.Run(() => (IRandomAccessStream)Open(accessMode)).AsAsyncOperation();
        }

        public IAsyncOperation<IRandomAccessStreamWithContentType> OpenReadAsync()
        {
            return Task.Run(() => (IRandomAccessStreamWithContentType)Open(FileAccessMode.Read)).AsAsyncOperation();
        }

        public IAsyncAction DeleteAsync()
        {
            return Task.Run(() =>
            {
                if (!File.Exists(Path))
                {
                    throw new FileNotFoundException("The system cannot find the file specified.", Path);
                }

                File.Delete(Path);
            }).AsAsyncAction();
        }

        private FileRandomAccessStream Open(FileAccessMode accessMode)
        {
            var stream = accessMode == FileAccessMode.Read
                ? new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)
                : new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite | FileShare.Delete);
            return new FileRandomAccessStream(stream, ContentType);
        }
    }
}

namespace Windows.Storage.Streams
{
    /// <summary>
    /// The platform interface also has Position, Seek, CloneStream, input and output stream getters
    /// and a settable Size; this stub has only a read-only Size.
    /// </summary>
    public interface IRandomAccessStream : IDisposable
    {
        ulong Size { get; }
    }

    public interface IRandomAccessStreamWithContentType : IRandomAccessStream
    {
        string ContentType { get; }
    }

    internal sealed class FileRandomAccessStream : IRandomAccessStreamWithContentType
    {
        internal readonly Stream Stream;

        internal FileRandomAccessStream(Stream stream, string contentType)
        {
            Stream = stream;
            ContentType = contentType;
        }

        public ulong Size
        {
            get { return (ulong)Stream.Length; }
        }

        public string ContentType { get; }

        public void Dispose()
        {
            Stream.Dispose();
        }
    }
}

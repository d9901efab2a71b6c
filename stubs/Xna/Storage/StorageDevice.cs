// Stand-in for the XNA Framework 3.1: a storage device is a folder ($XNA_STORAGE_ROOT, else ~/SavedGames/<program>).
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        readonly string root;

        internal StorageDevice()
        {
            root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SavedGames",
                                    Assembly.GetEntryAssembly().GetName().Name);
        }

        public bool IsConnected { get { return true; } }

        // A container is a subfolder named by the game, created on open.
        public StorageContainer OpenContainer(string titleName)
        {
            string path = Path.Combine(root, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        // Files are written straight to the folder: nothing to commit.
        public void Dispose()
        {
        }
    }
}

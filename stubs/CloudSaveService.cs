// Stand-in for Unity Gaming Services Cloud Save (the Unity.Services.CloudSave package): the player-files API
// that CloudSave calls. The real service is a server that is not available here; this stand-in is a plain
// in-memory store of named files for the running program, with their modification times.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Unity.Services.CloudSave
{
    public class FileItem
    {
        public string Key;
        public long Size;
        public DateTime Created;
        public DateTime Modified;
    }

    public class PlayerFilesService
    {
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        readonly Dictionary<string, FileItem> metadata = new Dictionary<string, FileItem>();

        public Task<List<FileItem>> ListAllAsync()
        {
            return Task.FromResult(metadata.Values.ToList());
        }

        public Task<FileItem> GetMetadataAsync(string key)
        {
            if (!metadata.TryGetValue(key, out FileItem item))
            {
                throw new KeyNotFoundException("No player file named " + key);
            }
            return Task.FromResult(item);
        }

        public Task SaveAsync(string key, byte[] bytes)
        {
            DateTime now = DateTime.UtcNow;
            files[key] = bytes;
            if (!metadata.TryGetValue(key, out FileItem item))
            {
                item = new FileItem { Key = key, Created = now };
                metadata[key] = item;
            }
            item.Size = bytes.Length;
            item.Modified = now;
            return Task.CompletedTask;
        }
    }

    public class FilesService
    {
        public PlayerFilesService Player { get; } = new PlayerFilesService();
    }

    public class CloudSaveService
    {
        public static CloudSaveService Instance { get; } = new CloudSaveService();

        public FilesService Files { get; } = new FilesService();
    }
}

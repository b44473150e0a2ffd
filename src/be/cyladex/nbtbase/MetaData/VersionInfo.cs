using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace be.cyladex.nbtbase.MetaData
{
    /// <summary>
    /// Identity of a project (UniqueIdentifier) and the version number of each of its files.
    /// The central unit's version.txt holds the identifier on its first line, then one line
    /// "type;version" per file, type being a FileVersionTypes name.
    /// </summary>
    public class VersionInfo
    {
        private readonly SortedDictionary<FileVersionTypes, long> _versions = new SortedDictionary<FileVersionTypes, long>();

        public Guid UniqueIdentifier { get; set; }

        public static VersionInfo CreateFromStream(Stream stream)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            var info = new VersionInfo();
            var reader = new StreamReader(stream);
            info.UniqueIdentifier = new Guid(reader.ReadLine().Trim());
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] parts = line.Split(';');
                FileVersionTypes type;
                long version;
                if (parts.Length == 2 && Enum.TryParse(parts[0].Trim(), true, out type) && long.TryParse(parts[1].Trim(), out version))
                    info._versions[type] = version;
            }
            return info;
        }

        public long GetFileVersion(FileVersionTypes type)
        {
            long version;
            return _versions.TryGetValue(type, out version) ? version : 0;
        }

        public void SetFileVersionInfo(FileVersionTypes type, int version)
        {
            _versions[type] = version;
        }

        /// <summary>
        /// The files for which the other info (the central unit's) is newer than this one; just
        /// FileType when the other is another project.
        /// </summary>
        public IList<FileVersionTypes> GetFileVersionTypsWithOldFileData(VersionInfo info)
        {
            if (info == null)
                return new List<FileVersionTypes>();
            if (info.UniqueIdentifier != UniqueIdentifier)
                return new List<FileVersionTypes> { FileVersionTypes.FileType };
            return info._versions.Where(x => x.Value > GetFileVersion(x.Key)).Select(x => x.Key).ToList();
        }

        /// <summary>
        /// Takes for each file the highest version of this info and the given ones.
        /// </summary>
        public void UpdateFileVersionNumbers(List<VersionInfo> infos)
        {
            foreach (var info in infos)
                foreach (var version in info._versions)
                    if (version.Value > GetFileVersion(version.Key))
                        _versions[version.Key] = version.Value;
        }

        public override bool Equals(object obj)
        {
            var other = obj as VersionInfo;
            return other != null && other.UniqueIdentifier == UniqueIdentifier
                && other._versions.Count == _versions.Count && !other._versions.Except(_versions).Any();
        }

        public override int GetHashCode()
        {
            return UniqueIdentifier.GetHashCode();
        }
    }
}

// Stand-in for the maker's RPAM library: the computers and recovery points that a backup storage
// folder holds, read from its index files (<computer>.sv2i).
namespace RPAM
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using Alvovio.GIR.MessageObjectProcessor;

    public interface IV2iImageInfo
    {
        string FilePath { get; }

        DateTime Time { get; }
    }

    public static class RecoveryPointAccessor
    {
        private static string lastLocation;

        /// <summary>The names of the .sv2i files in the folder, which is remembered.</summary>
        public static ArrayList GetComputersFromStorageLocation(string location)
        {
            lastLocation = location;
            if (!Directory.Exists(location))
            {
                return new ArrayList();
            }
            return new ArrayList(Directory.GetFiles(location, "*.sv2i").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).ToArray());
        }

        /// <summary>The images that the computer's index lists, in the folder last listed, else in GIR_STORAGE.</summary>
        public static IV2iImageInfo[] GetRecoveryPoints(string computerName)
        {
            foreach (string folder in new[] { lastLocation, Environment.GetEnvironmentVariable("GIR_STORAGE") })
            {
                string index = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, computerName + ".sv2i");
                if (index != null && File.Exists(index))
                {
                    var images = Sv2iFile.ReadIndex(index);
                    if (images == null)
                    {
                        throw new COMException("The index file is corrupt: " + index);
                    }
                    return images.Select(i => (IV2iImageInfo)new ImageInfo(i.Value, i.Key)).ToArray();
                }
            }
            throw new COMException("No index file for " + computerName);
        }

        private class ImageInfo : IV2iImageInfo
        {
            public ImageInfo(string filePath, DateTime time)
            {
                this.FilePath = filePath;
                this.Time = time;
            }

            public string FilePath { get; private set; }

            public DateTime Time { get; private set; }
        }
    }
}

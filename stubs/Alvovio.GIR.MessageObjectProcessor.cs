// Stand-in for the maker's backup engine objects (Alvovio.GIR.MessageObjectProcessor): index
// files (.sv2i) and volume images (.v2i, zip archives), in the formats README.md describes.
namespace Alvovio.GIR.MessageObjectProcessor
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using Alvovio.GIR.GIRObjects;

    public enum CurrentState
    {
        MountingVolumes,
        RepairingStore,
        OpeningStore,
        OpenedStore,
        Cancelling,
        LoadingMailboxList,
        LoadedMailboxList,
        LoadingMailboxContent,
        LoadedMailboxContent,
        LoadingDocument,
        LoadedDocument,
        LoadingRecoveryPointFolder,
        LoadedRecoveryPointFolder,
        Searching,
        SearchComplete,
        Idle,
        RecoveryPointFolderLoadFailed
    }

    public delegate void StateChangeCallback(CurrentState currentState);

    public delegate void StateChangeMessageCallback(CurrentState currentState, string message);

    /// <summary>Asks for the password of a protected image; an empty answer refuses it.</summary>
    public delegate string PasswordCallback(V2iFile image);

    /// <summary>Writes the debug log, a file in the temp folder.</summary>
    public static class DebugController
    {
        private static readonly object logLock = new object();
        private static string logFile = Path.Combine(Path.GetTempPath(), "GranularRestore.debug.log");

        public static void InitDebugging(string prefix)
        {
            logFile = Path.Combine(Path.GetTempPath(), prefix + "GranularRestore.debug.log");
        }

        public static void OutputDebugInfo(string message)
        {
            lock (logLock)
            {
                try
                {
                    File.AppendAllText(logFile, message + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }

        public static void WriteAppEventLog(EventLogEntryType type, string source, int eventId, string message)
        {
            OutputDebugInfo(string.Format("{0} {1} ({2}): {3}", type, source, eventId, message));
        }

        public static void StopDebugging()
        {
        }
    }

    public class GlobalSettings
    {
        private static readonly GlobalSettings instance = new GlobalSettings();
        private static readonly string temporaryPath = Path.Combine(Path.GetTempPath(), "GranularRestore.tmp");
        private ProductInfo productInfo;

        public static GlobalSettings Instance
        {
            get { return instance; }
        }

        /// <summary>Read from the attributes of the program's assembly, the first one that asks.</summary>
        public ProductInfo ProductInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.productInfo == null)
                {
                    this.productInfo = new ProductInfo(Assembly.GetCallingAssembly());
                }
                return this.productInfo;
            }
        }

        public string RecoveryPointPath { get; set; }

        public string TemporaryDirectory
        {
            get
            {
                Directory.CreateDirectory(temporaryPath);
                return temporaryPath;
            }
        }

        /// <summary>False when the folder or something in it cannot be deleted.</summary>
        public bool RemoveTemporaryDirectory()
        {
            try
            {
                if (Directory.Exists(temporaryPath))
                {
                    Directory.Delete(temporaryPath, true);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }

    /// <summary>An index file: one line a volume image, "yyyy-MM-dd HH:mm:ss|image path".</summary>
    public class Sv2iFile
    {
        public enum ErrorCode
        {
            NoError,
            FileNotFound,
            FileCorruptError
        }

        private readonly string path;

        public Sv2iFile(string path)
        {
            this.path = path;
        }

        internal List<KeyValuePair<DateTime, string>> Images { get; private set; }

        public ErrorCode Initialize()
        {
            if (!File.Exists(this.path))
            {
                return ErrorCode.FileNotFound;
            }

            List<KeyValuePair<DateTime, string>> images = ReadIndex(this.path);
            if (images == null)
            {
                return ErrorCode.FileCorruptError;
            }
            this.Images = images;
            return ErrorCode.NoError;
        }

        /// <summary>The images of an index with their times; null when a line does not parse.</summary>
        internal static List<KeyValuePair<DateTime, string>> ReadIndex(string indexPath)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(indexPath));
            List<KeyValuePair<DateTime, string>> images = new List<KeyValuePair<DateTime, string>>();
            foreach (string line in File.ReadAllLines(indexPath, Encoding.UTF8))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                string[] parts = line.Split('|');
                DateTime time;
                if (parts.Length != 2 || parts[1].Trim().Length == 0 ||
                    !DateTime.TryParseExact(parts[0].Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    return null;
                }
                images.Add(new KeyValuePair<DateTime, string>(time, Path.Combine(folder, parts[1].Trim())));
            }
            return images;
        }
    }

    /// <summary>The recovery points of an index, newest first.</summary>
    public class RecoveryPointFolder : List<RecoveryPoint>
    {
        public enum ErrorCode
        {
            NoError,
            BackupInProgress,
            DriveNotReady
        }

        internal RecoveryPoint DefaultRecoveryPoint { get; private set; }

        public ErrorCode Initialize(Sv2iFile sv2iFile, PasswordCallback passwordCallback)
        {
            return this.Initialize(sv2iFile.Images, passwordCallback);
        }

        public ErrorCode Initialize(RPAM.IV2iImageInfo[] images, PasswordCallback passwordCallback)
        {
            return this.Initialize(images.Select(i => new KeyValuePair<DateTime, string>(i.Time, i.FilePath)), passwordCallback);
        }

        public void SetDefaultRecoveryPoint(int index)
        {
            this.DefaultRecoveryPoint = this[index];
        }

        private ErrorCode Initialize(IEnumerable<KeyValuePair<DateTime, string>> images, PasswordCallback passwordCallback)
        {
            this.Clear();
            List<KeyValuePair<DateTime, string>> found = new List<KeyValuePair<DateTime, string>>();
            foreach (KeyValuePair<DateTime, string> image in images)
            {
                if (!Directory.Exists(Path.GetDirectoryName(image.Value)))
                {
                    return ErrorCode.DriveNotReady;
                }
                if (!File.Exists(image.Value))
                {
                    continue;
                }
                try
                {
                    ZipFile.OpenRead(image.Value).Dispose();
                }
                catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is UnauthorizedAccessException)
                {
                    return ErrorCode.BackupInProgress;
                }
                found.Add(image);
            }

            foreach (IGrouping<DateTime, KeyValuePair<DateTime, string>> group in found.GroupBy(i => i.Key).OrderByDescending(g => g.Key))
            {
                RecoveryPoint point = new RecoveryPoint(group.Key);
                foreach (KeyValuePair<DateTime, string> image in group)
                {
                    V2iFile file = new V2iFile(image.Value);
                    if (file.IsProtected && string.IsNullOrEmpty(passwordCallback(file)))
                    {
                        point = null;
                        break;
                    }
                    point.V2iFileList.Add(file);
                }
                if (point != null)
                {
                    this.Add(point);
                }
            }
            return ErrorCode.NoError;
        }
    }

    /// <summary>The images of one backup time. Mounting opens their archives for the views.</summary>
    public class RecoveryPoint
    {
        private readonly List<V2iFile> files = new List<V2iFile>();

        internal RecoveryPoint(DateTime time)
        {
            this.Time = time;
        }

        public List<V2iFile> V2iFileList
        {
            get { return this.files; }
        }

        public bool IsSelected { get; set; }

        internal DateTime Time { get; private set; }

        internal void Mount()
        {
            foreach (V2iFile file in this.files)
            {
                if (file.Archive == null)
                {
                    file.Archive = ZipFile.OpenRead(file.Name);
                }
            }
            this.IsSelected = true;
        }

        public void DismountAll()
        {
            foreach (V2iFile file in this.files)
            {
                if (file.Archive != null)
                {
                    file.Archive.Dispose();
                    file.Archive = null;
                }
            }
        }

        /// <summary>The files of the mounted images, with the image each one is in.</summary>
        internal IEnumerable<KeyValuePair<V2iFile, ZipArchiveEntry>> Entries(string prefix)
        {
            foreach (V2iFile file in this.files)
            {
                foreach (ZipArchiveEntry entry in file.Archive.Entries)
                {
                    if (entry.Name.Length > 0 && entry.FullName != V2iFile.PasswordEntry &&
                        entry.FullName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        yield return new KeyValuePair<V2iFile, ZipArchiveEntry>(file, entry);
                    }
                }
            }
        }

        public override string ToString()
        {
            return this.Time.ToString("G", CultureInfo.CurrentCulture);
        }
    }

    /// <summary>A volume image. An entry ".password" holds the SHA-256 (hex) of its password.</summary>
    public class V2iFile
    {
        internal const string PasswordEntry = ".password";
        private readonly string passwordHash;

        internal V2iFile(string name)
        {
            this.Name = name;
            using (ZipArchive archive = ZipFile.OpenRead(name))
            {
                ZipArchiveEntry entry = archive.GetEntry(PasswordEntry);
                if (entry != null)
                {
                    using (StreamReader reader = new StreamReader(entry.Open()))
                    {
                        this.passwordHash = reader.ReadToEnd().Trim();
                    }
                }
            }
        }

        public string Name { get; private set; }

        internal bool IsProtected
        {
            get { return this.passwordHash != null; }
        }

        internal ZipArchive Archive { get; set; }

        public bool VerifyPassword(string password)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
                string hex = BitConverter.ToString(hash).Replace("-", string.Empty);
                return string.Equals(hex, this.passwordHash, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}

/*
 * Builds throwaway test data in a unique folder under the system temp directory: plain-text mail
 * messages, zip-based volume images with per-entry timestamps and an optional password hash, and
 * index files that list images by time. Tests create a Fixture in a using block and build their
 * files through it. Dispose then removes the whole folder with everything in it.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace GranularRestore.Tests
{
    /// <summary>Index files and volume images in the formats that README.md describes, in a folder of the test's own.</summary>
    internal sealed class Fixture : IDisposable
    {
        public Fixture()
        {
            // The "N" format gives 32 hex digits without dashes, so each test gets its own folder
            // under gir-tests.
            this.Folder = Path.Combine(Path.GetTempPath(), "gir-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Folder);
        }

        public string Folder { get; private set; }

        public static string Eml(string from, string subject, string body)
        {
            // Header lines end in CRLF, and an empty line separates the headers from the body, as
            // in an RFC 822 message.
            return "From: " + from + "\r\nSubject: " + subject + "\r\nDate: Mon, 1 Dec 2026 10:00:00 +0000\r\n\r\n" + body + "\r\n";
        }

        /// <summary>An image holding name/content pairs, all modified at the given time.</summary>
        public string Image(string name, DateTime modified, string password, params string[] entries)
        {
            string path = Path.Combine(this.Folder, name);
            using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // Entries come in name/content pairs, so ("docs/a.txt", "one") yields one entry
                // holding three bytes.
                for (int i = 0; i < entries.Length; i += 2)
                {
                    ZipArchiveEntry entry = archive.CreateEntry(entries[i]);
                    entry.LastWriteTime = modified;
                    using (StreamWriter writer = new StreamWriter(entry.Open()))
                    {
                        writer.Write(entries[i + 1]);
                    }
                }
                if (password != null)
                {
                    using (SHA256 sha = SHA256.Create())
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(".password").Open()))
                    {
                        // BitConverter gives uppercase hex pairs joined by dashes; dropping the
                        // dashes leaves the 64-character SHA-256 digest of the UTF-8 password.
                        writer.Write(BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", string.Empty));
                    }
                }
            }
            return path;
        }

        /// <summary>An index whose lines are "yyyy-MM-dd HH:mm:ss|image".</summary>
        public string Index(string computer, params string[] lines)
        {
            string path = Path.Combine(this.Folder, computer + ".sv2i");
            File.WriteAllLines(path, lines);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(this.Folder, true);
        }
    }
}

/*
 * Zip round-trip tests. Each instance creates a GUID-named relative folder holding a.txt and
 * b.txt, and Dispose deletes it recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Robot.Tests
{
    public class ZipOperTests : IDisposable
    {
        /// <summary>
        /// The GUID keeps folders from different test instances apart under the current directory.
        /// </summary>
        private readonly string root = Guid.NewGuid().ToString();
        private readonly string input;
        private readonly ZipOper zip = new ZipOper();

        public ZipOperTests()
        {
            // The trailing separator lets file paths be built by plain concatenation, as in input
            // + "a.txt".
            input = Path.Combine(root, "in") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(input);
            File.WriteAllText(input + "a.txt", "hello");
            File.WriteAllText(input + "b.txt", "zip world");
        }

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        private string NewFolder(string name)
        {
            return Directory.CreateDirectory(Path.Combine(root, name)).FullName;
        }

        [Fact]
        public void PacksAFolderAndUnpacksIt()
        {
            // An empty name list packs every file in the folder.
            string all = zip.DirectoryToZip(input, Path.Combine(root, "zips"), "");
            string outGuid = NewFolder("guid");
            // Without the fourth argument, each extracted name is prefixed with a 36-character
            // GUID, so "a.txt" becomes 41 characters; the list ends with a comma.
            string[] names = zip.ZipToFile(all, outGuid, 5).TrimEnd(',').Split(',');
            Assert.Equal(2, names.Length);
            foreach (string name in names)
            {
                Assert.Equal(36 + 5, name.Length);
                // Removing the first 36 characters recovers the source file name.
                Assert.Equal(File.ReadAllText(input + name.Substring(36)), File.ReadAllText(Path.Combine(outGuid, name)));
            }

            string named = zip.DirectoryToZip(input, Path.Combine(root, "zips"), "b.txt,a.txt");
            string outPlain = NewFolder("plain");
            // With false the names stay as given, in the order listed when packing.
            Assert.Equal("b.txt,a.txt,", zip.ZipToFile(named, outPlain, 5, false));
            Assert.Equal("zip world", File.ReadAllText(Path.Combine(outPlain, "b.txt")));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(outPlain, "a.txt")));
        }

        [Fact]
        public void PacksOneFileUnderAnEntryName()
        {
            string zipPath = Path.Combine(root, "one.zip");
            // The file is stored under the entry name renamed.txt, not under a.txt.
            zip.FileToZip(input + "a.txt", zipPath, "renamed.txt");
            string output = NewFolder("one");
            Assert.Equal("renamed.txt,", zip.ZipToFile(zipPath, output, 100, false));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(output, "renamed.txt")));
        }

        [Fact]
        public void ZipBytesToAndFromAFile()
        {
            // The missing path is left out of the archive, so only a.txt comes back when it is
            // unzipped below.
            byte[] bytes = ZipOper.ZipFiles(new List<string> { input + "a.txt", input + "missing.txt" });
            // GetByteToZip is handed root, so the DownPic subfolder is created beforehand.
            NewFolder("DownPic");
            string saved = zip.GetByteToZip(bytes, root + Path.DirectorySeparatorChar);
            // Reading the saved archive back returns exactly the bytes that were written.
            Assert.Equal(bytes, zip.GetZipToByte(saved));

            string output = NewFolder("bytes");
            Assert.Equal("a.txt,", zip.ZipToFile(saved, output, 100, false));
            Assert.Equal("hello", File.ReadAllText(Path.Combine(output, "a.txt")));
        }
    }
}

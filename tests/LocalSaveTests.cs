/*
 * Tests LocalSave.saveImage in fresh temp folders: time-stamped PNG names with numbered clashes,
 * PNG content, and refusal of a missing folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using Xunit;

namespace GameNow.Tests
{
    public class LocalSaveTests
    {
        private static string NewFolder()
        {
            // A new GUID-named folder per call keeps tests from seeing each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "gamenow-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SavesPngsNamedByTimeAndNumbersClashes()
        {
            string folder, stamp;
            // All three saves must fall in one second to share a stamp; if the clock moved on, the
            // loop retries in a new folder.
            do
            {
                folder = NewFolder();
                stamp = DateTime.Now.ToString("yyyy-MM-dd_HHmmss");
                LocalSave.saveImage(Images.Filled(4, 3, Color.Red), folder);
                // A trailing separator must reach the same folder and continue the same clash
                // numbering.
                LocalSave.saveImage(Images.Filled(4, 3, Color.Red), folder + Path.DirectorySeparatorChar);
                LocalSave.saveImage(Images.Filled(4, 3, Color.Red), folder);
            } while (stamp != DateTime.Now.ToString("yyyy-MM-dd_HHmmss"));

            // Ordinal order puts '(' before '.', so the numbered copies list before the plain
            // name.
            string[] files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
            string name = "img_" + stamp;
            Assert.Equal(new[] { name + "(1).png", name + "(2).png", name + ".png" }, files);
            byte[] head = File.ReadAllBytes(Path.Combine(folder, name + ".png")).Take(4).ToArray();
            // The first file written must start with the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, head);
        }

        [Fact]
        public void MissingFolderThrowsAndWritesNothing()
        {
            string folder = NewFolder();
            Assert.Throws<NuuException>(() => LocalSave.saveImage(Images.Filled(2, 2, Color.Red), Path.Combine(folder, "missing")));
            // The parent must stay empty, so not even the missing folder is created.
            Assert.Empty(Directory.GetFileSystemEntries(folder));
        }
    }
}

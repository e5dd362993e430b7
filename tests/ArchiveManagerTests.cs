/*
 * Tests ArchiveManager's export and import against archives that WriteArchive builds on disk, with
 * each test working in fresh temp folders from NewFolder. Export is expected to write one file per
 * non-empty slot, named by StartId plus the slot index in hex. Import is expected to rebuild the
 * archive from such files, leave gaps as empty slots, ignore names outside the archive's id range
 * and leave no ".new" file behind. When two names give the same id, import must fail and leave the
 * archive's bytes untouched.
 */
using System;
using System.IO;
using System.Linq;
using POQResourceManager;
using Xunit;

namespace POQResourceManager.Tests
{
    public class ArchiveManagerTests
    {
        /// <summary>
        /// Each call makes a uniquely named folder under the temp path, so tests never share files;
        /// the folders are not deleted afterwards.
        /// </summary>
        internal static String NewFolder()
        {
            String folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes an archive in the layout ArchiveManager reads; a null entry is an empty slot.
        /// </summary>
        internal static void WriteArchive(String fileName, params Byte[][] entries)
        {
            // Layout: 0x10 zero bytes, then the entry count as an Int32 at offset 0x10, then zero
            // padding up to 0x100, then one 8-byte (offset, length) pair per entry, then the data
            // of the non-null entries back to back.
            using (BinaryWriter bw = new BinaryWriter(File.Create(fileName)))
            {
                bw.Write(new Byte[0x10]);
                bw.Write(entries.Length);
                bw.Write(new Byte[0x100 - 0x14]);

                // Data begins right after the table. For example, the entries {1,2}, null, {3}, {}
                // put the data at 0x120 and give the pairs (0x120,2), (0,0), (0x122,1), (0x123,0).
                Int32 position = 0x100 + entries.Length * 8;
                foreach (Byte[] entry in entries)
                {
                    bw.Write(entry == null ? 0 : position);
                    bw.Write(entry == null ? 0 : entry.Length);
                    position += entry == null ? 0 : entry.Length;
                }

                // A null entry wrote a zero pair above and adds no bytes here, so the running
                // offsets line up with the data of the non-null entries in order.
                foreach (Byte[] entry in entries.Where(e => e != null))
                {
                    bw.Write(entry);
                }
            }
        }

        private static String[] Names(String folder)
        {
            // The names are sorted so that the assertions do not depend on the order in which the
            // directory is enumerated.
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void Export_WritesOneHexNamedFilePerEntry_AndNoneForEmptySlots()
        {
            String folder = NewFolder();
            String output = NewFolder();
            ArchiveInformation information = new ArchiveInformation { FileName = Path.Combine(folder, "a.lib"), StartId = 0x80000 };
            WriteArchive(information.FileName, new Byte[] { 1, 2 }, null, new Byte[] { 3 }, new Byte[0]);

            ArchiveManager.Export(information, output);

            // Slot 1 is null and slot 3 has zero length, so neither gives a file. Names are
            // StartId plus the slot index in hex with no prefix, so 0x80000 + 2 gives "80002.dat".
            Assert.Equal(new[] { "80000.dat", "80002.dat" }, Names(output));
            Assert.Equal(new Byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(output, "80000.dat")));
            Assert.Equal(new Byte[] { 3 }, File.ReadAllBytes(Path.Combine(output, "80002.dat")));
        }

        [Fact]
        public void Import_RebuildsArchive_WithGapsAsEmptySlots_AndSkipsForeignNames()
        {
            String folder = NewFolder();
            String input = NewFolder();
            String output = NewFolder();
            ArchiveInformation information = new ArchiveInformation { FileName = Path.Combine(folder, "a.lib"), StartId = 0x80000 };
            WriteArchive(information.FileName, new Byte[] { 9 });
            File.WriteAllBytes(Path.Combine(input, "80000.dat"), new Byte[] { 1, 2 });
            File.WriteAllBytes(Path.Combine(input, "80002.dat"), new Byte[] { 3, 4, 5 });
            // 7FFFF lies below StartId, C0000 equals StartId + 0x40000, and "readme" is not hex,
            // so the test expects all three of these files to be ignored.
            File.WriteAllBytes(Path.Combine(input, "7FFFF.dat"), new Byte[] { 6 });
            File.WriteAllBytes(Path.Combine(input, "C0000.dat"), new Byte[] { 7 });
            File.WriteAllBytes(Path.Combine(input, "readme.dat"), new Byte[] { 8 });

            ArchiveManager.Import(information, input);

            // The highest id, 80002, gives three slots; slot 1 has no file and stays empty, and
            // the archive's old single entry is replaced.
            Assert.Equal(3, ArchiveManager.GetFileCount(information));
            Assert.False(File.Exists(information.FileName + ".new"));
            ArchiveManager.Export(information, output);
            Assert.Equal(new[] { "80000.dat", "80002.dat" }, Names(output));
            Assert.Equal(new Byte[] { 1, 2 }, File.ReadAllBytes(Path.Combine(output, "80000.dat")));
            Assert.Equal(new Byte[] { 3, 4, 5 }, File.ReadAllBytes(Path.Combine(output, "80002.dat")));
        }

        [Fact]
        public void Import_NoFileInRange_WritesArchiveAndLeavesNoNewFile()
        {
            String folder = NewFolder();
            ArchiveInformation information = new ArchiveInformation { FileName = Path.Combine(folder, "a.lib"), StartId = 0x80000 };
            WriteArchive(information.FileName, new Byte[] { 9 });

            // With an empty input folder the import still completes, and the archive keeps its
            // single slot.
            ArchiveManager.Import(information, NewFolder());

            Assert.Equal(1, ArchiveManager.GetFileCount(information));
            Assert.False(File.Exists(information.FileName + ".new"));
        }

        [Fact]
        public void Import_TwoNamesWithOneId_FailsAndLeavesArchiveAsItWas()
        {
            String folder = NewFolder();
            String input = NewFolder();
            ArchiveInformation information = new ArchiveInformation { FileName = Path.Combine(folder, "a.lib"), StartId = 0 };
            WriteArchive(information.FileName, new Byte[] { 9 });
            Byte[] original = File.ReadAllBytes(information.FileName);
            // "5" and "05" both give id 5, which Import must reject with an ArgumentException
            // before it changes the archive, as the byte comparison below checks.
            File.WriteAllBytes(Path.Combine(input, "5.dat"), new Byte[] { 1 });
            File.WriteAllBytes(Path.Combine(input, "05.dat"), new Byte[] { 2 });

            Assert.ThrowsAny<ArgumentException>(() => ArchiveManager.Import(information, input));

            Assert.Equal(original, File.ReadAllBytes(information.FileName));
        }
    }
}

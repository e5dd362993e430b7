/*
 * Reads and rebuilds a .lib archive whose header holds an entry count at offset 0x10 and, from
 * 0x100, one 8-byte entry per resource giving its start offset and length. Export walks that table
 * and writes each non-empty entry to its own hex-named file. Import does the reverse: it gathers
 * hex-named .dat files, writes a new archive beside the old one, and then replaces the old one.
 * Ids are StartId plus the table index, so both directions need the same StartId for names to
 * round-trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Globalization;

namespace POQResourceManager
{
    public static class ArchiveManager
    {
        #region Methods (3) 

        // Public Methods (3) 

        public static Int32 GetFileCount(ArchiveInformation information)
        {
            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(information.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                using (var br = new BinaryReader(fileStream))
                {
                    // The reader now owns the stream, so the finally block disposes it only if the
                    // reader's constructor threw.
                    fileStream = null;

                    br.BaseStream.Seek(0x10, SeekOrigin.Begin);
                    return br.ReadInt32();
                }
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        public static void Export(ArchiveInformation information, String folderName)
        {
            FileStream fileStream = null;

            try
            {
                fileStream = new FileStream(information.FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                using (var br = new BinaryReader(fileStream))
                {
                    fileStream = null;
                    br.BaseStream.Seek(0x10, SeekOrigin.Begin);
                    Int32 count = br.ReadInt32();

                    Int32[] positions = new Int32[count];
                    Int32[] lengths = new Int32[count];

                    // The whole table is read before any data, so the later seeks can jump to
                    // entries in any order.
                    br.BaseStream.Seek(0x100, SeekOrigin.Begin);
                    for (Int32 i = 0; i < count; i++)
                    {
                        positions[i] = br.ReadInt32();
                        lengths[i] = br.ReadInt32();
                    }

                    for (Int32 i = 0; i < count; i++)
                    {
                        Int32 position = positions[i];
                        Int32 length = lengths[i];

                        // A zero position or length marks an empty slot that gets no output file,
                        // so the exported names can have gaps.
                        if (position == 0 || length == 0)
                        {
                            continue;
                        }

                        br.BaseStream.Seek(position, SeekOrigin.Begin);
                        Byte[] content = br.ReadBytes(length);

                        // For example, StartId 262144 and i = 5 give 262149, which is written as
                        // 40005.dat.
                        String outputFileName = Path.Combine(folderName, (information.StartId + i).ToString("X", CultureInfo.InvariantCulture) + ".dat");
                        File.WriteAllBytes(outputFileName, content);

                        Thread.Sleep(0);
                    }
                }
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }
        }

        public static void Import(ArchiveInformation information, String folderName)
        {
            // This fixed 16-byte signature, the 4-byte count and 236 zero bytes together fill
            // exactly the 0x100 bytes before the table.
            Byte[] header = new Byte[16] { 0x4C, 0x69, 0x62, 0x20, 0x31, 0x2E, 0x30, 0x31, 0x00, 0xCC, 0xCC, 0xCC, 0xCC, 0xCC, 0xCC, 0xCC };

            String sourceFile = information.FileName;
            String targetFile = information.FileName + ".new";

            Dictionary<Int32, String> resourceFiles = new Dictionary<Int32, String>();
            // Because this starts at StartId, an empty folder still gives a count of 1, with one
            // empty slot.
            Int32 maxId = information.StartId;
            foreach (String extractedFileName in Directory.GetFiles(folderName, "*.dat", SearchOption.TopDirectoryOnly))
            {
                String idString = Path.GetFileNameWithoutExtension(extractedFileName);
                Int32 id;

                // Only names that parse as hex and fall in [StartId, StartId + 0x40000) are kept;
                // the rest are ignored. Two names that parse to the same id, such as 5.dat and
                // 05.dat, make Add throw.
                if (Int32.TryParse(idString, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out id) &&
                    id >= information.StartId && id < information.StartId + 0x40000)
                {
                    resourceFiles.Add(id - information.StartId, extractedFileName);
                    maxId = Math.Max(maxId, id);
                }
            }

            FileStream fileStream = null;
            try
            {
                fileStream = new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None);

                Int32 fileCount = maxId - information.StartId + 1;

                // Data starts right after the table; for example, three entries put the first
                // resource at 0x100 + 24 = 0x118.
                Int32 position = 0x100 + fileCount * 8;
                Byte[] emptyHeader = new Byte[position];

                using (var bw = new BinaryWriter(fileStream))
                {
                    fileStream = null;
                    // Write an empty header
                    bw.Write(emptyHeader);

                    Int32[] positions = new Int32[fileCount];
                    Int32[] lengths = new Int32[fileCount];

                    // Write files
                    for (Int32 i = 0; i < fileCount; i++)
                    {
                        // Missing ids get a zero position and length, which Export reads back as
                        // an empty slot.
                        if (!resourceFiles.ContainsKey(i))
                        {
                            positions[i] = 0;
                            lengths[i] = 0;
                            continue;
                        }

                        Byte[] fileContent = File.ReadAllBytes(resourceFiles[i]);
                        positions[i] = position;
                        lengths[i] = fileContent.Length;

                        position += fileContent.Length;
                        bw.Write(fileContent);

                        Thread.Sleep(0);
                    }

                    // Write data
                    bw.BaseStream.Seek(0, SeekOrigin.Begin);
                    // The header and table are written last, after seeking back to 0, because the
                    // offsets are known only once every resource has been written.
                    bw.Write(header);
                    bw.Write(fileCount);
                    bw.Write(new Byte[236]);

                    for (Int32 i = 0; i < fileCount; i++)
                    {
                        bw.Write(positions[i]);
                        bw.Write(lengths[i]);
                    }
                }
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
            }

            // If anything above throws, this delete is never reached and the original archive
            // stays in place.
            File.Delete(sourceFile);
            File.Move(targetFile, sourceFile);
        }

        #endregion Methods 
    }
}

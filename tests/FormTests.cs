/*
 * Drives Form1 through its named controls to check two things: loading a game folder reads
 * Res/Combination.ini into one ArchiveInformation per section, and selecting an archive enables
 * export and import only when its .lib file exists. NewGameFolder builds the folder with a plain
 * or scrambled ini file and either line ending. Load fills the folder text box and clicks the load
 * button while a timer closes any other forms that open.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using POQResourceManager;
using Xunit;

namespace POQResourceManager.Tests
{
    public class FormTests
    {
        /// <summary>
        /// The file has two sections. Going by the assertions below, each section's first key names
        /// the .lib file under Res and its second key gives StartId.
        /// </summary>
        private const String Ini = "[Alpha]\n标识=Alpha\n最小值=0\n最大值=262144\n[Beta]\n标识=Beta\n最小值=524288\n最大值=262144\n";

        private static String NewGameFolder(Boolean scrambled, String lineEnd = "\n")
        {
            String folder = ArchiveManagerTests.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "Res"));
            File.WriteAllBytes(Path.Combine(folder, "POQ.exe"), new Byte[0]);

            // The text is encoded with code page 936 and the chosen line ending, so the theory
            // covers both "\n" and "\r\n" files.
            Byte[] bytes = Encoding.GetEncoding(936).GetBytes(Ini.Replace("\n", lineEnd));
            if (scrambled)
            {
                // The scrambled form is a leading 0x80 byte followed by every byte XORed with
                // 0x78; the form is expected to read it the same as the plain file.
                bytes = new Byte[] { 0x80 }.Concat(bytes.Select(b => (Byte)(b ^ 0x78))).ToArray();
            }

            File.WriteAllBytes(Path.Combine(folder, "Res", "Combination.ini"), bytes);
            return folder;
        }

        private static ListBox Load(Form1 form, String folder)
        {
            form.Show();
            form.Controls["textBoxGameFolder"].Text = folder;
            // A Windows Forms timer ticks on the UI thread through the message loop, so it can
            // close forms only while the click handler is pumping messages, as in a modal dialog.
            // The form under test is never closed.
            using (Timer closeMessages = new Timer { Interval = 200 })
            {
                closeMessages.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => f.Close());
                closeMessages.Start();
                ((Button)form.Controls["buttonLoadArchives"]).PerformClick();
            }
            return (ListBox)form.Controls["listBoxArchives"];
        }

        [Theory]
        [InlineData(false, "\n")]
        [InlineData(true, "\n")]
        [InlineData(false, "\r\n")]
        public void Load_ListsEachArchiveOfTheIni(Boolean scrambled, String lineEnd)
        {
            String folder = NewGameFolder(scrambled, lineEnd);
            using (Form1 form = new Form1())
            {
                ArchiveInformation[] items = Load(form, folder).Items.Cast<ArchiveInformation>().ToArray();

                // Both sections produce items in file order, whatever the encoding variant or line
                // ending.
                Assert.Equal(2, items.Length);
                Assert.Equal(Path.Combine(folder, "Res", "Alpha.lib"), items[0].FileName);
                Assert.Equal(0, items[0].StartId);
                Assert.Equal(Path.Combine(folder, "Res", "Beta.lib"), items[1].FileName);
                Assert.Equal(524288, items[1].StartId);
            }
        }

        [Fact]
        public void Select_EnablesButtonsAndShowsCount_OnlyWhenArchiveExists()
        {
            String folder = NewGameFolder(false);
            ArchiveManagerTests.WriteArchive(Path.Combine(folder, "Res", "Alpha.lib"), new Byte[] { 1 }, null, new Byte[] { 2 });
            using (Form1 form = new Form1())
            {
                ListBox listBox = Load(form, folder);
                Control export = form.Controls["buttonExport"];
                Control import = form.Controls["buttonImport"];
                Control label = form.Controls["labelArchiveInformation"];

                listBox.SelectedIndex = 0;
                Assert.True(export.Enabled);
                Assert.True(import.Enabled);
                // Alpha.lib has three slots, one of them null, so the label is expected to show
                // the count 3.
                Assert.Contains("3", label.Text);

                // Reloading rebuilds the list, which clears the label until a new item is
                // selected.
                Load(form, folder);
                Assert.Equal(String.Empty, label.Text);

                // Beta has no .lib file in Res, so both buttons are disabled and no count is
                // shown.
                listBox.SelectedIndex = 1;
                Assert.False(export.Enabled);
                Assert.False(import.Enabled);
                Assert.Equal(String.Empty, label.Text);
            }
        }
    }
}

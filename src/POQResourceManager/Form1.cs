/*
 * A window that loads archive definitions from a game folder's Res\Combination.ini into a list,
 * then exports or imports the selected archive through ArchiveManager. Loading fills the list with
 * ArchiveInformation items. Selecting one enables the export and import buttons only if its .lib
 * file exists, and shows its entry count. Both actions ask for a folder, remember it for the next
 * dialog, and turn any exception into an error message.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace POQResourceManager
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// This is set to the folder text only after a load finishes with no error.
        /// </summary>
        private String m_GamePath = String.Empty;

        /// <summary>
        /// Holds the last folder chosen for export or import, which both dialogs offer as their
        /// starting folder.
        /// </summary>
        private String m_OutputPath = String.Empty;

        public Form1()
        {
            this.InitializeComponent();

            // Default Values
            this.buttonLoadArchives.Enabled = true;
            // Nothing is selected yet, so both actions stay off until a list item whose file
            // exists is picked.
            this.buttonExport.Enabled = false;
            this.buttonImport.Enabled = false;

            this.textBoxGameFolder.Text = this.m_GamePath;
        }

        private void buttonSelectFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择秦殇主程序路径";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.textBoxGameFolder.Text = dialog.SelectedPath;
            }
        }

        private void buttonLoadArchives_Click(object sender, EventArgs e)
        {
            String gameFolder = this.textBoxGameFolder.Text;
            if (String.IsNullOrEmpty(gameFolder))
            {
                MessageBox.Show(
                    "游戏路径不能为空",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            String resourceFolder = Path.Combine(gameFolder, "Res");

            String iniPath = Path.Combine(resourceFolder, "Combination.ini");
            // A folder counts as valid only if it holds POQ.exe and Res\Combination.ini.
            if (!File.Exists(Path.Combine(gameFolder, "POQ.exe")) ||
                !File.Exists(iniPath))
            {
                MessageBox.Show(
                    "无效的游戏路径",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            String fileContent;
            {
                Byte[] bytes = File.ReadAllBytes(iniPath);
                // A leading 0x80 byte marks an encoded file: every byte is XORed with 0x78 and the
                // first byte is dropped before decoding with code page 936; otherwise the bytes
                // are decoded as they are.
                if (bytes.Length >= 1 && bytes[0] == 0x80)
                {
                    for (Int32 i = 0; i < bytes.Length; i++)
                    {
                        bytes[i] = (Byte)(bytes[i] ^ 0x78);
                    }

                    fileContent = Encoding.GetEncoding(936).GetString(bytes, 1, bytes.Length - 1);
                }
                else
                {
                    fileContent = Encoding.GetEncoding(936).GetString(bytes);
                }
            }

            // Multiline makes ^ and $ match at each line, and \r? lets CRLF files match without
            // the carriage return ending up in the value.
            Regex id = new Regex("^标识=(?<value>.+?)\r?$", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Multiline);
            Regex min = new Regex("^最小值=(?<value>.+?)\r?$", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Multiline);
            Regex max = new Regex("^最大值=(?<value>.+?)\r?$", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Multiline);
            MatchCollection idMatches = id.Matches(fileContent);
            MatchCollection minMatches = min.Matches(fileContent);
            MatchCollection maxMatches = max.Matches(fileContent);

            // The matches are paired by index, so the i-th id goes with the i-th minimum and the
            // i-th maximum; the three counts must agree and be nonzero.
            if (idMatches.Count != minMatches.Count ||
                idMatches.Count != maxMatches.Count ||
                idMatches.Count == 0)
            {
                MessageBox.Show(
                    "无效的配置文件",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            // The list and buttons are reset only after the file has passed the count check.
            this.listBoxArchives.Items.Clear();
            this.buttonExport.Enabled = false;
            this.buttonImport.Enabled = false;
            this.labelArchiveInformation.Text = String.Empty;

            for (Int32 i = 0; i < idMatches.Count; i++)
            {
                ArchiveInformation information = new ArchiveInformation();
                // Each id becomes Res\<id>.lib; the file need not exist at this point.
                information.FileName = Path.Combine(resourceFolder, idMatches[i].Result("${value}.lib"));
                
                Int32 minValue;
                Int32 maxValue;
                // Each archive must span exactly 262144 (0x40000) ids, the range Import accepts,
                // and start on a multiple of that below 1 << 24; for example, a minimum of 524288
                // passes and 100 fails. An invalid entry stops the loop, leaving the items added
                // so far in the list.
                if (!Int32.TryParse(minMatches[i].Result("${value}"), out minValue) ||
                    maxMatches[i].Result("${value}") != "262144" ||
                    minValue % 262144 != 0 ||
                    minValue >= 1 << 24)
                {
                    MessageBox.Show(
                        "无效的配置文件",
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                information.StartId = minValue;

                this.listBoxArchives.Items.Add(information);
            }

            this.m_GamePath = gameFolder;
        }

        private void Form1_Load(Object sender, EventArgs e)
        {
        }

        private void listBoxArchives_SelectedIndexChanged(Object sender, EventArgs e)
        {
            ArchiveInformation information = this.listBoxArchives.SelectedItem as ArchiveInformation;

            if (information == null || !File.Exists(information.FileName))
            {
                this.buttonExport.Enabled = false;
                this.buttonImport.Enabled = false;
                this.labelArchiveInformation.Text = String.Empty;
                return;
            }

            this.buttonExport.Enabled = true;
            this.buttonImport.Enabled = true;
            // GetFileCount reads the header, so it is called only once the file is known to exist.
            this.labelArchiveInformation.Text = "文件数量：" + ArchiveManager.GetFileCount(information);
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            ArchiveInformation information = this.listBoxArchives.SelectedItem as ArchiveInformation;
            if (information == null)
            {
                return;
            }

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // Reuses the folder from the last export or import, if there was one.
            if (!String.IsNullOrEmpty(this.m_OutputPath))
            {
                dialog.SelectedPath = this.m_OutputPath;
            }

            dialog.Description = "请选择解包路径";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // The folder is stored before the export runs, so a failed export still keeps it
                // for next time.
                this.m_OutputPath = dialog.SelectedPath;

                // Any exception, including I/O errors while writing output files, leads to the
                // failure message; files already written stay in the folder.
                try
                {
                    ArchiveManager.Export(information, dialog.SelectedPath);
                }
                catch (Exception)
                {
                    MessageBox.Show(
                        "解包失败",
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                MessageBox.Show(
                    "解包成功",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            ArchiveInformation information = this.listBoxArchives.SelectedItem as ArchiveInformation;
            if (information == null)
            {
                return;
            }

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            if (!String.IsNullOrEmpty(this.m_OutputPath))
            {
                dialog.SelectedPath = this.m_OutputPath;
            }

            dialog.Description = "请选择需要打包文件所在路径";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.m_OutputPath = dialog.SelectedPath;

                // Failures such as a duplicate id or a locked archive file are reported here in
                // the same way.
                try
                {
                    ArchiveManager.Import(information, dialog.SelectedPath);
                }
                catch (Exception)
                {
                    MessageBox.Show(
                        "打包失败",
                        this.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return;
                }

                MessageBox.Show(
                    "打包成功",
                    this.Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }
    }
}

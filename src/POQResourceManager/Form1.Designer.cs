using System;
using System.Drawing;
using System.Windows.Forms;

namespace POQResourceManager
{
    public partial class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;

        private Label labelGameFolder;

        private TextBox textBoxGameFolder;

        private Button buttonSelectFolder;

        private ListBox listBoxArchives;

        private Button buttonLoadArchives;

        private Button buttonExport;

        private Button buttonImport;

        private Label labelArchiveInformation;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.labelGameFolder = new Label();
            this.textBoxGameFolder = new TextBox();
            this.buttonSelectFolder = new Button();
            this.listBoxArchives = new ListBox();
            this.buttonLoadArchives = new Button();
            this.buttonExport = new Button();
            this.buttonImport = new Button();
            this.labelArchiveInformation = new Label();
            this.SuspendLayout();

            // labelGameFolder
            this.labelGameFolder.AutoSize = true;
            this.labelGameFolder.Location = new Point(4, 10);
            this.labelGameFolder.Name = "labelGameFolder";
            this.labelGameFolder.Size = new Size(101, 12);
            this.labelGameFolder.TabIndex = 0;
            this.labelGameFolder.Text = "秦殇主程序路径：";

            // textBoxGameFolder
            this.textBoxGameFolder.Location = new Point(111, 7);
            this.textBoxGameFolder.Name = "textBoxGameFolder";
            this.textBoxGameFolder.Size = new Size(416, 21);
            this.textBoxGameFolder.TabIndex = 1;

            // buttonSelectFolder
            this.buttonSelectFolder.Location = new Point(533, 7);
            this.buttonSelectFolder.Name = "buttonSelectFolder";
            this.buttonSelectFolder.Size = new Size(67, 22);
            this.buttonSelectFolder.TabIndex = 2;
            this.buttonSelectFolder.Text = "选择...";
            this.buttonSelectFolder.UseVisualStyleBackColor = true;
            this.buttonSelectFolder.Click += new EventHandler(this.buttonSelectFolder_Click);

            // listBoxArchives
            this.listBoxArchives.FormattingEnabled = true;
            this.listBoxArchives.ItemHeight = 12;
            this.listBoxArchives.Location = new Point(10, 38);
            this.listBoxArchives.Name = "listBoxArchives";
            this.listBoxArchives.Size = new Size(243, 172);
            this.listBoxArchives.TabIndex = 3;
            this.listBoxArchives.SelectedIndexChanged += new EventHandler(this.listBoxArchives_SelectedIndexChanged);

            // buttonLoadArchives
            this.buttonLoadArchives.Location = new Point(268, 40);
            this.buttonLoadArchives.Name = "buttonLoadArchives";
            this.buttonLoadArchives.Size = new Size(98, 27);
            this.buttonLoadArchives.TabIndex = 4;
            this.buttonLoadArchives.Text = "加载";
            this.buttonLoadArchives.UseVisualStyleBackColor = true;
            this.buttonLoadArchives.Click += new EventHandler(this.buttonLoadArchives_Click);

            // buttonExport
            this.buttonExport.Location = new Point(387, 40);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new Size(98, 27);
            this.buttonExport.TabIndex = 5;
            this.buttonExport.Text = "解包...";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new EventHandler(this.buttonExport_Click);

            // buttonImport
            this.buttonImport.Location = new Point(502, 40);
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Size = new Size(98, 27);
            this.buttonImport.TabIndex = 6;
            this.buttonImport.Text = "打包...";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.Click += new EventHandler(this.buttonImport_Click);

            // labelArchiveInformation
            this.labelArchiveInformation.AutoSize = true;
            this.labelArchiveInformation.Location = new Point(270, 79);
            this.labelArchiveInformation.Name = "labelArchiveInformation";
            this.labelArchiveInformation.Size = new Size(0, 12);
            this.labelArchiveInformation.TabIndex = 7;

            // Form1
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(612, 216);
            this.Controls.Add(this.labelArchiveInformation);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonLoadArchives);
            this.Controls.Add(this.listBoxArchives);
            this.Controls.Add(this.buttonSelectFolder);
            this.Controls.Add(this.textBoxGameFolder);
            this.Controls.Add(this.labelGameFolder);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "POQResourceManager";
            this.Load += new EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

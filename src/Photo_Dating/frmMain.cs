/*
 * Renames or copies JPEG photos using the date they were taken, read from their EXIF data and
 * formatted through a mask the user types. A photo arrives from the command line, the open dialog
 * or a drop on the preview, and goes through LoadPhoto. LoadPhoto keeps it in bmpPhoto, fills the
 * preview, locks the date picker to the photo's date and asks générationNom for the new name. The
 * name label's TextChanged then turns the rename button on or off. In folder mode, dosDossier
 * supplies the current photo and its new name, and cmdSkip_Click moves through it; FermerDossier
 * runs before a single photo is loaded so the two modes never mix. strDossier, strPhoto and
 * strNPhoto hold the loaded folder, name and new name, which cmdRename_Click joins into source and
 * target paths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Photo_Dating.Properties;

namespace Photo_Dating
{
    public class frmMain : Form, IObserver
    {
        /// <summary>
        /// A generated name holding any of these is rejected. The backslash is absent, so a mask
        /// can create subfolders.
        /// </summary>
        char[] InvalidFileChar = new char[8] { '/', ':', '*', '?', '"', '<', '>', '|' };

        /// <summary>
        /// Name of the loaded photo without its folder.
        /// </summary>
        String strPhoto;
        /// <summary>
        /// Generated name; it may hold backslashes for subfolders, and it is empty when the mask
        /// cannot be applied.
        /// </summary>
        String strNPhoto;
        /// <summary>
        /// Folder of the loaded photo, always ending with a separator when set by LoadPhoto.
        /// </summary>
        String strDossier;

        private OpenFileDialog ofdPhoto;
        private Label lblFileName;
        private Button cmdExit;
        private DateTimePicker dtpDate;
        private Button cmdPhoto;
        private Button cmdDossier;
        private FolderBrowserDialog fbdDossier;
        private StatusBar sttbStatut;
        private StatusBarPanel sbpEtat;
        private StatusBarPanel sbpToday;
        private GroupBox gpbPreview;
        private PictureBox picPreview;
        private Label label1;
        private Label label2;
        private Label lblNewFileName;
        private Button cmdRename;
        private ComboBox cboPattern;
        private Button cmdAbout;
        private System.ComponentModel.IContainer components;
        private ToolTip ttpbAide;
        private PictureBox picHelp;
        private Button cmdSkip;
        private CheckBox chkBackup;
        /// <summary>
        /// Holds the loaded photo's file open, so it is disposed before any move of that file.
        /// </summary>
        private Bitmap bmpPhoto;
        /// <summary>
        /// Null outside folder mode; several handlers branch on it.
        /// </summary>
        private Dossier dosDossier;

        public frmMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only a path not reported as a plain directory is loaded as a photo. Otherwise the window
        /// opens empty.
        /// </summary>
        public frmMain(String strCmd)
            : this()
        {
            if (System.IO.File.GetAttributes(strCmd) != FileAttributes.Directory)
            {
                LoadPhoto(strCmd);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the controls. The date picker, mask box, copy box, rename and skip buttons start
        /// disabled until a photo with a readable date is loaded. The mask list, the current mask
        /// and the copy state come from Configuration.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.ofdPhoto = new System.Windows.Forms.OpenFileDialog();
            this.lblFileName = new System.Windows.Forms.Label();
            this.cmdPhoto = new System.Windows.Forms.Button();
            this.cmdExit = new System.Windows.Forms.Button();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.cmdDossier = new System.Windows.Forms.Button();
            this.sttbStatut = new System.Windows.Forms.StatusBar();
            this.sbpToday = new System.Windows.Forms.StatusBarPanel();
            this.sbpEtat = new System.Windows.Forms.StatusBarPanel();
            this.fbdDossier = new System.Windows.Forms.FolderBrowserDialog();
            this.gpbPreview = new System.Windows.Forms.GroupBox();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblNewFileName = new System.Windows.Forms.Label();
            this.cmdRename = new System.Windows.Forms.Button();
            this.cmdAbout = new System.Windows.Forms.Button();
            this.cboPattern = new System.Windows.Forms.ComboBox();
            this.cmdSkip = new System.Windows.Forms.Button();
            this.chkBackup = new System.Windows.Forms.CheckBox();
            this.ttpbAide = new System.Windows.Forms.ToolTip(this.components);
            this.picHelp = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.sbpToday)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbpEtat)).BeginInit();
            this.gpbPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // ofdPhoto
            // 
            this.ofdPhoto.DefaultExt = "jpg";
            this.ofdPhoto.Filter = "Fichiers JPEG|*.jpg;*.jpeg|Tous les fichiers|*.*";
            this.ofdPhoto.Title = "Sélectionnez la photo à lire";
            // 
            // lblFileName
            // 
            this.lblFileName.Location = new System.Drawing.Point(200, 88);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(176, 16);
            this.lblFileName.TabIndex = 1;
            this.lblFileName.UseMnemonic = false;
            // 
            // cmdPhoto
            // 
            this.cmdPhoto.Location = new System.Drawing.Point(8, 160);
            this.cmdPhoto.Name = "cmdPhoto";
            this.cmdPhoto.Size = new System.Drawing.Size(176, 32);
            this.cmdPhoto.TabIndex = 0;
            this.cmdPhoto.Text = "Selectionner une &photo";
            this.cmdPhoto.Click += new System.EventHandler(this.cmdPhoto_Click);
            // 
            // cmdExit
            // 
            this.cmdExit.Location = new System.Drawing.Point(292, 200);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(84, 32);
            this.cmdExit.TabIndex = 6;
            this.cmdExit.Text = "&Quitter";
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // dtpDate
            // 
            this.dtpDate.Enabled = false;
            this.dtpDate.Location = new System.Drawing.Point(200, 16);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(176, 20);
            this.dtpDate.TabIndex = 7;
            this.dtpDate.Value = new System.DateTime(2006, 7, 11, 14, 38, 53, 375);
            // 
            // cmdDossier
            // 
            this.cmdDossier.Location = new System.Drawing.Point(8, 200);
            this.cmdDossier.Name = "cmdDossier";
            this.cmdDossier.Size = new System.Drawing.Size(176, 32);
            this.cmdDossier.TabIndex = 1;
            this.cmdDossier.Text = "Selectionner un &dossier";
            this.cmdDossier.Click += new System.EventHandler(this.cmdDossier_Click);
            // 
            // sttbStatut
            // 
            this.sttbStatut.Location = new System.Drawing.Point(0, 235);
            this.sttbStatut.Name = "sttbStatut";
            this.sttbStatut.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.sbpToday,
            this.sbpEtat});
            this.sttbStatut.ShowPanels = true;
            this.sttbStatut.Size = new System.Drawing.Size(386, 16);
            this.sttbStatut.SizingGrip = false;
            this.sttbStatut.TabIndex = 7;
            // 
            // sbpToday
            // 
            this.sbpToday.Name = "sbpToday";
            this.sbpToday.Text = "sbpToday";
            this.sbpToday.Width = 70;
            // 
            // sbpEtat
            // 
            this.sbpEtat.Name = "sbpEtat";
            this.sbpEtat.Text = "Prêt...";
            this.sbpEtat.Width = 316;
            // 
            // fbdDossier
            // 
            this.fbdDossier.Description = "Sélectionnez le dossier dans lequel se trouvent vos photos.";
            this.fbdDossier.ShowNewFolderButton = false;
            // 
            // gpbPreview
            // 
            this.gpbPreview.AllowDrop = true;
            this.gpbPreview.Controls.Add(this.picPreview);
            this.gpbPreview.Location = new System.Drawing.Point(8, 4);
            this.gpbPreview.Name = "gpbPreview";
            this.gpbPreview.Size = new System.Drawing.Size(176, 148);
            this.gpbPreview.TabIndex = 8;
            this.gpbPreview.TabStop = false;
            this.gpbPreview.Text = "Aperçu";
            this.gpbPreview.DragDrop += new System.Windows.Forms.DragEventHandler(this.gpbPreview_DragDrop);
            this.gpbPreview.DragEnter += new System.Windows.Forms.DragEventHandler(this.gpbPreview_DragEnter);
            // 
            // picPreview
            // 
            this.picPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picPreview.Location = new System.Drawing.Point(3, 16);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(170, 129);
            this.picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPreview.TabIndex = 8;
            this.picPreview.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(200, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 9;
            this.label1.Text = "Nom d\'origine :";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(200, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(88, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Nouveau nom :";
            // 
            // lblNewFileName
            // 
            this.lblNewFileName.Location = new System.Drawing.Point(200, 120);
            this.lblNewFileName.Name = "lblNewFileName";
            this.lblNewFileName.Size = new System.Drawing.Size(176, 16);
            this.lblNewFileName.TabIndex = 10;
            this.lblNewFileName.UseMnemonic = false;
            this.lblNewFileName.TextChanged += new System.EventHandler(this.lblNewFileName_TextChanged);
            // 
            // cmdRename
            // 
            this.cmdRename.Enabled = false;
            this.cmdRename.Location = new System.Drawing.Point(200, 160);
            this.cmdRename.Name = "cmdRename";
            this.cmdRename.Size = new System.Drawing.Size(84, 32);
            this.cmdRename.TabIndex = 2;
            this.cmdRename.Text = "&Renommer";
            this.cmdRename.Click += new System.EventHandler(this.cmdRename_Click);
            // 
            // cmdAbout
            // 
            this.cmdAbout.Location = new System.Drawing.Point(200, 200);
            this.cmdAbout.Name = "cmdAbout";
            this.cmdAbout.Size = new System.Drawing.Size(84, 32);
            this.cmdAbout.TabIndex = 5;
            this.cmdAbout.Text = "À pr&opos de...";
            this.cmdAbout.Click += new System.EventHandler(this.cmdAbout_Click);
            // 
            // cboPattern
            // 
            this.cboPattern.Enabled = false;
            this.cboPattern.Items.AddRange(Configuration.Patterns);
            this.cboPattern.Location = new System.Drawing.Point(200, 48);
            this.cboPattern.Name = "cboPattern";
            this.cboPattern.Size = new System.Drawing.Size(160, 21);
            this.cboPattern.TabIndex = 8;
            this.cboPattern.Text = Configuration.CurrentPattern;
            this.cboPattern.TextChanged += new System.EventHandler(this.cboPattern_TextChanged);
            // 
            // cmdSkip
            // 
            this.cmdSkip.Enabled = false;
            this.cmdSkip.Location = new System.Drawing.Point(292, 160);
            this.cmdSkip.Name = "cmdSkip";
            this.cmdSkip.Size = new System.Drawing.Size(84, 32);
            this.cmdSkip.TabIndex = 3;
            this.cmdSkip.Text = "P&asser";
            this.cmdSkip.Click += new System.EventHandler(this.cmdSkip_Click);
            // 
            // chkBackup
            // 
            this.chkBackup.CheckState = Configuration.Backup;
            this.chkBackup.Enabled = false;
            this.chkBackup.Location = new System.Drawing.Point(200, 136);
            this.chkBackup.Name = "chkBackup";
            this.chkBackup.Size = new System.Drawing.Size(176, 16);
            this.chkBackup.TabIndex = 4;
            this.chkBackup.Text = "Faire une copie";
            // 
            // ttpbAide
            // 
            this.ttpbAide.AutoPopDelay = 1000000;
            this.ttpbAide.InitialDelay = 100;
            this.ttpbAide.IsBalloon = true;
            this.ttpbAide.ReshowDelay = 100;
            this.ttpbAide.Tag = "";
            this.ttpbAide.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.ttpbAide.ToolTipTitle = "Voici comment créer un nom de fichier :                  ";
            // 
            // picHelp
            // 
            this.picHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picHelp.Location = new System.Drawing.Point(365, 51);
            this.picHelp.Name = "picHelp";
            this.picHelp.Size = new System.Drawing.Size(16, 16);
            this.picHelp.TabIndex = 16;
            this.picHelp.TabStop = false;
            this.picHelp.Tag = "true";
            this.picHelp.Click += new System.EventHandler(this.picHelp_Click);
            this.picHelp.Paint += new System.Windows.Forms.PaintEventHandler(this.picHelp_Paint);
            // 
            // frmMain
            // 
            this.AllowDrop = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(386, 251);
            this.Controls.Add(this.picHelp);
            this.Controls.Add(this.chkBackup);
            this.Controls.Add(this.cmdSkip);
            this.Controls.Add(this.cboPattern);
            this.Controls.Add(this.cmdAbout);
            this.Controls.Add(this.cmdRename);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblNewFileName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.gpbPreview);
            this.Controls.Add(this.sttbStatut);
            this.Controls.Add(this.cmdDossier);
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.cmdPhoto);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.dtpDate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Photo Dating";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmMain_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.sbpToday)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbpEtat)).EndInit();
            this.gpbPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelp)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A single-threaded apartment is required by the WinForms dialogs and by drag and drop.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.DoEvents();
            // Only the first command-line argument is used, as a photo path.
            if (args.Length == 0)
            {
                Application.Run(new frmMain());
            }
            else
            {
                Application.Run(new frmMain(args[0]));
            }
        }

        #region Events Handlers
        /// <summary>
        /// Today's date is rewritten on every repaint, so it follows the clock while the window
        /// stays open.
        /// </summary>
        private void frmMain_Paint(object sender, PaintEventArgs e)
        {
            sbpToday.Text = DateTime.Now.ToShortDateString();
        }
        private void cmdExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }
        private void cmdPhoto_Click(object sender, EventArgs e)
        {
            sbpEtat.Text = "Sélection d\'une photo...";
            ofdPhoto.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            // The name is cleared first, so a cancelled dialog reads as an empty name and shows
            // the warning. The folder is closed only when a file was actually chosen.
            ofdPhoto.FileName = "";
            ofdPhoto.ShowDialog(this);
            if (ofdPhoto.FileName.Equals(""))
            {
                MessageBox.Show(this,
                                "Aucune photo sélectionnée",
                                "Bizarre...",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }
            else
            {
                FermerDossier();
                LoadPhoto(ofdPhoto.FileName);
            }
            sbpEtat.Text = "Prêt...";
        }
        private void cmdDossier_Click(object sender, EventArgs e)
        {
            sbpEtat.Text = "Sélection d\'un dossier...";
            // Cleared first, so a cancel is seen as an empty path and the current folder stays
            // loaded.
            fbdDossier.SelectedPath = "";
            fbdDossier.ShowDialog();
            if (fbdDossier.SelectedPath.Equals(""))
            {
                MessageBox.Show(this,
                    "Aucun dossier sélectionné",
                    "Bizarre...",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            else
            {
                LoadDossier(fbdDossier.SelectedPath);
            }
            sbpEtat.Text = "Prêt...";
        }
        private void cmdRename_Click(object sender, EventArgs e)
        {
            // The mask and the copy option in use are those shown at the next start.
            Configuration.CurrentPattern = cboPattern.Text;
            Configuration.Backup = chkBackup.CheckState;
            if (dosDossier != null)
            {
                // The preview's bitmap is released so that the folder's photo can be moved.
                bmpPhoto.Dispose();
                if (chkBackup.CheckState == CheckState.Checked)
                { dosDossier.CopyCurrent(); }
                else
                { dosDossier.RenameCurrent(); }
                // After a folder photo is handled, the next one is shown, or the folder is closed
                // at its end.
                cmdSkip_Click(sender, e);
                return;
            }
            // strDossier ends with a separator, so "C:\A\" and "2006\IMG_01.JPG" give
            // "C:\A\2006\IMG_01.JPG".
            String SourceName = strDossier + strPhoto;
            String TargetName = strDossier + strNPhoto;
            // An Indeterminate check state does neither a move nor a copy.
            switch (chkBackup.CheckState)
            {
                case CheckState.Unchecked:

                    try
                    {
                        if (bmpPhoto != null)
                        {
                            bmpPhoto.Dispose();
                        }
                        // Everything before the last backslash is a subfolder created under the
                        // photo's folder. For example, "2006\07\x.jpg" creates "2006\07";
                        // CreateDirectory accepts folders that already exist.
                        if (strNPhoto.LastIndexOf('\\') != -1)
                        {
                            Directory.CreateDirectory(strDossier + strNPhoto.Substring(0, strNPhoto.LastIndexOf('\\')));
                        }
                        File.Move(SourceName, TargetName);
                        MessageBox.Show("La photo \"" + strPhoto + "\" a été renommée en \"" + strNPhoto + "\".", "Photo renommée", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        // Reloading from the new path refreshes the name, the folder and the held
                        // bitmap. GetFullPath gives GDI+ a path it can open when the new name holds
                        // the mask's subfolder backslash.
                        LoadPhoto(Path.GetFullPath(TargetName));
                    }
                    catch (IOException ex)
                    {
                        // After a failed move the source usually still exists, and the bitmap is
                        // reopened from it to restore the loaded state.
                        if (File.Exists(SourceName))
                        {
                            bmpPhoto = new Bitmap(SourceName);
                        }
                        // Retry runs the whole handler again through PerformClick, disposing the
                        // bitmap that was just reopened. Each retry nests one more call.
                        if (MessageBox.Show(ex.Message, "Impossible de renommer la photo", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                        {
                            cmdRename.PerformClick();
                        }
                        else
                        {
                            // On cancel, the photo is reloaded from its unchanged path so the
                            // labels and preview match the file on disk.
                            LoadPhoto(SourceName);
                        }
                    }
                    break;
                case CheckState.Checked:
                    try
                    {
                        if (strNPhoto.LastIndexOf('\\') != -1)
                        {
                            Directory.CreateDirectory(strDossier + strNPhoto.Substring(0, strNPhoto.LastIndexOf('\\')));
                        }
                        // File.Copy does not overwrite, so an existing target raises an
                        // IOException and leads to the retry dialog. No bitmap is released here,
                        // because the source stays in place.
                        File.Copy(SourceName, TargetName);
                        MessageBox.Show("La photo \"" + strPhoto + "\" a été copiée en \"" + strNPhoto + "\".", "Photo copiée", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (IOException ex)
                    {
                        if (MessageBox.Show(ex.Message, "Impossible de copier la photo", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                        {
                            cmdRename.PerformClick();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An IndexOutOfRangeException from Next or LoadCurrent is taken as the end of the folder.
        /// </summary>
        private void cmdSkip_Click(object sender, EventArgs e)
        {
            try
            {
                dosDossier.Next();
                LoadCurrent();
            }
            catch (IndexOutOfRangeException)
            {
                // The folder is done: the window is back in its one-photo state.
                FermerDossier();
                lblFileName.Text = "";
                lblNewFileName.Text = "";
                picPreview.Image = null;
                dtpDate.Enabled = false;
                cboPattern.Enabled = false;
                chkBackup.Enabled = false;
            }
        }
        private void cmdAbout_Click(object sender, EventArgs e)
        {
            frmAbout frmAboutBox = new frmAbout();
            frmAboutBox.ShowDialog(this);
        }
        /// <summary>
        /// Every edit of the mask rebuilds the new name at once.
        /// </summary>
        private void cboPattern_TextChanged(object sender, EventArgs e)
        {
            générationNom();
        }
        /// <summary>
        /// This is what blocks renaming after an invalid mask: générationNom then writes an empty
        /// name.
        /// </summary>
        private void lblNewFileName_TextChanged(object sender, EventArgs e)
        {
            if (lblNewFileName.Text.Equals(""))
            {
                cmdRename.Enabled = false;
            }
            else
            {
                cmdRename.Enabled = true;
            }
        }
        /// <summary>
        /// The help state is read from the form's Tag, which starts null, so the "no help" icon is
        /// drawn first.
        /// </summary>
        private void picHelp_Paint(object sender, PaintEventArgs e)
        {
            // Each read of a resource icon is a new Icon, released once drawn.
            using (Icon icoAide = (String)this.Tag == "true" ? Resources.icoHelp : Resources.icoNoHelp)
            {
                e.Graphics.DrawIcon(icoAide, 0, 0);
            }
        }
        /// <summary>
        /// The first click therefore turns the tooltip on. Refresh redraws the icon for the new
        /// state.
        /// </summary>
        private void picHelp_Click(object sender, EventArgs e)
        {
            if ((String)this.Tag == "true")
            {
                ttpbAide.RemoveAll();
                this.Tag = "false";
            }
            else
            {
                ttpbAide.SetToolTip(picHelp, getTexteAide());
                this.Tag = "true";
            }
            picHelp.Refresh();
        }
        private void gpbPreview_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; anything else keeps the default effect, None, and
            // cannot be dropped.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }
        private void gpbPreview_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is used.
            String[] strTmp = (String[])e.Data.GetData(DataFormats.FileDrop);
            FermerDossier();
            LoadPhoto(strTmp[0]);
        }
        #endregion
        #region unclassed
        private void LoadPhoto(String FileName)
        {
            // Controls are disabled before loading, so every early return leaves them off.
            cmdRename.Enabled = false;
            dtpDate.Enabled = false;
            cboPattern.Enabled = false;
            chkBackup.Enabled = false;

            try
            {
                if (bmpPhoto != null)
                {
                    bmpPhoto.Dispose();
                }
                // The Bitmap constructor throws ArgumentException for a file it cannot read as an
                // image; that is the only failure caught here.
                bmpPhoto = new Bitmap(FileName);
            }

            catch (ArgumentException)
            {
                MessageBox.Show(this,
                    "Le fichier sélectionné n\'est pas un fichier JPEG valide",
                    "Attention...",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                sbpEtat.Text = "Prêt...";
                return;
            }
            // The path is split on the system's separator. strDossier keeps a trailing separator
            // so that strDossier + name forms a full path. For example, "C:\A\b.jpg" gives "C:\A\"
            // and "b.jpg".
            String[] strTmp = FileName.Split(Path.DirectorySeparatorChar);
            strPhoto = strTmp[strTmp.Length - 1];
            strDossier = "";
            for (int i = 0; i < strTmp.Length - 1; i++)
            {
                strDossier = strDossier + strTmp[i] + Path.DirectorySeparatorChar;
            }
            sbpEtat.Text = "Chargement de l\'image";
            lblFileName.Text = strPhoto;
            // The preview gets its own copy, so disposing bmpPhoto before a move does not clear
            // the picture box. The previous photo's copy is released once replaced.
            Image imgApercu = picPreview.Image;
            picPreview.Image = new Bitmap(bmpPhoto);
            if (imgApercu != null)
            {
                imgApercu.Dispose();
            }

            sbpEtat.Text = "Lecture de la date...";
            DateTime photoDate = getDateTaken(bmpPhoto);
            // getDateTaken returns DateTime.MinValue for any read or parse failure.
            if (photoDate.Equals(DateTime.MinValue))
            {
                MessageBox.Show(this,
                    "La photo sélectionnée ne possède pas d\'informations EXIF valide",
                    "Attention...",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
            }
            else
            {
                // The bounds are widened before Value is set, because the previous photo's bounds
                // would make a new date fall out of range and throw. Min and max are then both set
                // to the date, so the picker shows it but cannot change it.
                dtpDate.MinDate = DateTimePicker.MinDateTime;
                dtpDate.MaxDate = DateTimePicker.MaxDateTime;
                dtpDate.Value = photoDate;
                dtpDate.MinDate = photoDate;
                dtpDate.MaxDate = photoDate;
                dtpDate.Enabled = true;
                // The label still holds the previous name: a new name that differs from it sets
                // the button through TextChanged, and an equal one, even empty, keeps this state.
                cmdRename.Enabled = !lblNewFileName.Text.Equals("");
                cboPattern.Enabled = true;
                chkBackup.Enabled = true;
                // A loaded folder has already named its photos with the current mask.
                if (dosDossier == null)
                { générationNom(); }
                else
                { lblNewFileName.Text = dosDossier.GetNewName(); }
            }
            sbpEtat.Text = "Prêt...";
        }
        /// <summary>
        /// Builds strNPhoto and writes it to the name label, which toggles the rename button.
        /// </summary>
        private void générationNom()
        {
            sbpEtat.Text = "Génération du nom de fichier...";
            bool bNExt = true;
            try
            {
                if (dosDossier != null)
                {
                    // A loaded folder names its remaining photos itself, with its counter and
                    // conditional zone rules, then sorts them again: its current photo is shown.
                    dosDossier.Pattern = cboPattern.Text;
                    if (!strPhoto.Equals(dosDossier.Current.FileName))
                    {
                        LoadCurrent();
                        // LoadPhoto disables the mask box and so takes focus from it; focus is
                        // given back so that typing goes on. No recursion occurs, because
                        // LoadPhoto in folder mode asks the folder for the name instead of calling
                        // this method.
                        cboPattern.Focus();
                    }
                    strNPhoto = dosDossier.GetNewName();
                }
                else
                {
                    String strPattern = cboPattern.Text;
                    String strFileName = lblFileName.Text;
                    String[] strTmp = strFileName.Split('.');
                    // A name without a dot has no extension: nothing is cut from it.
                    String strFileExt = strTmp.Length > 1 ? strTmp[strTmp.Length - 1] : "";
                    int iLenghtExt = strTmp.Length > 1 ? strFileExt.Length + 1 : 0;
                    // The backslash is the escape character of .NET date formats, even inside
                    // quotes, so doubling it gives a single literal backslash in the result.
                    strPattern = strPattern.Replace("\\", "\\\\");

                    // Both angle brackets become quote marks. Together with the quotes added below,
                    // everything outside <...> turns into quoted literal text and everything inside is
                    // left as a format specifier. For example, "<yyyy>-<MM>-<dd>" becomes
                    // "''yyyy'-'MM'-'dd''", which gives "2006-07-11".
                    strPattern = strPattern.Replace('<', '\'');
                    strPattern = strPattern.Replace('>', '\'');
                    // The star becomes the old name without its extension. iLenghtExt counts the dot,
                    // so "IMG_01.JPG" gives 4 and leaves "IMG_01". The replacement happens before
                    // quoting, so a star outside the tags lands in literal text, where the old
                    // name's own quotes are escaped.
                    strPattern = strPattern.Replace("*", lblFileName.Text.Remove(lblFileName.Text.Length - iLenghtExt, iLenghtExt).Replace("\'", "\\\'"));
                    // A dot typed in the pattern means the user supplies their own extension, so the
                    // original extension is not appended; a file without one gets none.
                    if (cboPattern.Text.Contains(".") || strFileExt.Equals(""))
                    {
                        bNExt = false;
                    }
                    // Worked trace: the mask "<yyyy>\*" with "IMG_01.JPG" becomes "'yyyy'\\*",
                    // then "'yyyy'\\IMG_01", then "''yyyy'\\IMG_01'". Formatting gives
                    // "2006\IMG_01", and adding the extension gives "2006\IMG_01.JPG".
                    strPattern = '\'' + strPattern + '\'';
                    // Uses the current culture. A mask with an unmatched < or > leaves an odd
                    // number of quotes, which ToString rejects with a FormatException caught
                    // below.
                    strNPhoto = dtpDate.Value.ToString(strPattern);
                    if (bNExt)
                    {
                        strNPhoto = strNPhoto + "." + strFileExt;
                    }
                }
                // Applies to both modes. For example, "<HH:mm>" yields "14:38" where the time
                // separator is a colon, so the name is cleared.
                if (strNPhoto.IndexOfAny(InvalidFileChar) != -1)
                {
                    throw new FormatException();
                }

                sbpEtat.Text = "Prêt...";
            }
            catch (FormatException)
            {
                strNPhoto = "";
                sbpEtat.Text = "Nom de fichier invalide...";
            }
            // Written even when empty, so an invalid mask disables the rename button through
            // TextChanged.
            lblNewFileName.Text = strNPhoto;
        }
        /// <summary>
        /// The folder gets the current mask and this form as observer, whose Notify writes its
        /// messages to the status bar.
        /// </summary>
        private void LoadDossier(String Dossier)
        {
            // Closed first, so a folder without photos leaves the window out of folder mode with
            // Skip disabled.
            FermerDossier();
            try
            {
                dosDossier = new Photo_Dating.Dossier(Dossier, cboPattern.Text, this);
            }
            catch (EmptyDirectoryException)
            {
                MessageBox.Show(this,
                    "Le dossier sélectionné ne contient aucune photo JPEG",
                    "Attention...",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Stop);
                return;
            }
            LoadCurrent();
            // Skip is enabled only once a folder has loaded.
            cmdSkip.Enabled = true;
        }
        /// <summary>
        /// Shows the loaded folder's current photo.
        /// </summary>
        private void LoadCurrent()
        {
            // Path and name are joined directly, so Current.Path is expected to end with a
            // separator.
            LoadPhoto(dosDossier.Current.Path + dosDossier.Current.FileName);
        }
        /// <summary>
        /// Releases the loaded folder's photos and leaves folder mode.
        /// </summary>
        private void FermerDossier()
        {
            if (dosDossier != null)
            {
                dosDossier.Dispose();
                dosDossier = null;
            }
            // Skip is disabled even when no folder was loaded.
            cmdSkip.Enabled = false;
        }
        /// <summary>
        /// Messages of the loaded folder are written into the status bar.
        /// </summary>
        public void Notify(object anObject)
        {
            sbpEtat.Text = anObject.ToString();
        }
        private DateTime getDateTaken(Image targetImg)
        {
            try
            {
                // Tag 36867 is the EXIF DateTimeOriginal field, the date taken, stored as text like
                // "2006:07:11 14:38:53". A photo without it is read from tag 306 (DateTime), which
                // editing rewrites.
                PropertyItem propItem = targetImg.GetPropertyItem(Array.IndexOf(targetImg.PropertyIdList, 36867) != -1 ? 36867 : 306);
                String text = Encoding.UTF8.GetString(propItem.Value).Trim();
                // The time keeps its leading space, so the pieces join with no separator added.
                // For example, "2006:07:11 14:38:53" gives " 14:38:53" and "2006-07-11", parsed as
                // "2006-07-11 14:38:53". Text with no space makes IndexOf return -1, and Substring
                // then throws; that case ends at MinValue like a missing tag does.
                String strTime = text.Substring(text.IndexOf(" "), text.Length - text.IndexOf(" "));
                String strDate = text.Substring(0, 10);
                strDate = strDate.Replace(":", "-");
                text = strDate + strTime;
                return DateTime.Parse(text);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Builds the help text shown in the help icon's tooltip, listing the mask fields and the
        /// star, backslash and dot rules.
        /// </summary>
        private String getTexteAide()
        {
            sbpEtat.Text = "Chargement de l\'aide...";
            StringBuilder strbHelp = new StringBuilder("Chaque champ doit être entouré par les caractères < >\n");
            strbHelp.Append("Ce qui ne se trouve pas entre < > sera reproduit tel quel.\n");
            strbHelp.Append("La différence entre majuscule et minuscule est importante.\n");
            strbHelp.Append("\na) La date : Le jour\n");
            strbHelp.Append("\td\tJour exprimé en un ou deux chiffres.\n");
            strbHelp.Append("\tdd\tJour exprimé en deux chiffres.\n");
            strbHelp.Append("\tdddd\tJour de la semaine.\n");
            strbHelp.Append("\tddd\tJour de la semaine en trois caractères.\n");
            strbHelp.Append("\nb) La date : Le mois\n");
            strbHelp.Append("\tM\tMois exprimé en un ou deux chiffres.\n");
            strbHelp.Append("\tMM\tMois exprimé en deux chiffres.\n");
            strbHelp.Append("\tMMMM\tMois de l'année.\n");
            strbHelp.Append("\tMMM\tMois de l'année en trois caractères.\n");
            strbHelp.Append("\nc) La date : L'année\n");
            strbHelp.Append("\tYY\tAnnée exprimée en deux chiffres.\n");
            strbHelp.Append("\tYYYY\tAnnée complète.\n");
            strbHelp.Append("\nd) L'heure : Les heures\n");
            strbHelp.Append("\tH\tHeure exprimée en un ou deux chiffres.\n");
            strbHelp.Append("\tHH\tHeure exprimée en deux chiffres.\n");
            strbHelp.Append("\ne) L'heure : Les minutes\n");
            strbHelp.Append("\tm\tHeure exprimée en un ou deux chiffres.\n");
            strbHelp.Append("\tmm\tHeure exprimée en deux chiffres.\n");
            strbHelp.Append("\nL'étoile ( * ) représente l'ancien nom du fichier.");
            strbHelp.Append("\nLe backslash ( \\ ) permet de créer un (ou des) sous-dossier(s).");
            strbHelp.Append("\nLe point ( . ) permet de changer l'extension du fichier.");
            sbpEtat.Text = "Prêt...";
            return strbHelp.ToString();
        }
        #endregion
    }
}

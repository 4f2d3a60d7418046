/*
 * Shows a small about dialog. The constructor fills the title and the application label from the
 * product name and version strings built by getVersion. The two picture boxes paint the owner's
 * icon and this form's own icon at 48 pixels, the link label opens a web page, and OK closes the
 * dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace Photo_Dating
{
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.LinkLabel lnkQuarezaSoftwares;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Label lblAuthor;
		private System.Windows.Forms.Label lblApplication;
		private System.Windows.Forms.PictureBox picIcon;
		private System.Windows.Forms.PictureBox picDS;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmAbout()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The designer title ends with a trailing space, so the product name and the short
			// version (for example "1.2") are appended to it.
			this.Text = this.Text + Application.ProductName + " " + getVersion(true);
			lblApplication.Text = Application.ProductName + "     " + getVersion(false);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			this.lnkQuarezaSoftwares = new System.Windows.Forms.LinkLabel();
			this.cmdOK = new System.Windows.Forms.Button();
			this.lblAuthor = new System.Windows.Forms.Label();
			this.lblApplication = new System.Windows.Forms.Label();
			this.picIcon = new System.Windows.Forms.PictureBox();
			this.picDS = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picDS)).BeginInit();
			this.SuspendLayout();
			// 
			// lnkQuarezaSoftwares
			// 
			this.lnkQuarezaSoftwares.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lnkQuarezaSoftwares.LinkColor = System.Drawing.Color.Blue;
			this.lnkQuarezaSoftwares.Location = new System.Drawing.Point(88, 40);
			this.lnkQuarezaSoftwares.Name = "lnkQuarezaSoftwares";
			this.lnkQuarezaSoftwares.Size = new System.Drawing.Size(166, 16);
			this.lnkQuarezaSoftwares.TabIndex = 0;
			this.lnkQuarezaSoftwares.TabStop = true;
			this.lnkQuarezaSoftwares.Text = "http://www.quareza-softwares.example";
			this.lnkQuarezaSoftwares.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lnkQuarezaSoftwares.UseMnemonic = false;
			this.lnkQuarezaSoftwares.VisitedLinkColor = System.Drawing.Color.Blue;
			this.lnkQuarezaSoftwares.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkQuarezaSoftwares_LinkClicked);
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point(136, 64);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(80, 24);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// lblAuthor
			// 
			this.lblAuthor.Location = new System.Drawing.Point(88, 24);
			this.lblAuthor.Name = "lblAuthor";
			this.lblAuthor.Size = new System.Drawing.Size(144, 16);
			this.lblAuthor.TabIndex = 2;
			this.lblAuthor.Text = "Belleza de Quareza-Softwares";
			this.lblAuthor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblApplication
			// 
			this.lblApplication.AutoSize = true;
			this.lblApplication.Location = new System.Drawing.Point(88, 8);
			this.lblApplication.Name = "lblApplication";
			this.lblApplication.Size = new System.Drawing.Size(125, 13);
			this.lblApplication.TabIndex = 3;
			this.lblApplication.Text = "App.Name + App.version";
			// 
			// picIcon
			// 
			this.picIcon.Location = new System.Drawing.Point(8, 8);
			this.picIcon.Name = "picIcon";
			this.picIcon.Size = new System.Drawing.Size(48, 48);
			this.picIcon.TabIndex = 4;
			this.picIcon.TabStop = false;
			this.picIcon.Paint += new System.Windows.Forms.PaintEventHandler(this.picIcon_Paint);
			// 
			// picDS
			// 
			this.picDS.Location = new System.Drawing.Point(288, 8);
			this.picDS.Name = "picDS";
			this.picDS.Size = new System.Drawing.Size(48, 48);
			this.picDS.TabIndex = 5;
			this.picDS.TabStop = false;
			this.picDS.Paint += new System.Windows.Forms.PaintEventHandler(this.picDS_Paint);
			// 
			// frmAbout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(346, 91);
			this.ControlBox = false;
			this.Controls.Add(this.picDS);
			this.Controls.Add(this.picIcon);
			this.Controls.Add(this.lblApplication);
			this.Controls.Add(this.lblAuthor);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lnkQuarezaSoftwares);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "À propos de ";
			((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picDS)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void cmdOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
			// Disposing after closing means this instance cannot be shown again, so a new frmAbout
			// is needed each time.
			this.Dispose();
		}

		private void picIcon_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws the owner's icon, so the form must be shown with an owner; Owner being null
			// throws here.
			// The 48 x 48 copy is released once drawn.
			using (Icon icone = new Icon(Owner.Icon, 48, 48))
			{ e.Graphics.DrawIcon(icone, 0,0); }
		}

		private void picDS_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws the form's own icon, loaded from its resources, at 48 x 48.
			using (Icon icone = new Icon(this.Icon, 48, 48))
			{ e.Graphics.DrawIcon(icone, 0,0); }
		}

		private void lnkQuarezaSoftwares_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			ProcessStartInfo psi = new ProcessStartInfo("http://www.quareza-softwares.example");
			// Shell execution hands the address to the system's default handler instead of
			// starting it as a program.
			psi.UseShellExecute = true;
			psi.Verb = "open";
			Process.Start(psi);
		}

		private string getVersion(bool blnShort)
		{
			string[] tbVer;
			string retVal;
			/* Get Informations to build strings */
			tbVer = Application.ProductVersion.Split('.');

			retVal = "";
			if (tbVer[0].Equals("0")) { retVal = "Bêta "; 
			}
			else retVal = tbVer[0] + ".";

			retVal += tbVer[1];
			if (blnShort)
			{
				return retVal;
			}
			if (!tbVer[2].Equals("0")) { retVal = retVal + " rev" + tbVer[2]; }
			retVal = retVal + " (build " + tbVer[3] + ")";

			return retVal;

		}
	}
}

using System;
using System.Windows.Forms;
using System.Drawing;
using Photo_Dating.Properties;

namespace Photo_Dating
{
    partial class frmEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Button cmdApply;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.TextBox txtPattern;
        private System.Windows.Forms.ComboBox cboPatterns;
        private System.Windows.Forms.Button cmdAdd;
        private System.Windows.Forms.Button cmdRemove;
        private System.Windows.Forms.Button cmdEdit;
        private System.ComponentModel.IContainer components;
        private bool EditMode;


        private System.Windows.Forms.ToolTip ttpbAide;
        private System.Windows.Forms.PictureBox picHelp;
        private Int32 EditIndex;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cmdApply = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.txtPattern = new System.Windows.Forms.TextBox();
            this.cboPatterns = new System.Windows.Forms.ComboBox();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.cmdEdit = new System.Windows.Forms.Button();
            this.ttpbAide = new System.Windows.Forms.ToolTip(this.components);
            this.picHelp = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdApply
            // 
            this.cmdApply.Enabled = false;
            this.cmdApply.Location = new System.Drawing.Point(136, 72);
            this.cmdApply.Name = "cmdApply";
            this.cmdApply.Size = new System.Drawing.Size(75, 23);
            this.cmdApply.TabIndex = 7;
            this.cmdApply.Text = "Appliquer";
            this.cmdApply.UseVisualStyleBackColor = true;
            this.cmdApply.Click += new System.EventHandler(this.cmdApply_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(216, 72);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 8;
            this.cmdCancel.Text = "Annuler";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOK
            // 
            this.cmdOK.Enabled = false;
            this.cmdOK.Location = new System.Drawing.Point(56, 72);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 6;
            this.cmdOK.Text = "OK";
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // txtPattern
            // 
            this.txtPattern.Location = new System.Drawing.Point(8, 40);
            this.txtPattern.Name = "txtPattern";
            this.txtPattern.Size = new System.Drawing.Size(252, 20);
            this.txtPattern.TabIndex = 5;
            this.txtPattern.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtPattern_PreviewKeyDown);
            this.txtPattern.TextChanged += new System.EventHandler(this.txtPattern_TextChanged);
            // 
            // cboPatterns
            // 
            this.cboPatterns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPatterns.FormattingEnabled = true;
            this.cboPatterns.Location = new System.Drawing.Point(8, 8);
            this.cboPatterns.Name = "cboPatterns";
            this.cboPatterns.Size = new System.Drawing.Size(224, 21);
            this.cboPatterns.TabIndex = 9;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Enabled = false;
            this.cmdAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdAdd.Location = new System.Drawing.Point(268, 40);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(20, 20);
            this.cmdAdd.TabIndex = 10;
            this.cmdAdd.Tag = Resources.icoNoAdd;
            this.cmdAdd.UseVisualStyleBackColor = true;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            this.cmdAdd.Paint += new System.Windows.Forms.PaintEventHandler(this.cmdAdd_Paint);
            this.cmdAdd.EnabledChanged += new System.EventHandler(this.cmdAdd_EnabledChanged);
            // 
            // cmdRemove
            // 
            this.cmdRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdRemove.Location = new System.Drawing.Point(240, 8);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(20, 20);
            this.cmdRemove.TabIndex = 11;
            this.cmdRemove.Tag = Resources.icoRemove;
            this.cmdRemove.UseVisualStyleBackColor = true;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            this.cmdRemove.Paint += new System.Windows.Forms.PaintEventHandler(this.cmdRemove_Paint);
            this.cmdRemove.EnabledChanged += new System.EventHandler(this.cmdRemove_EnabledChanged);
            // 
            // cmdEdit
            // 
            this.cmdEdit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmdEdit.Location = new System.Drawing.Point(268, 8);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.Size = new System.Drawing.Size(20, 20);
            this.cmdEdit.TabIndex = 12;
            this.cmdEdit.Tag = Resources.icoEdition;
            this.cmdEdit.UseVisualStyleBackColor = true;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            this.cmdEdit.Paint += new System.Windows.Forms.PaintEventHandler(this.cmdEdit_Paint);
            this.cmdEdit.EnabledChanged += new System.EventHandler(this.cmdEdit_EnabledChanged);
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
            this.picHelp.Location = new System.Drawing.Point(8, 76);
            this.picHelp.Name = "picHelp";
            this.picHelp.Size = new System.Drawing.Size(16, 16);
            this.picHelp.TabIndex = 16;
            this.picHelp.TabStop = false;
            this.picHelp.Tag = false;
            this.picHelp.Click += new System.EventHandler(this.picHelp_Click);
            this.picHelp.Paint += new System.Windows.Forms.PaintEventHandler(this.picHelp_Paint);
            // 
            // frmEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(297, 100);
            this.Controls.Add(this.picHelp);
            this.Controls.Add(this.cmdEdit);
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.cmdAdd);
            this.Controls.Add(this.cboPatterns);
            this.Controls.Add(this.txtPattern);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "   Editeur de masque";
            ((System.ComponentModel.ISupportInitialize)(this.picHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

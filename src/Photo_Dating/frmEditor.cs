/*
 * Edits the list of renaming masks kept in Configuration.Patterns. The constructor copies that
 * list into the combo box, the text box and the Add, Edit and Remove icon buttons change the
 * combo's items, and OK or Apply copy them back. Edit mode is shared state: cmdEdit_Click sets
 * EditMode and EditIndex, and the next Add click replaces that item and ends the mode. Each icon
 * button draws the icon held in its Tag, and picHelp's Tag toggles the help balloon.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Photo_Dating.Properties;

namespace Photo_Dating
{
    public partial class frmEditor : Form
    {
        /// <summary>
        /// The designer's controls must exist before the combo is filled and selected, so
        /// InitializeComponent runs first.
        /// </summary>
        public frmEditor()
        {
            InitializeComponent();
            /* Chargement de la liste */
            cboPatterns.Items.AddRange(Configuration.Patterns);
            // Selects the first mask, or, when the list is empty, disables Edit and Remove.
            cboPatterns_Update(0);
            /* Mise à jour des boutons OK et Appliquer sur tous les clics */
            cmdRemove.Click += new EventHandler(cmdAll_Click);
            // These handlers are added after the designer's, so cmdAll_Click runs after the Add or
            // Remove handler has changed the list; an edit reaches it only when Add saves it.
            cmdAdd.Click += new EventHandler(cmdAll_Click);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region " Méthodes "

        /// <summary>
        /// Effectue les manipulations necessaires à la mise a jour des boutons Modifier et Supprimer
        /// </summary>
        /// <param name="newest">L'élement sur lequel il faut dérouler la list</param>
        private void cboPatterns_Update(int newest)
        {
            // Selecting an index past the end throws ArgumentOutOfRangeException, and the catch
            // falls back to the last item: removing index 2 of three masks leaves two, so index 2
            // fails and 1 is selected. With no items the fallback is -1, which clears the
            // selection, disables Edit and Remove and sends focus to the text box.
            try
            {
                cboPatterns.SelectedIndex = newest;
                cboPatterns.Focus();
                cmdEdit.Enabled = true;
                cmdRemove.Enabled = true;
            }
            catch (ArgumentOutOfRangeException)
            {
                cboPatterns.SelectedIndex = cboPatterns.Items.Count - 1;
                if (cboPatterns.SelectedIndex == -1)
                {
                    cmdEdit.Enabled = false;
                    cmdRemove.Enabled = false;
                    txtPattern.Focus();
                }
            }
        }


        /// <summary>
        /// Returns the help text for the balloon: the mask syntax and each date and time field with
        /// its meaning, aligned with tabs.
        /// </summary>
        public static string getTexteAide()
        {
            StringBuilder sb = new StringBuilder("Chaque champ doit être entouré par les caractères < >\n");
            sb.Append("Ce qui ne se trouve pas entre < > sera reproduit tel quel.\n");
            sb.Append("La différence entre majuscule et minuscule est importante.\n");
            sb.Append("\na) La date : Le jour\n");
            sb.Append("\td\tJour exprimé en un ou deux chiffres.\n");
            sb.Append("\tdd\tJour exprimé en deux chiffres.\n");
            sb.Append("\tdddd\tJour de la semaine.\n");
            sb.Append("\tddd\tJour de la semaine en trois caractères.\n");
            sb.Append("\nb) La date : Le mois\n");
            sb.Append("\tM\tMois exprimé en un ou deux chiffres.\n");
            sb.Append("\tMM\tMois exprimé en deux chiffres.\n");
            sb.Append("\tMMMM\tMois de l'année.\n");
            sb.Append("\tMMM\tMois de l'année en trois caractères.\n");
            sb.Append("\nc) La date : L'année\n");
            sb.Append("\tYY\tAnnée exprimée en deux chiffres.\n");
            sb.Append("\tYYYY\tAnnée complète.\n");
            sb.Append("\nd) L'heure : Les heures\n");
            sb.Append("\tH\tHeure exprimée en un ou deux chiffres.\n");
            sb.Append("\tHH\tHeure exprimée en deux chiffres.\n");
            sb.Append("\ne) L'heure : Les minutes\n");
            sb.Append("\tm\tHeure exprimée en un ou deux chiffres.\n");
            sb.Append("\tmm\tHeure exprimée en deux chiffres.\n");
            sb.Append("\nL'étoile ( * ) représente l'ancien nom du fichier.");
            sb.Append("\nLe backslash ( \\ ) permet de créer un (ou des) sous-dossier(s).");
            sb.Append("\nLe point ( . ) permet de changer l'extension du fichier.");
            return sb.ToString();
        }

        #endregion

        #region " Evenements "
        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Items are copied in the order shown, so the saved list keeps the user's ordering.
            string[] arrPatterns = new string[cboPatterns.Items.Count];
            cboPatterns.Items.CopyTo(arrPatterns, 0);
            Configuration.Patterns = arrPatterns;
            /* Fermeture de l'interface */
            this.Close();
        }

        /// <summary>
        /// Saves like OK but keeps the form open, then greys Apply and OK until the next Add or
        /// Remove enables them again.
        /// </summary>
        private void cmdApply_Click(object sender, EventArgs e)
        {
            string[] arrPatterns = new string[cboPatterns.Items.Count];
            cboPatterns.Items.CopyTo(arrPatterns, 0);
            Configuration.Patterns = arrPatterns;
            /* Remettre Appliquer à Griser */
            cmdApply.Enabled = false;
            cmdOK.Enabled = false;
        }

        private void cmdRemove_Click(object sender, EventArgs e)
        {
            // Remove is disabled while the list is empty, so SelectedIndex is a real item here.
            // Passing the same index to cboPatterns_Update selects the item that moved up into it,
            // or the new last one.
            int oldest = cboPatterns.SelectedIndex;
            cboPatterns.Items.RemoveAt(oldest);
            cboPatterns_Update(oldest);
            cboPatterns.Focus();
        }

        private void cmdRemove_Paint(object sender, PaintEventArgs e)
        {
            // Tag holds the Icon for the current Enabled state, drawn over the flat button at a
            // fixed offset.
            e.Graphics.DrawIcon((Icon)cmdRemove.Tag, 3, 1);
        }

        private void cmdRemove_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdRemove.Enabled == true)
            { cmdRemove.Tag = Resources.icoRemove; }
            else
            { cmdRemove.Tag = Resources.icoNoRemove; }
            // Refresh repaints at once, so Paint draws the icon just stored in Tag.
            cmdRemove.Refresh();
        }

        private void cmdAdd_Click(object sender, EventArgs e)
        {
            if (!EditMode)
            {
                // Inserts just after the selection; with nothing selected, -1 + 1 puts the mask
                // first.
                int newest = cboPatterns.SelectedIndex + 1;
                cboPatterns.Items.Insert(newest, txtPattern.Text);
                cboPatterns_Update(newest);
            }
            else
            {
                // In edit mode the entry is replaced in place. The combo and Remove were disabled
                // when editing began, so EditIndex still points at the same item.
                cboPatterns.Items.RemoveAt(EditIndex);
                cboPatterns.Items.Insert(EditIndex, txtPattern.Text);
                cboPatterns_Update(EditIndex);
                EditMode = false;
                cboPatterns.Enabled = true;
            }
            // Clearing the text fires TextChanged, which disables Add until a new mask is typed.
            txtPattern.Text = "";
            cboPatterns.Focus();
        }

        private void cmdAdd_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawIcon((Icon)cmdAdd.Tag, 3, 1);
        }

        private void cmdAdd_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdAdd.Enabled == true)
            { cmdAdd.Tag = Resources.icoAdd; }
            else
            { cmdAdd.Tag = Resources.icoNoAdd; }
            cmdAdd.Refresh();
        }

        private void cmdEdit_Click(object sender, EventArgs e)
        {
            // Edit is disabled while the list is empty, so an item is selected here; the caret is
            // put at the end of the loaded mask.
            txtPattern.Text = cboPatterns.SelectedItem.ToString();
            txtPattern.SelectionLength = 0;
            txtPattern.SelectionStart = txtPattern.Text.Length;
            EditMode = true;
            EditIndex = cboPatterns.SelectedIndex;
            // Locking the combo and Remove keeps EditIndex valid until Add ends edit mode, which
            // enables Remove again.
            cboPatterns.Enabled = false;
            cmdRemove.Enabled = false;
            txtPattern.Focus();
        }

        private void cmdEdit_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawIcon((Icon)cmdEdit.Tag, 2, 2);
        }

        private void cmdEdit_EnabledChanged(object sender, EventArgs e)
        {
            if (cmdEdit.Enabled == true)
            { cmdEdit.Tag = Resources.icoEdition; }
            else
            { cmdEdit.Tag = Resources.icoNoEdition; }
            cmdEdit.Refresh();
        }

        /* Reaffiche Appliquer et OK quand un changement est fait sur l'interface */
        private void cmdAll_Click(object sender, EventArgs e)
        {
            // Any Add or Remove marks the list as changed, so OK and Apply become available.
            cmdOK.Enabled = true;
            cmdApply.Enabled = true;
        }

        private void txtPattern_TextChanged(object sender, EventArgs e)
        {
            // An empty mask can't be added: Add stays disabled, with its greyed icon, while the
            // text box is empty.
            cmdAdd.Enabled = !(txtPattern.Text.Equals(""));
        }

        private void txtPattern_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Enter moves focus to Add, so a second Enter presses it.
            if (e.KeyCode == Keys.Return)
            { cmdAdd.Focus(); }
        }

        private void picHelp_Paint(object sender, PaintEventArgs e)
        {
            // Tag holds a bool for whether the balloon is shown. The designer sets it to false,
            // and the cast depends on that. Each read of a resource icon is a new Icon, released
            // once drawn.
            using (Icon icoAide = (bool)picHelp.Tag == true ? Properties.Resources.icoHelp : Properties.Resources.icoNoHelp)
            {
                e.Graphics.DrawIcon(icoAide, 0, 0);
            }
        }

        private void picHelp_Click(object sender, EventArgs e)
        {
            // The flag in Tag decides whether to hide or show the balloon, and is flipped to
            // match.
            if ((bool)picHelp.Tag == true)
            {
                /* Éteindre la bulle */
                ttpbAide.Hide(txtPattern);
                picHelp.Tag = false;
            }
            else
            {
                /* allumer la bulle */
                ttpbAide.Show("Chargement...", txtPattern);
                // The second Show replaces the placeholder text with the full help.
                ttpbAide.Show(frmEditor.getTexteAide(), txtPattern);
                picHelp.Tag = true;
            }
            // Repaints picHelp so its icon matches the new Tag.
            picHelp.Refresh();
        }
        #endregion
    }
}

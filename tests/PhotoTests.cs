/*
 * Tests the main window with a single photo. It covers loading from the start path, from the open
 * dialog and from a drop, the name built from the mask, renaming into a subfolder, copying, a
 * clash with an existing file, and files that can't be read. Each test gets a folder with p1.jpg,
 * edited in 2010 but taken 2006-07-11 14:38:53, so the expected names show that the date taken is
 * used. Ouvrir and Renommer wrap the constructor and the rename click with a watcher that records
 * each message box into messages and answers it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Photo_Dating;
using Xunit;

/// <summary>The main window with one photo, under the path separator of the system.</summary>
public class PhotoTests : IDisposable
{
    readonly string dossier = Outils.Dossier();
    readonly string photo;
    readonly List<string> messages = new List<string>();
    /// <summary>
    /// Set by Ouvrir or by the test and disposed by Dispose. A test that opens a second window
    /// disposes the first itself.
    /// </summary>
    frmMain fenetre;

    public PhotoTests()
    {
        Outils.Reglages(Outils.MasqueParDefaut, CheckState.Unchecked);
        // Retouchée en 2010, la photo garde sa date de prise de vue.
        photo = Outils.Photo(dossier, "p1.jpg", "2010:05:06 07:08:09", "2006:07:11 14:38:53");
    }

    public void Dispose()
    {
        if (fenetre != null)
        { fenetre.Dispose(); }
    }

    frmMain Ouvrir(string chemin, DialogResult reponse)
    {
        // The constructor may itself show a message box for a bad file, so the watcher must
        // already be running while it executes.
        using (Outils.Messages(messages, reponse))
        { fenetre = new frmMain(chemin); }
        fenetre.Show();
        return fenetre;
    }

    string Texte(string controle)
    {
        return Outils.Controle<Control>(fenetre, controle).Text;
    }

    void Renommer(DialogResult reponse)
    {
        using (Outils.Messages(messages, reponse))
        { Outils.Controle<Button>(fenetre, "cmdRename").PerformClick(); }
    }

    [Fact]
    public void UnePhotoDonneeAuDemarrageEstChargee()
    {
        Ouvrir(photo, DialogResult.OK);
        Assert.Equal("p1.jpg", Texte("lblFileName"));
        Assert.Equal("2006-07-11, 14h38.jpg", Texte("lblNewFileName"));
        // The picker holds the full date taken, seconds included, though the mask drops them.
        Assert.Equal(new DateTime(2006, 7, 11, 14, 38, 53), Outils.Controle<DateTimePicker>(fenetre, "dtpDate").Value);
        Assert.True(Outils.Controle<Button>(fenetre, "cmdRename").Enabled);

        // Une photo sans extension n'en reçoit pas.
        fenetre.Dispose();
        // A copy without an extension keeps none in its new name.
        File.Copy(photo, Path.Combine(dossier, "p2"));
        Ouvrir(Path.Combine(dossier, "p2"), DialogResult.OK);
        Assert.Equal("2006-07-11, 14h38", Texte("lblNewFileName"));
    }

    [Fact]
    public void LaPhotoChoisieDansLaBoiteDeDialogueEstChargee()
    {
        fenetre = new frmMain();
        fenetre.Show();
        // Le dossier où la boîte s'ouvre existe, comme chez l'utilisateur ; sinon Mono demande un autre dossier.
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
        FileDialog dialogue = (FileDialog)Outils.Champ(fenetre, "ofdPhoto");
        // The watcher fills the dialog's file name box with the photo path and clicks its open
        // button, both private fields of FileDialog.
        using (new Fenetres("DialogForm", delegate
        {
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialogue)).Text = photo;
            ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialogue)).PerformClick();
        }))
        { Outils.Controle<Button>(fenetre, "cmdPhoto").PerformClick(); }
        Assert.Equal("p1.jpg", Texte("lblFileName"));
        Assert.Equal("2006-07-11, 14h38.jpg", Texte("lblNewFileName"));
    }

    [Fact]
    public void UnePhotoDeposeeSurLApercuEstChargee()
    {
        fenetre = new frmMain();
        fenetre.Show();
        // A file drop of the photo path, handed straight to the private handler.
        DragEventArgs depot = new DragEventArgs(new DataObject(DataFormats.FileDrop, new string[] { photo }), 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
        Outils.Appeler(fenetre, "gpbPreview_DragDrop", fenetre, depot);
        Assert.Equal("p1.jpg", Texte("lblFileName"));
        Assert.Equal("2006-07-11, 14h38.jpg", Texte("lblNewFileName"));
    }

    [Fact]
    public void LeMasqueRefaitLeNomEtRefuseLesCaracteresInterdits()
    {
        Ouvrir(photo, DialogResult.OK);
        ComboBox masque = Outils.Controle<ComboBox>(fenetre, "cboPattern");
        masque.Text = "<yyyy>-<MM>-<dd> (*)";
        // * stands for the old name without its extension, p1.
        Assert.Equal("2006-07-11 (p1).jpg", Texte("lblNewFileName"));
        // A colon and a question mark are both refused: each clears the new name, shows the
        // invalid-name status and disables rename.
        foreach (string interdit in new string[] { "<HH>:<mm>", "<yyyy>?" })
        {
            masque.Text = interdit;
            Assert.Equal("", Texte("lblNewFileName"));
            Assert.Equal("Nom de fichier invalide...", Outils.Etat(fenetre));
            Assert.False(Outils.Controle<Button>(fenetre, "cmdRename").Enabled);
        }
    }

    [Fact]
    public void RenommerDeplaceLaPhotoDansUnSousDossierDeSonDossier()
    {
        Ouvrir(photo, DialogResult.OK);
        // The backslash makes a folder named from the date, inside the photo's folder. The message
        // gives the path relative to that folder.
        Outils.Controle<ComboBox>(fenetre, "cboPattern").Text = @"<yyyy>-<MM>-<dd>\*";
        Renommer(DialogResult.OK);
        Assert.Equal(new string[] { "La photo \"p1.jpg\" a été renommée en \"2006-07-11\\p1.jpg\"." }, messages);
        Assert.False(File.Exists(photo));
        Assert.True(File.Exists(Path.Combine(dossier, "2006-07-11", "p1.jpg")));
        Assert.Equal("p1.jpg", Texte("lblFileName"));
        Assert.Equal("Prêt...", Outils.Etat(fenetre));
    }

    [Fact]
    public void FaireUneCopieCopieLaPhoto()
    {
        Ouvrir(photo, DialogResult.OK);
        Outils.Controle<CheckBox>(fenetre, "chkBackup").Checked = true;
        Renommer(DialogResult.OK);
        Assert.Equal(new string[] { "La photo \"p1.jpg\" a été copiée en \"2006-07-11, 14h38.jpg\"." }, messages);
        // With copy checked, the original stays and the copy takes the new name.
        Assert.True(File.Exists(photo));
        Assert.True(File.Exists(Path.Combine(dossier, "2006-07-11, 14h38.jpg")));
    }

    [Fact]
    public void UneCibleExistanteProposeDeRecommencerOuDAnnuler()
    {
        // A photo without a date already holds the target name. Its size is kept to show that it
        // isn't overwritten.
        string cible = Outils.Photo(dossier, "2006-07-11, 14h38.jpg", null);
        long taille = new FileInfo(cible).Length;
        Ouvrir(photo, DialogResult.OK);
        // One box comes up for the clash. Cancel leaves both files and the current photo as they
        // were.
        Renommer(DialogResult.Cancel);
        Assert.Single(messages);
        Assert.True(File.Exists(photo));
        Assert.Equal(taille, new FileInfo(cible).Length);
        Assert.Equal("p1.jpg", Texte("lblFileName"));
    }

    [Fact]
    public void LesFichiersSansPhotoOuSansDateSontRefuses()
    {
        File.WriteAllText(Path.Combine(dossier, "faux.jpg"), "pas une image");
        Ouvrir(Path.Combine(dossier, "faux.jpg"), DialogResult.OK);
        fenetre.Dispose();
        Ouvrir(Outils.Photo(dossier, "sansdate.jpg", null), DialogResult.OK);
        // Text in a .jpg file gives the first message, and a JPEG with no EXIF gives the second.
        Assert.Equal(new string[] {
            "Le fichier sélectionné n'est pas un fichier JPEG valide",
            "La photo sélectionnée ne possède pas d'informations EXIF valide" }, messages);
        // Rename stays disabled for the photo with no date.
        Assert.False(Outils.Controle<Button>(fenetre, "cmdRename").Enabled);
    }
}

/*
 * Tests the folder mode, both through the main window and by driving Dossier directly. Each test
 * gets a new temporary folder with three photos: a and b taken in the same minute, and c in
 * another year. Noms walks a Dossier from its current photo until an IndexOutOfRangeException,
 * pairing each file name with its new name. An observer records each notification as text. Tests
 * cover duplicates numbered by conditional zones and counters, a mask change midway and invalid
 * masks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Photo_Dating;
using Xunit;

/// <summary>A folder of photos: in the main window, and Dossier's naming rules.</summary>
public class DossierTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test has its own folder and its own list
    /// of states.
    /// </summary>
    readonly string dossier = Outils.Dossier();
    readonly List<string> etats = new List<string>();

    public DossierTests()
    {
        Outils.Photo(dossier, "a.jpg", "2006:07:11 14:38:10");
        Outils.Photo(dossier, "b.jpg", "2006:07:11 14:38:53");
        Outils.Photo(dossier, "c.jpeg", "2007:01:02 09:05:00");
    }

    class Observateur : IObserver
    {
        public List<string> Etats;
        /// <summary>
        /// Stored as text, such as "Recherche de doublons" or "Chargement : a.jpg".
        /// </summary>
        public void Notify(object anObject)
        { Etats.Add(anObject.ToString()); }
    }

    /// <summary>Each photo of the folder, from its current one, with its new name.</summary>
    List<string> Noms(string masque, out Dossier photos, string chemin = null)
    {
        // chemin lets a test give the folder in another form, such as with a trailing separator.
        photos = new Dossier(chemin ?? dossier, masque, new Observateur { Etats = etats });
        List<string> noms = new List<string>();
        try
        {
            // The loop leaves only through an IndexOutOfRangeException, which the tests take as
            // the end of the folder. Dispose is called on that path.
            while (true)
            {
                noms.Add(photos.Current.FileName + " > " + photos.GetNewName());
                photos.Next();
            }
        }
        catch (IndexOutOfRangeException)
        { photos.Dispose(); }
        return noms;
    }

    static string Texte(Form fenetre, string controle)
    {
        return Outils.Controle<Control>(fenetre, controle).Text;
    }

    [Fact]
    public void LaFenetreRenommePasseEtCopieLesPhotosDuDossier()
    {
        // The conditional zone numbers a and b, which share a date, and leaves c unnumbered.
        Outils.Reglages("<yyyy>-<MM>-<dd><?_<#>?>", CheckState.Unchecked);
        using (frmMain fenetre = new frmMain())
        {
            fenetre.Show();
            // LoadDossier is private, so it is called by reflection.
            Outils.Appeler(fenetre, "LoadDossier", dossier);
            Assert.Equal("a.jpg > 2006-07-11_1.jpg", Texte(fenetre, "lblFileName") + " > " + Texte(fenetre, "lblNewFileName"));
            ComboBox masque = Outils.Controle<ComboBox>(fenetre, "cboPattern");
            // <ss> gives "00" for c's seconds, and * its old name without extension. With this
            // mask the current photo shown is c.jpeg.
            masque.Text = "<ss> *";
            Assert.Equal("c.jpeg > 00 c.jpeg", Texte(fenetre, "lblFileName") + " > " + Texte(fenetre, "lblNewFileName"));
            masque.Text = "<yyyy>-<MM>-<dd><?_<#>?>";
            Button renommer = Outils.Controle<Button>(fenetre, "cmdRename");
            // a is renamed 2006-07-11_1.jpg, as the final listing shows, and the window moves to
            // b, numbered _2.
            renommer.PerformClick();
            Assert.Equal("b.jpg > 2006-07-11_2.jpg", Texte(fenetre, "lblFileName") + " > " + Texte(fenetre, "lblNewFileName"));

            // A colon can't be in a file name, so the mask is refused and rename is disabled.
            masque.Text = "<HH>:<mm>";
            Assert.Equal("Nom de fichier invalide...", Outils.Etat(fenetre));
            Assert.False(renommer.Enabled);
            masque.Text = "* (<yyyy>)";
            Assert.Equal("b.jpg > b (2006).jpg", Texte(fenetre, "lblFileName") + " > " + Texte(fenetre, "lblNewFileName"));

            // Skip leaves b under its own name and moves to c.
            Outils.Controle<Button>(fenetre, "cmdSkip").PerformClick();
            Assert.Equal("c.jpeg > c (2007).jpeg", Texte(fenetre, "lblFileName") + " > " + Texte(fenetre, "lblNewFileName"));
            Outils.Controle<CheckBox>(fenetre, "chkBackup").Checked = true;
            // With copy checked, c is copied as "c (2007).jpeg" and kept. It is the last photo, so
            // the labels empty and both buttons turn off.
            renommer.PerformClick();

            Assert.Equal("", Texte(fenetre, "lblFileName"));
            Assert.False(renommer.Enabled);
            Assert.False(Outils.Controle<Button>(fenetre, "cmdSkip").Enabled);
        }
        // Ordinal order puts '2' before 'b', and "c (" before "c." because a space (32) sorts
        // before '.' (46).
        Assert.Equal(new string[] { "2006-07-11_1.jpg", "b.jpg", "c (2007).jpeg", "c.jpeg" },
                     Directory.GetFiles(dossier).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
    }

    [Fact]
    public void UnDossierSansJpegDonneUnMessageEtNeChargeRien()
    {
        List<string> messages = new List<string>();
        using (frmMain fenetre = new frmMain())
        {
            fenetre.Show();
            using (Outils.Messages(messages, DialogResult.OK))
            { Outils.Appeler(fenetre, "LoadDossier", Outils.Dossier()); }
            // An empty folder gives one message box, answered OK, and nothing is loaded.
            Assert.Equal(new string[] { "Le dossier sélectionné ne contient aucune photo JPEG" }, messages);
            Assert.Equal("", Texte(fenetre, "lblFileName"));
            Assert.False(Outils.Controle<Button>(fenetre, "cmdSkip").Enabled);
        }
    }

    [Fact]
    public void LeCompteurNumeroteLesPhotosSurSaLargeur()
    {
        Dossier photos;
        List<string> noms = Noms("<yyyy>_<###>", out photos);
        // <###> pads the counter to three digits. Whatever the order, the three photos get 001 to
        // 003, read after the last '_'.
        Assert.Equal(new string[] { "001", "002", "003" }, noms.Select(n => n.Substring(n.LastIndexOf('_') + 1, 3)).OrderBy(n => n));
        Assert.Contains(noms, n => n.StartsWith("c.jpeg > 2007_"));
    }

    /// <summary>
    /// First case: only a and b share 2006-07-11, so they alone get _1 and _2, and Doublons is
    /// false. Second case: a and b would both be 2006.jpg with no counter, so Doublons is true.
    /// </summary>
    [Theory]
    [InlineData("<yyyy>-<MM>-<dd><?_<#>?>", "a.jpg > 2006-07-11_1.jpg|b.jpg > 2006-07-11_2.jpg|c.jpeg > 2007-01-02.jpeg", false)]
    [InlineData("<yyyy>", "a.jpg > 2006.jpg|b.jpg > 2006.jpg|c.jpeg > 2007.jpeg", true)]
    public void LaZoneConditionnelleNumeroteLesSeulsDoublons(string masque, string attendus, bool doublons)
    {
        Dossier photos;
        List<string> noms = Noms(masque, out photos);
        Assert.Equal(attendus, string.Join("|", noms.OrderBy(n => n, StringComparer.Ordinal)));
        Assert.Equal(doublons, photos.Doublons);
        // The duplicate search is reported to the observer in both cases.
        Assert.Contains("Recherche de doublons", etats);
    }

    [Fact]
    public void LesDoublonsSontNumerotesParDateDePriseDeVueMemeSeparesParUneAutrePhoto()
    {
        // d, prise à la même minute que a et b mais après c, a été retouchée en 2012. Le dossier
        // est donné avec son séparateur final, comme la racine d'un disque.
        Outils.Photo(dossier, "d.jpg", "2012:01:01 00:00:00", "2008:03:04 14:38:00");
        Dossier photos;
        // d's date taken, 14:38 on 2008-03-04, is used rather than its 2012 edit date, so its
        // minute 38 joins a and b. Third by date taken, it gets _3, even though c comes between b
        // and d.
        List<string> noms = Noms("<mm><?_<#>?>", out photos, dossier + Path.DirectorySeparatorChar);
        Assert.Equal("a.jpg > 38_1.jpg|b.jpg > 38_2.jpg|c.jpeg > 05.jpeg|d.jpg > 38_3.jpg",
                     string.Join("|", noms.OrderBy(n => n, StringComparer.Ordinal)));
    }

    [Fact]
    public void UnNouveauMasqueLaisseLesPhotosDejaTraiteesEtRecalculeLesDoublons()
    {
        Dossier photos = new Dossier(dossier, "<yyyy>-<MM>-<dd><?_<#>?>", new Observateur { Etats = etats });
        // Once a is passed, a new mask leaves it alone. With <ss> the current photo is c, named
        // 00.jpeg.
        photos.Next();
        photos.Pattern = "<ss>";
        Assert.Equal("c.jpeg > 00.jpeg", photos.Current.FileName + " > " + photos.GetNewName());
        // b et c ont été prises un mardi.
        photos.Pattern = "<ddd>.jpg";
        // Same day name for b and c, so there are duplicates. Adding <#> makes every name distinct
        // and clears the flag.
        Assert.True(photos.Doublons);
        photos.Pattern = "<ddd>_<#>.jpg";
        Assert.False(photos.Doublons);
        photos.Dispose();
    }

    [Fact]
    public void UnMasqueInvalideEstSignale()
    {
        Dossier photos;
        Noms("<HH>:<mm>", out photos);
        // Each photo is still loaded and reported, but the last state is the invalid-name message.
        Assert.Equal("Nom de fichier invalide...", etats.Last());
        Assert.Contains("Chargement : a.jpg", etats);
    }
}

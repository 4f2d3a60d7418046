/*
 * Checks that the program's settings outlive a restart. Each start runs in a new application
 * domain through Programme.Lancer, with a driver delegate that acts on or reads the main window
 * and stores a summary string in the domain's data. Demarrer collects that string and unloads the
 * domain. Relire reports the mask box text, the copy box state and the mask count, next to the
 * same three values read from the registry key. Tests compare these summaries across starts, and
 * also load Configuration straight from values written into the key.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Photo_Dating;
using Xunit;

/// <summary>The settings in the registry, the main window that shows them and the mask editor.</summary>
public class ConfigurationTests
{
    /// <summary>
    /// Registry path under HKEY_CURRENT_USER, the same key that Programme.Lancer flushes before
    /// each start.
    /// </summary>
    const string Cle = @"Software\Quareza-Softwares\Photo Dating";
    const string AutreMasque = "<yyyy>_<MM>_<dd>_<HH>_<mm>";

    /// <summary>
    /// Runs in the new domain before Main. The action fires once the main window is open, and the
    /// program then exits. It stores "mask|state|count" for the window and "mask|count|copy" for
    /// the registry.
    /// </summary>
    static void Relire()
    {
        Programme.Fenetre(delegate (Form fenetre)
        {
            // The first test relies on the key already holding values by the time the main window
            // is open.
            RegistryKey cle = Registry.CurrentUser.OpenSubKey(Cle);
            AppDomain.CurrentDomain.SetData("fenetre", Outils.Controle<ComboBox>(fenetre, "cboPattern").Text + "|"
                + Outils.Controle<CheckBox>(fenetre, "chkBackup").CheckState + "|"
                + Outils.Controle<ComboBox>(fenetre, "cboPattern").Items.Count);
            // Patterns is stored as a string array, hence the cast and its length.
            AppDomain.CurrentDomain.SetData("registre", cle.GetValue("CurrentPattern") + "|"
                + ((string[])cle.GetValue("Patterns")).Length + "|" + cle.GetValue("Faire une copie"));
        });
    }

    /// <summary>
    /// The photo to rename comes from the arguments given to Demarrer.
    /// </summary>
    static void CopierAvecUnAutreMasque()
    {
        Programme.Fenetre(delegate (Form fenetre)
        {
            Outils.Controle<ComboBox>(fenetre, "cboPattern").Text = AutreMasque;
            Outils.Controle<CheckBox>(fenetre, "chkBackup").Checked = true;
            // Closes the rename's message box with OK, so that the click returns and the program
            // can reach Application.Exit.
            using (Outils.Messages(new System.Collections.Generic.List<string>(), DialogResult.OK))
            { Outils.Controle<Button>(fenetre, "cmdRename").PerformClick(); }
        });
    }

    /// <summary>
    /// A key the driver never set reads as null and adds an empty part. Unloading the domain lets
    /// the next start read the settings anew.
    /// </summary>
    static string Demarrer(CrossAppDomainDelegate pilote, params string[] arguments)
    {
        AppDomain domaine = Programme.Lancer(pilote, arguments);
        string vu = domaine.GetData("fenetre") + "||" + domaine.GetData("registre");
        AppDomain.Unload(domaine);
        return vu;
    }

    [Fact]
    public void LePremierDemarrageEcritLesValeursParDefautQuiSontRelues()
    {
        Configuration.Initialize();
        // false: no exception when the tree is already absent, so the next start is always a first
        // start.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Quareza-Softwares", false);
        // Window and registry agree: default mask, copy unchecked, twelve masks, and a False copy
        // flag.
        Assert.Equal(Outils.MasqueParDefaut + "|Unchecked|12||" + Outils.MasqueParDefaut + "|12|False", Demarrer(Relire));

        // The reverse direction: values written straight into the key are what Initialize loads,
        // and a true copy flag becomes CheckState.Checked.
        RegistryKey cle = Registry.CurrentUser.CreateSubKey(Cle);
        cle.SetValue("CurrentPattern", AutreMasque);
        cle.SetValue("Patterns", new string[] { AutreMasque, "<yyyy>" });
        cle.SetValue("Faire une copie", true);
        Configuration.Initialize();
        Assert.Equal(AutreMasque, Configuration.CurrentPattern);
        Assert.Equal(new string[] { AutreMasque, "<yyyy>" }, Configuration.Patterns);
        Assert.Equal(CheckState.Checked, Configuration.Backup);
    }

    [Fact]
    public void LeMasqueEtLaCopieDUnRenommageSontCeuxDuDemarrageSuivant()
    {
        // Defaults first, so the mask and copy state seen on the second start can only come from
        // the rename.
        Outils.Reglages(Outils.MasqueParDefaut, CheckState.Unchecked);
        string dossier = Outils.Dossier();
        Outils.Photo(dossier, "p1.jpg", "2006:07:11 14:38:53");
        Demarrer(CopierAvecUnAutreMasque, Path.Combine(dossier, "p1.jpg"));
        // The EXIF date 2006:07:11 14:38:53 under <yyyy>_<MM>_<dd>_<HH>_<mm> gives
        // 2006_07_11_14_38.jpg.
        Assert.True(File.Exists(Path.Combine(dossier, "2006_07_11_14_38.jpg")));
        Assert.StartsWith(AutreMasque + "|Checked|", Demarrer(Relire));
    }

    [Fact]
    public void LEditeurEnregistreLesMasquesQueLaFenetreListeAuDemarrageSuivant()
    {
        Outils.Reglages(Outils.MasqueParDefaut, CheckState.Unchecked);
        Configuration.Patterns = new string[] { "<yyyy>", "<MM>" };
        using (frmEditor editeur = new frmEditor())
        {
            editeur.Show();
            ComboBox liste = Outils.Controle<ComboBox>(editeur, "cboPatterns");
            TextBox masque = Outils.Controle<TextBox>(editeur, "txtPattern");
            Button ajouter = Outils.Controle<Button>(editeur, "cmdAdd");
            masque.Text = "<dd>";
            ajouter.PerformClick();
            // The new mask goes in at the second position, not at the end.
            Assert.Equal(new object[] { "<yyyy>", "<dd>", "<MM>" }, liste.Items.Cast<object>());
            // Edit puts "<dd>" back into the text box, so the editor is now modifying it.
            Outils.Controle<Button>(editeur, "cmdEdit").PerformClick();
            Assert.Equal("<dd>", masque.Text);
            // Supprimer ne touche pas à la liste pendant une modification.
            Outils.Controle<Button>(editeur, "cmdRemove").PerformClick();
            masque.Text = "<dddd>";
            // Adding while modifying replaces "<dd>" by "<dddd>" in place, rather than making a
            // fourth entry.
            ajouter.PerformClick();
            liste.SelectedIndex = 0;
            // Removes "<yyyy>", at index 0.
            Outils.Controle<Button>(editeur, "cmdRemove").PerformClick();
            Assert.Equal(new object[] { "<dddd>", "<MM>" }, liste.Items.Cast<object>());

            Button appliquer = Outils.Controle<Button>(editeur, "cmdApply");
            // Apply writes the list to Configuration.Patterns and leaves both Apply and OK
            // disabled.
            appliquer.PerformClick();
            Assert.Equal(new string[] { "<dddd>", "<MM>" }, Configuration.Patterns);
            Assert.False(appliquer.Enabled);
            Assert.False(Outils.Controle<Button>(editeur, "cmdOK").Enabled);

            masque.Text = "<HH>";
            ajouter.PerformClick();
            // The mask added after Apply is saved by OK as well, as the last assertion shows.
            Outils.Controle<Button>(editeur, "cmdOK").PerformClick();
            Assert.False(editeur.Visible);
        }
        // The next start lists three masks but keeps the default mask and an unchecked copy box.
        Assert.StartsWith(Outils.MasqueParDefaut + "|Unchecked|3||", Demarrer(Relire));
        Configuration.Initialize();
        Assert.Equal(new string[] { "<dddd>", "<HH>", "<MM>" }, Configuration.Patterns);
    }
}

/*
 * Starts the program as a separate run and checks its first screen: the main window's title,
 * status panels, rename button and mask, then the About box opened from it. A second test calls
 * the help icon's click handler twice on a window built in this domain and reads the tooltip after
 * each call.
 */
using System;
using System.Windows.Forms;
using Photo_Dating;
using Xunit;

public class DemarrageTests
{
    /// <summary>
    /// The watcher for the About box is set up before the About click, so it is already looking
    /// when the box opens. It reads the box and closes it with its OK button.
    /// </summary>
    static void Pilote()
    {
        Programme.Fenetre(delegate (Form fenetre)
        {
            fenetre.Refresh();
            AppDomain.CurrentDomain.SetData("fenetre", fenetre.Text + "|" + Outils.Etat(fenetre) + "|"
                + Outils.Controle<StatusBar>(fenetre, "sttbStatut").Panels[0].Text + "|"
                + Outils.Controle<Button>(fenetre, "cmdRename").Enabled + "|"
                + Outils.Controle<ComboBox>(fenetre, "cboPattern").Text);
            new Fenetres("frmAbout", delegate (Form aPropos)
            {
                aPropos.Refresh();
                AppDomain.CurrentDomain.SetData("aPropos", aPropos.Text + "|" + Outils.Controle<Label>(aPropos, "lblApplication").Text);
                Outils.Controle<Button>(aPropos, "cmdOK").PerformClick();
            });
            Outils.Controle<Button>(fenetre, "cmdAbout").PerformClick();
            // Read only after the About click has returned.
            AppDomain.CurrentDomain.SetData("active", fenetre.Enabled);
        });
    }

    [Fact]
    public void LeDemarrageOuvreLaFenetrePrincipaleEtLAPropos()
    {
        Outils.Reglages(Outils.MasqueParDefaut, CheckState.Unchecked);
        AppDomain domaine = Programme.Lancer(Pilote);
        Version version = typeof(frmMain).Assembly.GetName().Version;
        // Panel 0 holds today's date in the current culture's short format, panel 1 "Prêt...".
        // Rename is off, since no photo is loaded.
        Assert.Equal("Photo Dating|Prêt...|" + DateTime.Now.ToShortDateString() + "|False|" + Outils.MasqueParDefaut,
                     domaine.GetData("fenetre"));
        // The label carries the assembly's revision number as its build.
        Assert.Equal("À propos de Photo Dating Bêta 7|Photo Dating     Bêta 7 (build " + version.Revision + ")",
                     domaine.GetData("aPropos"));
        Assert.Equal(true, domaine.GetData("active"));
        AppDomain.Unload(domaine);
    }

    [Fact]
    public void LIconeDAideAllumeEtEteintLaBulle()
    {
        Configuration.Initialize();
        using (frmMain fenetre = new frmMain())
        {
            fenetre.Show();
            PictureBox aide = Outils.Controle<PictureBox>(fenetre, "picHelp");
            // The tooltip is a private field, read by reflection.
            ToolTip bulle = (ToolTip)Outils.Champ(fenetre, "ttpbAide");
            // The first click shows the help text and the second clears it back to "".
            Outils.Appeler(fenetre, "picHelp_Click", aide, EventArgs.Empty);
            Assert.StartsWith("Chaque champ doit être entouré", bulle.GetToolTip(aide));
            Outils.Appeler(fenetre, "picHelp_Click", aide, EventArgs.Empty);
            Assert.Equal("", bulle.GetToolTip(aide));
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Photo_Dating;

// The windows of one test share the thread's message queue and the settings in the registry.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Helpers of the tests: photos made on disk, the program's settings and its windows.
/// </summary>
static class Outils
{
    public const string MasqueParDefaut = "<yyyy>-<MM>-<dd>, <HH>h<mm>";

    /// <summary>A new empty folder.</summary>
    public static string Dossier()
    {
        string dossier = Path.Combine(Path.GetTempPath(), "photo-dating-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dossier);
        return dossier;
    }

    /// <summary>
    /// Writes a small JPEG; a date ("2006:07:11 14:38:53") goes into its EXIF DateTime (tag 306
    /// of IFD0), as a camera writes it. A date taken goes into DateTimeOriginal (tag 36867 of the
    /// Exif IFD), and date is then the date of an edit.
    /// </summary>
    public static string Photo(string dossier, string nom, string date, string prise = null)
    {
        MemoryStream jpeg = new MemoryStream();
        using (Bitmap bmp = new Bitmap(16, 12))
        { bmp.Save(jpeg, ImageFormat.Jpeg); }
        byte[] octets = jpeg.ToArray();
        MemoryStream fichier = new MemoryStream();
        fichier.Write(octets, 0, 2);
        if (date != null)
        {
            byte[] texte = Encoding.ASCII.GetBytes(date + "\0");
            MemoryStream exif = new MemoryStream();
            BinaryWriter w = new BinaryWriter(exif);
            w.Write(Encoding.ASCII.GetBytes("Exif\0\0II"));
            w.Write((ushort)42);
            w.Write(8);
            byte[] original = Encoding.ASCII.GetBytes(prise + "\0");
            int donnees = prise == null ? 26 : 56;
            w.Write((ushort)(prise == null ? 1 : 2));
            w.Write((ushort)306);
            w.Write((ushort)2);
            w.Write(texte.Length);
            w.Write(donnees);
            if (prise != null)
            {
                // IFD0 points at the Exif IFD, which follows it at 38 and holds one tag.
                w.Write((ushort)34665);
                w.Write((ushort)4);
                w.Write(1);
                w.Write(38);
                w.Write(0);
                w.Write((ushort)1);
                w.Write((ushort)36867);
                w.Write((ushort)2);
                w.Write(original.Length);
                w.Write(donnees + texte.Length);
            }
            w.Write(0);
            w.Write(texte);
            if (prise != null)
            { w.Write(original); }
            int longueur = (int)exif.Length + 2;
            fichier.Write(new byte[] { 0xFF, 0xE1, (byte)(longueur >> 8), (byte)longueur }, 0, 4);
            exif.WriteTo(fichier);
        }
        fichier.Write(octets, 2, octets.Length - 2);
        string chemin = Path.Combine(dossier, nom);
        File.WriteAllBytes(chemin, fichier.ToArray());
        return chemin;
    }

    /// <summary>The settings read as at a start, then set to this mask and copy option.</summary>
    public static void Reglages(string masque, CheckState copie)
    {
        Configuration.Initialize();
        Configuration.CurrentPattern = masque;
        Configuration.Backup = copie;
    }

    public static T Controle<T>(Form fenetre, string nom) where T : Control
    {
        return (T)fenetre.Controls.Find(nom, true)[0];
    }

    public static string Etat(Form fenetre)
    {
        return Controle<StatusBar>(fenetre, "sttbStatut").Panels[1].Text;
    }

    /// <summary>Calls a private method of the window, as its controls do.</summary>
    public static void Appeler(object objet, string methode, params object[] arguments)
    {
        objet.GetType().GetMethod(methode, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(objet, arguments);
    }

    public static object Champ(object objet, string nom)
    {
        return objet.GetType().GetField(nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objet);
    }

    /// <summary>Each message box that opens is read into textes, then closed with reponse.</summary>
    public static Fenetres Messages(List<string> textes, DialogResult reponse)
    {
        return new Fenetres("MessageBoxForm", delegate (Form boite)
        {
            textes.Add((string)Champ(boite, "msgbox_text"));
            boite.DialogResult = reponse;
        });
    }
}

/// <summary>
/// While it lives, each window of the given type that opens is handed once to the action, which
/// closes it; a timer of the thread's message loop looks for them.
/// </summary>
sealed class Fenetres : IDisposable
{
    readonly Timer minuterie = new Timer();
    readonly List<Form> vues = new List<Form>();

    public Fenetres(string type, Action<Form> action)
    {
        minuterie.Interval = 100;
        minuterie.Tick += delegate
        {
            foreach (Form fenetre in new ArrayList(Application.OpenForms))
            {
                if (fenetre.GetType().Name == type && !vues.Contains(fenetre))
                {
                    vues.Add(fenetre);
                    action(fenetre);
                }
            }
        };
        minuterie.Start();
    }

    public void Dispose()
    {
        minuterie.Dispose();
    }
}

/// <summary>
/// Runs the program by its start, PhotoDating.Main, in an application domain of its own, as a new
/// process would (its settings are read anew). Before that, pilote runs in the domain, on this
/// thread: it watches for the windows and leaves what it saw in the domain's data.
/// </summary>
static class Programme
{
    public static AppDomain Lancer(CrossAppDomainDelegate pilote, params string[] arguments)
    {
        // The settings written here are saved first, as at the end of a process.
        Microsoft.Win32.RegistryKey cle = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Quareza-Softwares\Photo Dating");
        if (cle != null)
        { cle.Flush(); }
        AppDomain domaine = AppDomain.CreateDomain("Photo Dating", null, AppDomain.CurrentDomain.SetupInformation);
        domaine.DoCallBack(pilote);
        domaine.ExecuteAssembly(typeof(frmMain).Assembly.Location, arguments);
        return domaine;
    }

    /// <summary>Hands the main window to action once it's open, from the message loop, then ends the program as Quitter does.</summary>
    public static void Fenetre(Action<Form> action)
    {
        new Fenetres("frmMain", delegate (Form fenetre)
        {
            fenetre.BeginInvoke(new MethodInvoker(delegate { action(fenetre); Application.Exit(); }));
        });
    }
}

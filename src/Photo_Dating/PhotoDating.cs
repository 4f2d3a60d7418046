using System;
using System.Windows.Forms;

namespace Photo_Dating
{
    class PhotoDating
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.DoEvents();
            // The settings are read before the window, whose mask list comes from them.
            Configuration.Initialize();
            // An optional first argument is passed to frmMain. Any other arguments are ignored.
            if (args.Length == 0)
            { Application.Run(new frmMain()); }
            else
            { Application.Run(new frmMain(args[0])); }
        }
    }
}

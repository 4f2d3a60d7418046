/*
 * Keeps the renaming settings (the backup flag, the current file-name pattern and the pattern
 * list) in static fields mirrored under a per-user registry key. Initialize opens or creates the
 * key and loads each value, writing the built-in default where none is stored. Every setter then
 * writes straight back to the key, so Initialize must run before any setter or the null key
 * throws. Getters work without it and return the defaults.
 */
using Microsoft.Win32;
using System.Windows.Forms;

namespace Photo_Dating
{
    class Configuration
    {
        /// <summary>
        /// Null until Initialize; every setter writes through this handle.
        /// </summary>
        private static RegistryKey regPhotoDating;

        private static bool blnBackup;
        /// <summary>
        /// Default pattern, also the first list entry; in Photo.GetNewName, &lt;...&gt; parts are
        /// date formats, * is the original name and \ starts a subfolder.
        /// </summary>
        private static string currentPattern = "<yyyy>-<MM>-<dd>, <HH>h<mm>";
        private static string[] patterns = new string[] {
                                                        "<yyyy>-<MM>-<dd>, <HH>h<mm>",
                                                        "<yyyy>-<MM>-<dd> @ <HH>h<mm>",
                                                        "<yyyy>-<MM>-<dd>, *",
                                                        "<yyyy>-<MM>-<dd>\\*",
                                                        "<yyyy>-<MM>-<dd> - <HH>h<mm>'<ss>''",
                                                        "<yyyy>-<MM>-<dd>\\<HH>h<mm>",
                                                        "<yyyy>_<MM>_<dd>_<HH>_<mm>",
                                                        "<yyyy>-<MM>-<dd> (<HH>h<mm>)",
                                                        "<yyyy>-<MM>-<dd> (*)",
                                                        "<yyyy>-<MM>-<dd> (<HH>h<mm>), *",
                                                        "* (<ddd> <yyyy>-<MM>-<dd>)",
                                                        "* (<ddd> <yyyy>-<MM>-<dd>, <HH>h<mm>)"
                                                        };

        /// <summary>
        /// Shown as a CheckState for a checkbox; Indeterminate is stored as false.
        /// </summary>
        public static CheckState Backup
        {
            get
            {
                if (blnBackup)
                    return CheckState.Checked;
                else
                    return CheckState.Unchecked;
            }
            set
            {
                if (value == CheckState.Checked)
                    blnBackup = true;
                else
                    blnBackup = false;
                // A bool is stored as the string "True" or "False", which Initialize reads back
                // with bool.Parse.
                regPhotoDating.SetValue("Faire une copie", blnBackup);
            }
        }
        public static string CurrentPattern
        {
            get
            {
                return currentPattern;
            }
            set
            {
                currentPattern = value;
                regPhotoDating.SetValue("CurrentPattern", currentPattern);
            }
        }
        public static string[] Patterns
        {
            get
            {
                return patterns;
            }
            set
            {
                patterns = value;
                // A string array is stored as a multi-string value, read back as string[] in
                // Initialize.
                regPhotoDating.SetValue("Patterns", patterns);
            }
        }

        public static void Initialize()
        {
            // Throws if the Software key cannot be opened for writing. The whole path is opened
            // in one call, so no handle of the keys on the way is left open.
            regPhotoDating = Registry.CurrentUser.CreateSubKey("Software\\Quareza-Softwares\\Photo Dating");

            // valeur/valeur par défaut
            string txt = (string)regPhotoDating.GetValue("CurrentPattern");
            // A missing value gets the default written, so the key is complete after the first
            // run.
            if (txt == null)
                regPhotoDating.SetValue("CurrentPattern", currentPattern);
            else
                currentPattern = txt;

            string[] txtTab = (string[])regPhotoDating.GetValue("Patterns");
            if (txtTab == null)
                regPhotoDating.SetValue("Patterns", patterns);
            else
                patterns = txtTab;

            // valeur/Int
            string txt2 = (string)regPhotoDating.GetValue("Faire une copie");
            // An absent flag is written as false so later reads find the string form.
            if (txt2 == null)
            {
                blnBackup = false;
                regPhotoDating.SetValue("Faire une copie", false);
            }
            else
                blnBackup = bool.Parse(txt2);
        }
    }
}

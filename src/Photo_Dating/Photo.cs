using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Photo_Dating
{
    class Photo : IComparable
    {
        private Bitmap image;
        /// <summary>
        /// Bitmap du fichier contenant les données de la photo. L'utilisateur doit le libérer
        /// à l'aide de la methode <see cref="Dispose"/>
        /// </summary>
        public Bitmap Image
        {
            get { return image; }
        }

        private string path;
        private string nomFichier;
        private string extension;
        /// <summary>
        /// Nom complet du fichier de la photo, sans le chemin
        /// </summary>
        public string FileName
        {
            get { return nomFichier + "." + extension; }
        }
        public string Path
        {
            get { return path; }
        }

        private DateTime dateTaken;
        /// <summary>
        /// Date lu de la photo
        /// </summary>
        public DateTime DateTaken
        {
            get { return dateTaken; }

            set { dateTaken = value; }
        }
        /// <summary>
        /// Contient les caractères qui ne peuvent pas être dans les noms de fichier sous windows.
        /// Utile pour gérer les exceptions sur le nouveau nom de la photo lors d'un renommage.
        /// </summary>
        private char[] InvalidFileChar = new char[]{'/', ':', '*', '?', '\"', '<', '>', '|'};


        /// <summary>
        /// Lit le fichier et ouvre un bitmap avec et lit la date de prise de la photo dans les Exifs
        /// </summary>
        /// <param name="FileName">Nom du fichier à lire</param>
        public Photo(string FileName)
        {
            // The Bitmap keeps the file open until Dispose, so Rename must release it before
            // moving the file.
            image = new Bitmap(FileName);
            // The system's separator splits off the folder: with none, i is -1, path becomes empty
            // and the name is taken whole.
            int i = FileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            path = FileName.Substring(0, i + 1);
            nomFichier = FileName.Substring(i + 1, FileName.Length - i - 1);
            // A name without a dot gives i = -1, so the extension becomes the whole name and the
            // following Substring(0, -1) throws.
            i = nomFichier.LastIndexOf('.');
            extension = nomFichier.Substring(i + 1, nomFichier.Length - i - 1);
            nomFichier = nomFichier.Substring(0, i);

            readDateTaken();
        }
        /// <summary>
        /// Méthode interne qui lit date de prise de la photo depuis les Exifs
        /// </summary>
        private void readDateTaken()
        {
            try
            {
                // Tag 36867 (DateTimeOriginal) holds the date taken as "yyyy:MM:dd HH:mm:ss"; a
                // photo without it is read from tag 306 (DateTime), which editing rewrites. A
                // missing tag or any parse failure falls to the catch.
                PropertyItem p = this.Image.GetPropertyItem(Array.IndexOf(this.Image.PropertyIdList, 36867) != -1 ? 36867 : 306);
                string stringTime = System.Text.Encoding.UTF8.GetString(p.Value).Trim();
                string heurePhoto = stringTime.Substring(stringTime.IndexOf(" "), stringTime.Length - stringTime.IndexOf(" "));
                string datePhoto = stringTime.Substring(0, 10);
                // Colons in the date part are turned into dashes so DateTime.Parse reads
                // "2005:03:05 14:20:00" as "2005-03-05 14:20:00".
                datePhoto = datePhoto.Replace(":", "-");
                stringTime = datePhoto + heurePhoto; // stringTime prend la valeur de la date de la photo avec des "-" au lieu des ":"
                dateTaken = DateTime.Parse(stringTime);
            }
            catch (Exception)
            {
                // DateTime.MinValue marks an unreadable date; callers see year 1 rather than an
                // exception.
                dateTaken = DateTime.MinValue;
            }
        }
        /// <summary>
        /// Renomme physiquement le fichier en dehors de .Net
        /// </summary>
        /// <param name="newName">Nom complet du fichier, sans le chemin</param>
        public void Rename(string newName)
        {
            if (newName.Equals(""))
                throw (new FormatException("newName ne peut être une chaine vide"));

            // Libération du fichier pour pouvoir faire le renommage
            if (Image != null)
                Image.Dispose();

            // Si newName contient le chemin vers un sous-dossier
            // lui même pas encore crée
            if (newName.LastIndexOf('\\') != -1)
                Directory.CreateDirectory(path + newName.Substring(0, newName.LastIndexOf('\\')));

            System.IO.File.Move(path + nomFichier + "." + extension, path + newName);
        }
        /// <summary>
        /// Copie physiquement le fichier en dehors de .Net
        /// </summary>
        /// <param name="newName">Nom complet du fichier, sans le chemin</param>
        public void Copy(string newName)
        {
            if (newName.Equals(""))
                throw (new FormatException("newName ne peut être une chaine vide"));

            if (newName.LastIndexOf('\\') != -1)
                Directory.CreateDirectory(path + newName.Substring(0, newName.LastIndexOf('\\')));

            // Without an overwrite flag, File.Copy throws if the target already exists.
            File.Copy(path + nomFichier + "." + extension, path + newName);
        }
        /// <summary>
        /// Libère le Bitmap de la photo, pour libérer le fichier de la photo (lecture ou écriture)
        /// </summary>
        public void Dispose()
        {
            Image.Dispose();
        }
        /// <summary>
        /// Renvoi le nouveau nom du fichier en fonction du masque et de la date de la photo.
        /// Attention, signalera des incohérences ("03:05:2005")
        /// </summary>
        /// <param name="Pattern">Masque</param>
        /// <returns>Nom complet du fichier, sans le chemin</returns>
        public string GetNewName (string Pattern)
        {
            string Output;
            bool addExt = true;

            // Backslashes and quotes are escaped first so DateTime.ToString prints them literally
            // instead of treating them as format escapes.
            Pattern = Pattern.Replace("\\", "\\\\");
            Pattern = Pattern.Replace("\'", "\\\'");

            // Angle brackets become quote toggles: wrapping the whole pattern in quotes makes text
            // outside brackets literal and text inside brackets a format, so "<yyyy>-x" gives "''
            // yyyy '-x'".
            Pattern = Pattern.Replace('<', '\'');
            Pattern = Pattern.Replace('>', '\'');
            // A dot typed in the pattern suppresses the automatic extension; one from the original
            // name does not.
            if (Pattern.Contains("."))
                addExt = false;
            // The original name is inserted after escaping, so its own quotes are escaped here.
            Pattern = Pattern.Replace("*", nomFichier.Replace("\'", "\\\'"));

            Pattern = '\'' + Pattern + '\'';

            Output = dateTaken.ToString(Pattern);

            if (addExt == true)
                Output = Output + "." + this.extension;
            // Backslash is absent from the list so that subfolder separators stay allowed.
            if (Output.IndexOfAny(InvalidFileChar) != -1)
                throw (new FormatException("Utilisation d'un caractère illégal dans le masque"));

            return Output;
        }


        #region Methodes pour classer les photos dans une collection
        public int CompareTo(object obj)
        {
            // Operands are reversed, so sorting puts the most recent date first.
            if (obj is Photo)
                return ((Photo)obj).DateTaken.CompareTo(this.DateTaken);
            else
                throw new ArgumentException("object n'est pas une Photo");
        }
        #endregion

        private void writeDateTaken()
        {
            PropertyItem p;

            string dateTakenString = this.dateTaken.ToString("yyyy:MM:dd HH:mm:ss");
            char[] tab = dateTakenString.ToCharArray();
            byte[] tab2 = new byte[tab.Length + 1];

            // Conversion du tableau de char to byte
            for (int i = 0; i < tab.Length; i++)
                tab2[i] = (byte)tab[i];

            tab2[tab.Length] = (byte)0;

            p = this.Image.GetPropertyItem(306);
            p.Id = 306;
            // Len counts the trailing zero byte held in Value, as ASCII tags require.
            p.Len = tab2.Length;
            p.Type = 2;
            p.Value = tab2;

            this.Image.SetPropertyItem(p);
        }
 
    }
}

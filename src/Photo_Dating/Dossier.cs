using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace Photo_Dating
{
    /// <summary>
    /// One folder of photos, each with its new name computed from the mask. Progress and errors are
    /// reported to observers as text messages.
    /// </summary>
    class Dossier : IObservable
    {
        #region " Variables locales "

        /// <summary>
        /// Chemin du dossier
        /// </summary>
        string path;
        /// <summary>
        /// Liste des photos du dossier
        /// </summary>
        List<listePhoto> liPhotos;
        /// <summary>
        /// Masque de renommage
        /// </summary>
        public string Pattern
        {
            get { return pattern; }
            set
            {
                // Reparses the mask, which resets the counter and conditional zone fields, then
                // recomputes names from currentIndex onward.
                pattern = parsePattern(value);
                UpdateListe();
            }
        }
        string pattern;
        /// <summary>
        /// Index de la photo traitée
        /// </summary>
        int currentIndex;

        #endregion

        #region " Parseur "
        /// <summary>
        /// Zone Conditionelle
        /// Exemple : <?(<#>)?> deviedra (X) si en doublon
        /// </summary>
        string strZoneConditionelle;
        /// <summary>
        /// Indique si le masque contient une zone conditionnelle
        /// </summary>
        bool blnZoneConditionelle;
        /// <summary>
        /// index de la zone condiitonnelle dans pattern
        /// </summary>
        int indexZoneConditionelle;
        /// <summary>
        /// Longueur du compteur contitionel (clé : <#>)
        /// </summary>
        int tailleZoneCompteurConditionel;
        /// <summary>
        /// Index du compteur dans la zone conditionelle
        /// </summary>
        int indexZoneCompteurConditionel;
        /// <summary>
        /// Indique si la zone conditionelle contient un compteur
        /// </summary>
        bool blnZoneCompteurConditionel;
        /// <summary>
        /// Longueur du compteur (clé : <#>)
        /// </summary>
        int tailleZoneCompteur;
        /// <summary>
        /// index du compteur
        /// </summary>
        int indexZoneCompteur;
        /// <summary>
        /// Indique si le masque contient un compteur
        /// </summary>
        bool blnZoneCompteur;
        #endregion

        #region " Propriétés "

        /// <summary>
        /// Indique la présence de doublons
        /// </summary>
        bool doublons;
        public bool Doublons
        {
            get { return doublons; }
        }
        /// <summary>
        /// Nom du dossier avec le "\"
        /// </summary>
        public string Name
        {
            // Keeps the leading backslash: "C:\Photos" gives "\Photos".
            get { return path.Substring(path.LastIndexOf('\\')); }
        }
        /// <summary>
        /// Photo en cours
        /// </summary>
        public Photo Current
        {
            get
            {
                // Throws once the index is past the last photo.
                if (currentIndex > liPhotos.Count - 1)
                {
                    throw new IndexOutOfRangeException();
                }
                return liPhotos[currentIndex].phtPhoto;
            }
        }
        /// <summary>
        /// Nombre de photos dans le dossier
        /// </summary>
        public Int32 Count
        {
            get { return liPhotos.Count; }
        }
        /// <summary>
        /// Index de la photo en cours
        /// </summary>
        public Int32 Index
        {
            get { return currentIndex; }
        }
        #endregion

        #region " Prise en charge de IObservable "
        private Hashtable _observerContainer = new Hashtable();
        #endregion

        #region " Constructeur "

        /// <summary>
        /// Charge un dossier 
        /// </summary>
        /// <param name="Chemin">Chemin du dossier</param>
        /// <param name="Masque">Masque</param>
        /// <param name="anObserver">Observer</param>
        public Dossier(string Chemin, string Masque, IObserver anObserver)
        {
            // Register before Load so that loading messages reach the observer.
            Register(anObserver);
            path = Chemin;
            pattern = parsePattern(Masque);
            Load();
        }

        #endregion

        #region " Méthodes Publiques "
        public void Show()
        {
            NotifyObservers("Debug : Dossier.Show()");
            foreach (listePhoto lp in liPhotos)
            {
                MessageBox.Show(lp.nomOriginal + "\n--> " + lp.nomModifié + "\n isDoublon : " + lp.isDoublon.ToString() + "\n Numéro : " + lp.Numero);
            }
        }

        /// <summary>
        /// Libère toutes les ressources utilées par les photos
        /// </summary>
        public void Dispose()
        {
            foreach (listePhoto litmp in liPhotos)
            {
                litmp.Dispose();
            }
        }
        #endregion

        #region " Méthodes privées "

        /// <summary>
        /// Charge toutes les photos du dossier path
        /// </summary>
        private void Load()
        {
            listePhoto Litmp = new listePhoto();
            /* On prépare la chaine pour obtenir le nom avec extension */
            // A path that already ends with the separator, such as a drive's root, adds none.
            Int32 tmp = path.TrimEnd(Path.DirectorySeparatorChar).Length + 1;
            string[] fichiers = Directory.GetFiles(path, "*.jpg");
            string[] fichiers2 = Directory.GetFiles(path, "*.jpeg");

            liPhotos = new List<listePhoto>(fichiers.Length + fichiers2.Length);
            /* On charge les fichiers jpg */
            foreach (string S in fichiers)
            {
                // listePhoto is a struct, so Add stores a copy and reusing Litmp does not change
                // entries already added.
                Litmp.nomOriginal = S.Substring(tmp, S.Length - tmp);
                /* On affiche le nom de la photo */
                NotifyObservers("Chargement : " + Litmp.nomOriginal);
                /* On charge la photo */
                Litmp.phtPhoto = new Photo(path + Path.DirectorySeparatorChar + Litmp.nomOriginal);
                liPhotos.Add(Litmp);
            }
            /* On charge les fichiers jpeg */
            foreach (string S in fichiers2)
            {
                Litmp.nomOriginal = S.Substring(tmp, S.Length - tmp);
                /* On affiche le nom de la photo */
                NotifyObservers("Chargement : " + Litmp.nomOriginal);
                /* On charge la photo */
                Litmp.phtPhoto = new Photo(path + Path.DirectorySeparatorChar + Litmp.nomOriginal);
                /* On ajoute la photo a la liste */
                liPhotos.Add(Litmp);
            }

            // An empty folder throws before any mask is applied.
            if (liPhotos.Count == 0)
            { throw new EmptyDirectoryException(); }
            try
            {
                UpdateListe();
            }
            catch (FormatException)
            {
                // The message depends on whether the duplicate check had already flagged
                // duplicates.
                if (doublons)
                {
                    NotifyObservers("Le masque laisse des doublons");
                }
                else
                {
                    NotifyObservers("Nom de fichier invalide...");
                }
            }

            currentIndex = 0;
        }
        /// <summary>
        /// Met a jour la liste de photos avec le nouveau masque
        /// </summary>
        private void UpdateListe()
        {
            NotifyObservers("Application du masque");
            /* On met a jours les nouveaux noms + RAZ des indicateur de doublons*/
            for (int i = currentIndex; i < liPhotos.Count; i++)
            {
                listePhoto tmp = liPhotos[i];
                tmp.nomModifié = tmp.phtPhoto.GetNewName(pattern);
                tmp.Numero = 0;
                tmp.isDoublon = false;
                // tmp is a copy of the struct, so it must be written back.
                liPhotos[i] = tmp;
            }

            /* On met a jour les indicateurs de doublons */
            try
            {
                CheckListe();
            }
            catch (FormatException)
            { doublons = true; }
            /* On trie dans l'ordre alphabétique */
            // Only the photos from currentIndex on: those already handled keep their place.
            liPhotos.Sort(currentIndex, liPhotos.Count - currentIndex, null);

        }

        /// <summary>
        /// Retourne le nouveau nom de la photo en cours
        /// </summary>
        /// <returns></returns>
        public string GetNewName()
        {
            return liPhotos[currentIndex].nomModifié;
        }
        /// <summary>
        /// Change la photo en cours
        /// </summary>
        public void Next()
        {
            // At the end, the index is restored before throwing, so currentIndex stays on the last
            // photo.
            currentIndex++;
            if (currentIndex >= liPhotos.Count)
            {
                currentIndex--;
                throw new IndexOutOfRangeException();
            }

        }

        public Errors RenameAll()
        {
            Errors err = Errors.None;
            Int32 t = currentIndex;
            while (t < liPhotos.Count)
            {
                listePhoto litmp =  liPhotos[t];
                try
                {
                    litmp.phtPhoto.Rename(litmp.nomModifié);
                }
                catch (IOException)
                {
                    DialogResult result = MessageBox.Show("Impossible de renommer la photo \"" + litmp.nomOriginal + "\" en \"" + litmp.nomModifié + "\".", "Impossible de renommer la photo", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                    switch (result)
                    {
                        case DialogResult.Abort :
                            return Errors.Aborted;
                        case DialogResult.Retry : 
                            t--;/* Ce t-- compense celui qui suit la boucle */
                            break;
                        case DialogResult.Ignore : 
                            err = Errors.IgnoredFiles;
                            break;            
                    }
                }
                // currentIndex follows t, so a later call resumes after the last handled photo.
                // Abort leaves it on the failing photo.
                t++;
                currentIndex = t;
            }
            return err;
        }

        public Errors RenameCurrent()
        {
            listePhoto litmp = liPhotos[currentIndex];
            try
            {
                litmp.phtPhoto.Rename(litmp.nomModifié);
                return Errors.None;
            }
            catch (IOException)
            {
                // Retry calls the method again, as many times as the user asks.
                if (MessageBox.Show("Impossible de renommer la photo \"" + litmp.nomOriginal + "\" en \"" + litmp.nomModifié + "\".", "Impossible de renommer la photo", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                { return RenameCurrent(); }
                else
               { return Errors.Aborted; }
            }
        }

        public Errors CopyAll()
        {
            Errors err = Errors.None;
            Int32 t = currentIndex;
            while (t < liPhotos.Count)
            {
                listePhoto litmp = liPhotos[t];
                try
                {
                    litmp.phtPhoto.Copy(litmp.nomModifié);
                }
                catch (IOException)
                {
                    DialogResult result = MessageBox.Show("Impossible de copier la photo \"" + litmp.nomOriginal + "\" en \"" + litmp.nomModifié + "\".", "Impossible de copier la photo", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
                    switch (result)
                    {
                        case DialogResult.Abort:
                            return Errors.Aborted;
                        case DialogResult.Retry:
                            t--;/* Ce t-- compense celui qui suit la boucle */
                            break;
                        case DialogResult.Ignore:
                            err = Errors.IgnoredFiles;
                            break;
                    }
                }
                t++;
                currentIndex = t;
            }
            return err;
        }

        public Errors CopyCurrent()
        {
            listePhoto litmp = liPhotos[currentIndex];
            try
            {
                litmp.phtPhoto.Copy(litmp.nomModifié);
                return Errors.None;
            }
            catch (IOException)
            {
                if (MessageBox.Show("Impossible de copier la photo \"" + litmp.nomOriginal + "\" en \"" + litmp.nomModifié + "\".", "Impossible de copier la photo", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Retry)
                { return CopyCurrent(); }
                else
                { return Errors.Aborted; }
            }
        }

        /// <summary>
        /// Indique si la liste contient des doublons
        /// </summary>
        private void CheckListe()
        {
            /* On recherche les doublons */
            if (blnZoneCompteur)
            {
                // Numbered names leave no duplicates, whatever the previous mask left.
                doublons = false;
                InsertCompteur();
                return;
            }
            CheckDoublons();
            /* Si il y a des doublons on gère la zone conditionelle */
            if (doublons == true)
            {
                if (blnZoneConditionelle)
                {
                    ApplyZC();
                    CheckDoublons();
                    if (doublons == true)
                    { throw new FormatException("Le masque laisse des doublons"); }
                    return;
                }
                throw new FormatException("Le masque laisse des doublons");
            }
        }

        private void CheckDoublons()
        {
            NotifyObservers("Recherche de doublons");
            // From currentIndex on, sorted by new name, then by date for equal names, so that
            // duplicates are adjacent. The result replaces the contents of liPhotos.
            listePhoto[] liArray = liPhotos.ToArray();
            Array.Sort(liArray, currentIndex, liArray.Length - currentIndex, Comparer<listePhoto>.Create(delegate (listePhoto a, listePhoto b)
            {
                Int32 ordre = listePhoto.CompareByNewName(a, b);
                return ordre != 0 ? ordre : listePhoto.CompareByDateTaken(a, b);
            }));
            liPhotos.Clear();
            liPhotos.AddRange(liArray);
            doublons = false;
            // Numbers restart at 1 for each run of equal adjacent names. Three equal names get 1,
            // 2 and 3, and unique names keep 0.
            Int32 Numero = 1;
            for (int i = 1; i < liArray.Length; i++)
            {
                listePhoto precedent = liPhotos[i - 1];
                listePhoto current = liPhotos[i];
                if (current.CompareTo(precedent) == 0)
                { /* Doublon */
                    doublons = true;
                    if (precedent.isDoublon == false)
                    { precedent.isDoublon = true; precedent.Numero = Numero; Numero++; }
                    current.isDoublon = true; current.Numero = Numero; Numero++;
                }
                else
                { Numero = 1; }
                // Both entries are struct copies and are written back after being flagged.
                liPhotos[i - 1] = precedent;
                liPhotos[i] = current;
            }
            return;
        }

        private void InsertCompteur()
        {
            for (int t = currentIndex; t < liPhotos.Count; t++)
            {
                listePhoto litmp = liPhotos[t];
                string zero = new string('0', tailleZoneCompteur);
                // The counter is 1-based and zero-padded to the width of the key. Width 3 at t = 4
                // gives "005".
                string masque = pattern.Insert(indexZoneCompteur, (t+1).ToString(zero));
                litmp.nomModifié = litmp.phtPhoto.GetNewName(masque);
                liPhotos[t] = litmp;
            }
        }

        private void ApplyZC()
        {
            // The zone goes back at the position it was cut from. Its counter index is relative to
            // the start of the zone.
            string masque = pattern.Insert(indexZoneConditionelle, strZoneConditionelle);
            string zero = new string('0', tailleZoneCompteurConditionel);
            for (int i = currentIndex; i < liPhotos.Count; i++)
            {
                listePhoto litmp = liPhotos[i];
                // Only photos flagged as duplicates get the zone. The others keep the name from
                // the plain mask.
                if (litmp.isDoublon)
                {
                    if (blnZoneCompteurConditionel)
                    {
                        // Duplicate number 2 with a one-character key gives "2".
                        string masqueN = masque.Insert(indexZoneConditionelle + indexZoneCompteurConditionel, litmp.Numero.ToString(zero));
                       litmp.nomModifié = litmp.phtPhoto.GetNewName(masqueN);
                    }
                    else
                    {
                        litmp.nomModifié = litmp.phtPhoto.GetNewName(masque);
                    }
                    liPhotos[i] = litmp;
                }
            }
        }

        #region " Parseurs "

        /// <summary>
        /// Parseur de masque
        /// </summary>
        /// <param name="value">Masque de renomage</param>
        /// <returns>Masque sans la zone conditionnelle ni le compteur</returns>
        private string parsePattern(string value)
        {
            // Only the first "<?" and the first "?>" are used.
            if (value.Contains("<?") && value.Contains("?>"))
            {
                blnZoneConditionelle = true;
                indexZoneConditionelle = value.IndexOf("<?");
                int fin = value.IndexOf("?>");
                if (fin < indexZoneConditionelle)
                {
                    throw new FormatException("La zone conditionelle est mal formée");
                }
                // The zone text without its markers. "a<?(x)?>b" gives "(x)".
                strZoneConditionelle = value.Substring(indexZoneConditionelle + 2, fin - (indexZoneConditionelle + 2));
                // The zone is cut out of the mask, so all later counter indexes are measured on
                // the remaining text.
                value = value.Substring(0, indexZoneConditionelle) + value.Substring(fin + 2, value.Length - (fin + 2));
                if (strZoneConditionelle.Contains("<#") && strZoneConditionelle.Contains("#>"))
                {
                    blnZoneCompteurConditionel = true;
                    indexZoneCompteurConditionel = strZoneConditionelle.IndexOf("<#");
                    int finC = strZoneConditionelle.IndexOf("#>");
                    if (finC < indexZoneCompteurConditionel)
                    {
                        throw new FormatException("Le compteur est mal formé");
                    }
                    // The width is the number of '#' characters: "<#>" gives 1 and "<###>" gives
                    // 3.
                    tailleZoneCompteurConditionel = strZoneConditionelle.Substring(indexZoneCompteurConditionel + 1, finC - indexZoneCompteurConditionel).Length;
                    strZoneConditionelle = strZoneConditionelle.Substring(0, indexZoneCompteurConditionel) + strZoneConditionelle.Substring(finC + 2, strZoneConditionelle.Length - (finC + 2));

                }
                else
                {
                    blnZoneCompteurConditionel = false;
                }
            }
            else
            { blnZoneConditionelle = false; }
            /* compteur dans le masque principal */
            if (value.Contains("<#") && value.Contains("#>"))
            {
                blnZoneCompteur = true;
                indexZoneCompteur = value.IndexOf("<#");
                int finC = value.IndexOf("#>");
                if (finC < indexZoneCompteur)
                {
                    throw new FormatException("Le compteur est mal formé");
                }
                // Same width rule as in the zone: "<##>" gives a two-digit counter.
                tailleZoneCompteur = value.Substring(indexZoneCompteur + 1, finC - indexZoneCompteur).Length;
                value = value.Substring(0, indexZoneCompteur) + value.Substring(finC + 2, value.Length - (finC + 2));
            }
            else
            {
                blnZoneCompteur = false;
            }
            // The returned mask has no zone and no counter keys. Both are inserted later, at the
            // stored indexes.
            return value;
        }
        #endregion

        #endregion

        #region " Prise en charge de IObservable "

        public void Register(IObserver anObserver)
        {
            // Hashtable.Add throws if the same observer is registered twice.
            _observerContainer.Add(anObserver, anObserver);
        }

        public void UnRegister(IObserver anObserver)
        {
            _observerContainer.Remove(anObserver);
        }

        public void NotifyObservers(Object anObject)
        {
            foreach (IObserver anObserver in _observerContainer.Keys)
            {
                anObserver.Notify(anObject);
            }
        }
        #endregion
    }
}

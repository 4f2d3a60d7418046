using System;
using System.Windows.Forms;

namespace Photo_Dating
{
    /// <summary>
    /// One photo entry. As a struct it is copied on every read from the list, so changes must be
    /// stored back.
    /// </summary>
    struct listePhoto : IComparable
    {
        /// <summary>
        /// Nom original du fichier
        /// </summary>
        public string nomOriginal;
        /// <summary>
        /// Photo dont on veut changer le nom
        /// </summary>
        public Photo phtPhoto;
        /// <summary>
        /// Photo apres traitement par le masque
        /// </summary>
        public string nomModifié;
        /// <summary>
        /// Position of the photo within a group of duplicate names, starting at 1. It is 0 when the
        /// name is unique.
        /// </summary>
        public Int32 Numero;
        /// <summary>
        /// Indique si la photo laisse des doublons
        /// </summary>
        public bool isDoublon;
        /// <summary>
        /// Libère les ressources utilisées par phtPhoto
        /// </summary>
        public void Dispose()
        {
            phtPhoto.Dispose();
        }
        /// <summary>
        /// Méthode static permettant un tri par date déclarée dans la fonction Array.Sort
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Int32 CompareByDateTaken(listePhoto a, listePhoto b)
        { return a.phtPhoto.DateTaken.CompareTo(b.phtPhoto.DateTaken); }
        /// <summary>
        /// Méthode static permettant un tri par nouveau nom dans la fonction Array.Sort
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Int32 CompareByNewName(listePhoto a, listePhoto b)
        { return a.nomModifié.CompareTo(b.nomModifié); }
        /// <summary>
        /// Compares new names with the culture-sensitive String.CompareTo. Anything other than a
        /// listePhoto throws FormatException.
        /// </summary>
        public Int32 CompareTo(Object obj)
        {
            // Vérifier si OBJ n'est pas d'un type incompatible
            if (!(obj is listePhoto))
            { throw (new FormatException("obj doit être de type listePhoto")); }
            // retourner le résultat du comparateur
            return this.nomModifié.CompareTo(((listePhoto)obj).nomModifié);
        }
    }
}

using System;

namespace System
{
    /// <summary>
    /// Défini les fonctions de notification entre classes
    /// </summary>
    public interface IObservable
    {
        /// <summary>
        /// méthode d'enregistrement d'un observeur dans une collection de la classe IObservable.
        /// </summary>
        /// <param name="anObserver">objet à rajouter dans la collection</param>
        void Register (IObserver anObserver);  // Enregistrement d'un Observeur
        /// <summary>
        /// méthode de suppression d'un observeur de la collection de la classe IObservable.
        /// </summary>
        /// <param name="anObserver"> objet à supprimer de la collection</param>
        void UnRegister (IObserver anObserver);  // Désenregistrement de l'Observeur
        /// <summary>
        /// méthode pour parcourir la collection d'objets enregistré dans une classe IObservable.
        /// Pour chaque objet, elle appelle la méthode Notify.
        /// </summary>
        /// <remarks> Pour chaque objet enregistré dans la collection, la classe IObservable doit appeler la méthode Notify.</remarks>
        /// <param name="anObject">paramètre pour les classes IObserver, toujours passer this.</param>
        void NotifyObservers (object anObject);  // Notification envoyée aux Observeurs
    }
}

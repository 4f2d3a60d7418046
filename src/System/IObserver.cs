using System;

namespace System
{
    /// <summary>
    /// Défini la fonction de notification entre classes
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// méthode appelée à chaque notification d'un objet IObservable
        /// </summary>
        /// <param name="anObject">
        /// parametre reçu depuis la classe IObservable (généralement this.)
        /// </param>
        void Notify (object anObject);  // Notification envoyée par le sujet
    }
}

/*
 * Thrown by Dossier.Load when a folder has no .jpg or .jpeg files.
 */
using System;

namespace Photo_Dating
{
    public class EmptyDirectoryException : Exception
    {
        public EmptyDirectoryException()
        { }
    }
}

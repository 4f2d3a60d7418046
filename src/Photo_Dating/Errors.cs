/*
 * Three result values: None, Aborted and IgnoredFiles.
 */
namespace Photo_Dating
{
    public enum Errors { None, Aborted , IgnoredFiles };
}

namespace BravaTro.Common
{
    /// <summary>
    /// The stage of an interview in an archive folder (ArchiveHelper's Status.txt); the stages
    /// follow User's dates.
    /// </summary>
    public enum Status
    {
        Undefined,
        Recorded,
        Uploaded,
        Downloaded,
        Archived,
        Expired
    }
}

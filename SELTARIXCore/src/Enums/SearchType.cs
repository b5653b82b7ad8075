namespace SELTARIX.Core.Enums
{
    /// <summary>
    /// The kind of search a searcher is asked for; each searcher serves one of them.
    /// </summary>
    public enum SearchType
    {
        Type_All,
        Videos,
        Regular,
        VIDEO
    }
}

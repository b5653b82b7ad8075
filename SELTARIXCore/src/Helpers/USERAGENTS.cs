namespace SELTARIX.Core.Helpers
{
    /// <summary>
    /// The browsers that HttpHelper can present itself as.
    /// </summary>
    public enum USERAGENTS
    {
        Default
    }
}

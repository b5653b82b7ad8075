namespace SELTARIX.Core.Video.Search
{
    /// <summary>
    /// Declares no members, so an instance carries no state.
    /// </summary>
    public class PlaylistUser
    {
    }
}

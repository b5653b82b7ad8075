namespace SELTARIX.Core.Sound
{
    /// <summary>
    /// A sound choice; the caller hands in its own implementation.
    /// </summary>
    public interface ISound
    {
        bool IsSystemSound { get; }
        bool IsGroupName { get; }
        string File { get; }
    }
}

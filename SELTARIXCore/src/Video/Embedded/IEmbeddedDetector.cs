using System.Collections.Generic;

namespace SELTARIX.Core.Video.Embedded
{
    /// <summary>
    /// Finds the videos of one site that a page embeds.
    /// </summary>
    public interface IEmbeddedDetector
    {
        List<string> Links { get; }

        string Title { get; }

        void ProcessUrl(string url);
    }
}

using System;

namespace SELTARIX.Core.Video.Resolvers
{
    /// <summary>
    /// The base of the site resolvers.
    /// </summary>
    public abstract class BaseResolver
    {
        /// <summary>
        /// True for an absolute http or https URL.
        /// </summary>
        public static bool IsDownloadLinkValid(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}

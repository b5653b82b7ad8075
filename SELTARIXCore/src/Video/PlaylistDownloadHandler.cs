/*
 * A record pairing a display name, a URL regular expression and a resolver type;
 * VideoDownloadExtension tests playlist URLs against RegExp to choose the Type.
 */
using System;

namespace SELTARIX.Core.Video
{
    public class PlaylistDownloadHandler
    {
        #region Fields
        #endregion

        #region Properties
        public string Name { get; private set; }
        public string RegExp { get; private set; }
        public Type Type { get; private set; }
        #endregion

        public PlaylistDownloadHandler(string name, string regExp, Type type)
        {
            this.Name = name;
            this.RegExp = regExp;
            this.Type = type;

        }

    }
}

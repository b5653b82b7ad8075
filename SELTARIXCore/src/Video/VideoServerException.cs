using System;

namespace SELTARIX.Core.Video
{
    /// <summary>
    /// <para>@Purpose:  VideoServerException is used to indicate some exceptions in video server.</para>
    /// </summary>
    public class VideoServerException : Exception
    {
        /// <summary>
        /// VideoServerException CTOR.
        /// </summary>
        /// <param name="message">exception message.</param>
        public VideoServerException(string message)
            : base(message)
        {
        }
    }
}

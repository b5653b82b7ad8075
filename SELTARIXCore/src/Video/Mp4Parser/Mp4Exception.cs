/*
 * Parser exception with an optional inner exception; Mp4FreeBox.Data throws it for payloads too
 * large to hold in memory.
 */
using System;

namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4Exception : Exception
    {
        public Mp4Exception () { }

        public Mp4Exception (string message) : base (message) { }

        public Mp4Exception (string message, Exception innerException) :
            base (message, innerException) { }
    }
}

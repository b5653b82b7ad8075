/*
 * Empty class with only a parameterless constructor and no members.
 */
namespace SELTARIX.Core.Video.Mp4Parser
{
    public class Mp4FileStream
    {
        public Mp4FileStream()
        {

        }
    }
}

/*
 * Plain property containers with no behaviour: a RootObject_56Video carries status values and one
 * Info_56Video, which in turn holds a list of Rfile_56Video entries.
 */
using System.Collections.Generic;

namespace SELTARIX.Core.Video.Resolvers
{
    public class Info_56Video
    {
        public string bimg { get; set; }
        public string vid { get; set; }
        public string m_download { get; set; }
        public string textid { get; set; }
        public string img { get; set; }
        public string key { get; set; }
        public string tag { get; set; }
        public int rela_opera { get; set; }
        public string Subject { get; set; }
        public int opera_id { get; set; }
        public int hd { get; set; }
        /// <summary>
        /// Nothing initialises this list, so it stays null until assigned and callers must check
        /// before iterating it.
        /// </summary>
        public List<Rfile_56Video> rfiles { get; set; }
        public string duration { get; set; }
        public string tags { get; set; }
        public string user_id { get; set; }
        public string cid { get; set; }
    }

    public class RootObject_56Video
    {
        /// <summary>
        /// Stays null until assigned, like every reference property here.
        /// </summary>
        public Info_56Video info { get; set; }
        public string msg { get; set; }
        public int segsize { get; set; }
        public string status { get; set; }
        public int p2p { get; set; }
        /// <summary>
        /// Declared long, unlike the int fields beside it, so it can hold values beyond int range.
        /// </summary>
        public long st { get; set; }
    }
}

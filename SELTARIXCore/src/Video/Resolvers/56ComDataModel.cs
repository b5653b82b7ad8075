/*
 * Declares a static holder for a resolved location, its mirrors, metadata and title, plus plain
 * property classes for video data: a root object with two nested objects, and a small file record.
 * None of the types contains logic. Each property is a public get/set that holds its default until
 * something assigns it.
 */
namespace SELTARIX.Core.Video.Resolvers
{
    using System.Collections.Generic;
    using SELTARIX.Core.Models;

    /// <summary>
    /// State lives in static fields, so one set of values is shared by every caller in the process
    /// and stays until overwritten. A reader sees whatever the last writer stored.
    /// </summary>
    public static class _56ComObjectHolder
    {
        public static ResourceLocation Result = null;
        public static ResourceLocation[] Mirrors = null;
        public static VideoMetaData VideoMetaData = null;
        /// <summary>
        /// Starts empty while the other three fields start null, so a check for an unset title must
        /// test for emptiness.
        /// </summary>
        public static string VideoTitle = string.Empty;
    }

    public class WmData_Sohu
    {
        public string wm_username { get; set; }
        public string wm_userphoto { get; set; }
        public int wm_video { get; set; }
        public int wm_isact { get; set; }
        public int wm_publisher { get; set; }
        public int wm_playtype { get; set; }
        public string ugu { get; set; }
        public string ugcode { get; set; }
        public int wm_user { get; set; }
        public int fc_user { get; set; }
        public int fc_video { get; set; }
    }

    public class Data_Sohu
    {
        public string tvName { get; set; }
        public string keyword { get; set; }
        public string tag { get; set; }
        public string ch { get; set; }
        public int cid { get; set; }
        public int myTvUid { get; set; }
        public string fps { get; set; }
        public string ipLimit { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public List<string> clipsURL { get; set; }
        public int version { get; set; }
        /// <summary>
        /// Entries are strings, unlike the int totalBytes and the int list clipsDuration, so
        /// numeric use needs parsing first.
        /// </summary>
        public List<string> clipsBytes { get; set; }
        public int num { get; set; }
        public string coverImg { get; set; }
        public int totalDuration { get; set; }
        public int totalBytes { get; set; }
        public List<int> clipsDuration { get; set; }
        public string relativeId { get; set; }
        public int totalBlocks { get; set; }
        public List<string> ck { get; set; }
        public List<string> hc { get; set; }
        public List<string> su { get; set; }
        public int sT { get; set; }
        public string norVid { get; set; }
        public string highVid { get; set; }
        public string superVid { get; set; }
        public string oriVid { get; set; }
        /// <summary>
        /// The leading underscore is needed because a C# identifier cannot begin with a digit.
        /// </summary>
        public string _4mVid { get; set; }
        public int eT { get; set; }
        /// <summary>
        /// Typed as object, so it can hold any value and callers must check its runtime type before
        /// use.
        /// </summary>
        public object eP { get; set; }
    }

    public class RootObject_Sohu
    {
        public int prot { get; set; }
        public int ct { get; set; }
        public string allot { get; set; }
        public string reserveIp { get; set; }
        public int vt { get; set; }
        public int tn { get; set; }
        public int sp { get; set; }
        public int pid { get; set; }
        public int status { get; set; }
        public int play { get; set; }
        public int pL { get; set; }
        public string url { get; set; }
        public int uS { get; set; }
        public int fms { get; set; }
        public int isdl { get; set; }
        public string holiday { get; set; }
        public int catcode { get; set; }
        public int systype { get; set; }
        public string cmscat { get; set; }
        public string id { get; set; }
        public int p2pflag { get; set; }
        public int nt { get; set; }
        public int tvid { get; set; }
        /// <summary>
        /// Nested objects stay null until assigned, so readers of wm_data or data should handle
        /// null.
        /// </summary>
        public WmData_Sohu wm_data { get; set; }
        public Data_Sohu data { get; set; }
        public long syst { get; set; }
    }

    public class Rfile_56Video
    {
        /// <summary>
        /// Size and time are both strings, so callers must parse them before any arithmetic.
        /// </summary>
        public string filesize { get; set; }
        public string totaltime { get; set; }
        public string url { get; set; }
        public string type { get; set; }
    }
}

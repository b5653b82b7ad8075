using System.Collections.Generic;
using System.Linq;

namespace SELTARIX.Core.Conversion
{
    /// <summary>
    /// Links existing sub-groups to a parent in place and returns the same parent, so calls can be
    /// chained.
    /// </summary>
    public static class ProfileGroupExtension
    {
        /// <summary>
        /// Sets the sub groups of a group and links each of them to it as parent
        /// </summary>
        public static ProfileGroup AddSubProfiles(this ProfileGroup profileGroup, List<ProfileGroup> list)
        {
            // The parent's icon must be set before this call; sub-groups that are still None
            // afterwards will not pick up a later parent icon.
            foreach (var group in list)
            {
                group.Parent = profileGroup;
                if (group.Icon == ProfileGroupIcon.None) group.Icon = profileGroup.Icon; //if no icon is set in the profile, we inherit the parent icon
            }

            // The list itself is stored, not a copy, so later changes to it show up in Groups.
            profileGroup.Groups = list;
            return profileGroup;
        }
    }

    public static class ProfilesQuality
    {
        public static string UHD = "2160p";
        public static string UHD8K = "4320p";
        public static string FHD = "1080p";
        public static string HD = "720p";
        public static string SD576 = "576p";
        public static string SD480 = "480p";
        public static string NHD = "360p";
        public static string QVGA = "240p"; //240x320
        public static string QCIF = "144p"; //144x176
        public static string SQCIF = "96p"; //96x128
    }

    public static class MP4ProfilesQuality
    {
        public static string UHD = "MP4 4K";
        public static string UHD8K = "MP4 8K";
        public static string FHD = "MP4 1080p";
        public static string HD = "MP4 720p";
        public static string SD = "MP4 480p";
    }

    public static class SupportedFormats
    {
        /// <summary>
        /// Returns a string[]
        /// These are the extensions to be backed up and converted
        /// </summary>
        public static string[] FileExtensions =>
            new string[]
            {
                ".avi", ".mov", ".mkv", ".flv", ".mp4", ".mpg", ".mpeg", ".m4v", ".3gp", ".webm", ".wmv", ".wav", ".mp3",
                ".flac", ".wma", ".m4a", ".mts"
            };

        /// <summary>
        /// Returns a string[]
        /// This are the video extensions
        /// </summary>
        public static string[] VideoExtensions => new string[] { ".avi", ".mov", ".mkv", ".flv", ".mp4", ".mpg", ".mpeg", ".m4v", ".3gp", ".webm", ".wmv", ".gif", ".mts" };

        /// <summary>
        /// Returns a string[]
        /// This are the audio extensions
        /// </summary>
        public static string[] AudioExtensions => new string[] { ".wav", ".mp3", ".flac", ".wma", ".m4a" };


        /// <summary>
        /// returns whether or not a conversion is possible
        /// </summary>
        /// <param name="fileName">the name of the file to convert</param>
        public static bool CanConvert(string fileName, SELTARIX.Core.Models.VideoConversionProfile profile)
        {
            //without a target format, the conversion is allowed
            if (string.IsNullOrEmpty(profile.FileFormat))
            {
                return true;
            }

            //Audio to Video profiles incompatible
            if (VideoExtensions.Contains("." + profile.FileFormat.ToLower()) && AudioExtensions.Contains(System.IO.Path.GetExtension(fileName).ToLower()))
            {
                return false;
            }

            return true;
        }
    }
}

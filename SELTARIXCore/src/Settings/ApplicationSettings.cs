using System;
using System.IO;

namespace SELTARIX.Core.Settings
{
    public static class ApplicationSettings
    {
        private const string APPLICATION_FOLDER = "SELTARIX";

        /// <summary>
        /// The program's folder under the user's local application data, made if missing.
        /// </summary>
        public static string LocalAppData
        {
            get
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), APPLICATION_FOLDER);
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}

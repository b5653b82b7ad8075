/*
 * Event data that carries only the name of a file.
 */
using System;

namespace SELTARIX.Core.Models
{
    public class FileEventArgs : EventArgs
    {
        public string FileName { get; set; }
    }
}

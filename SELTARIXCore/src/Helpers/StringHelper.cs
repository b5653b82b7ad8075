namespace SELTARIX.Core.Helpers
{
    /// <summary>
    /// Cuts text out of a page by its markers. Every method returns "" rather than null when a
    /// marker is missing.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// The text after the first start marker, to the end of the text.
        /// </summary>
        public static string JustAfter(this string text, string start)
        {
            int index = text.IndexOf(start, System.StringComparison.Ordinal);
            return index < 0 ? string.Empty : text.Substring(index + start.Length);
        }

        /// <summary>
        /// The text between the first start marker and the next end marker after it.
        /// </summary>
        public static string JustAfter(this string text, string start, string end)
        {
            return JustAfter(text, 0, start, end);
        }

        /// <summary>
        /// The same as JustAfter(text, start, end), searching from the character index on.
        /// </summary>
        public static string JustAfter(this string text, int index, string start, string end)
        {
            int from = index < text.Length ? text.IndexOf(start, index, System.StringComparison.Ordinal) : -1;
            if (from < 0)
            {
                return string.Empty;
            }

            from += start.Length;
            int to = text.IndexOf(end, from, System.StringComparison.Ordinal);
            return to < 0 ? string.Empty : text.Substring(from, to - from);
        }

        /// <summary>
        /// The text before the first marker.
        /// </summary>
        public static string JustBefore(this string text, string marker)
        {
            int index = text.IndexOf(marker, System.StringComparison.Ordinal);
            return index < 0 ? string.Empty : text.Substring(0, index);
        }
    }
}

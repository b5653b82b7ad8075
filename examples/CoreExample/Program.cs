using System;
using SELTARIX.Core.Video.Embedded;

namespace CoreExample
{
    /// <summary>
    /// Prints the title of a page and the videos that each embedded-video detector finds in it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: CoreExample <page url>");
                Environment.Exit(2);
            }

            string title = null;
            foreach (var detector in EmbeddedDetectors.Detectors)
            {
                detector.ProcessUrl(args[0]);
                title = title ?? detector.Title;
                foreach (var link in detector.Links)
                {
                    Console.WriteLine("{0}: {1}", detector.GetType().Name, link);
                }
            }
            Console.WriteLine("Title: {0}", title);
        }
    }
}

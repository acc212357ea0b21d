// Stand-in for Viewgen.exe, the product's separate report generator that renders a result XML as
// PDF (not in the repo): it takes the same arguments, -p <report> -x <xml> -f <output>, and writes
// the XML's content to the output file instead of rendering it.
using System;
using System.IO;

namespace Viewgen
{
    static class Program
    {
        static int Main(string[] args)
        {
            string xml = null, output = null;
            for (var i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "-x") xml = args[++i];
                else if (args[i] == "-f") output = args[++i];
            }
            if (xml == null || output == null || !File.Exists(xml))
            {
                Console.Error.WriteLine("usage: Viewgen -p <report> -x <xml> -f <output>");
                return 1;
            }
            File.WriteAllText(output, File.ReadAllText(xml));
            return 0;
        }
    }
}

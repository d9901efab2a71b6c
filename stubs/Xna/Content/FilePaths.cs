// Stand-in for the XNA Framework 3.1: resolves paths under the program's folder, case-blind, any separator.
using System;
using System.IO;

namespace Microsoft.Xna.Framework
{
    internal static class FilePaths
    {
        internal static string Find(string path)
        {
            string actual = AppContext.BaseDirectory;
            string combined = actual;
            bool found = true;
            foreach (string part in path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                combined = Path.Combine(combined, part);
                if (!found) continue;
                string match = null;
                if (Directory.Exists(actual))
                    foreach (string entry in Directory.EnumerateFileSystemEntries(actual))
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { match = entry; break; }
                if (match == null) found = false;
                else actual = match;
            }
            return found ? actual : combined;
        }
    }
}

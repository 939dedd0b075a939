/*
 * Keeps settings as key=value lines under [section] headers in a text file. Each call rereads the
 * file, finds the section with FindSection, and scans up to the next line starting with '[',
 * matching keys with IsKey. Every write rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ini
{
    /// <summary>
    /// Reads and writes "key=value" lines under "[section]" headers. Names match without regard
    /// to case; a missing file, section or key reads as "".
    /// </summary>
    public class IniFile
    {
        public string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            // A missing file starts as an empty list, so the first write creates the file with one
            // section.
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
            int idx = FindSection(lines, Section);
            if (idx < 0)
            {
                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
            }
            else
            {
                // Defaults to the end of the file, so a key for the last section is appended after
                // it. For example, a header at 0, keys at 1 and 2, and '[B]' at 3 give 3.
                int insert = lines.Count;
                for (int i = idx + 1; i < lines.Count; i++)
                {
                    if (lines[i].Trim().StartsWith("["))
                    {
                        insert = i;
                        break;
                    }
                    if (IsKey(lines[i], Key))
                    {
                        // Only the first matching line is replaced, and it takes the caller's
                        // spelling of the key.
                        lines[i] = Key + "=" + Value;
                        File.WriteAllLines(path, lines.ToArray());
                        return;
                    }
                }
                lines.Insert(insert, Key + "=" + Value);
            }
            File.WriteAllLines(path, lines.ToArray());
        }

        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(path))
                return "";
            List<string> lines = new List<string>(File.ReadAllLines(path));
            int idx = FindSection(lines, Section);
            for (int i = idx + 1; idx >= 0 && i < lines.Count && !lines[i].Trim().StartsWith("["); i++)
            {
                // Returns everything after the first '=', trimmed, so 'Path = a=b ' yields 'a=b'.
                if (IsKey(lines[i], Key))
                    return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
            }
            return "";
        }

        private static int FindSection(List<string> lines, string Section)
        {
            return lines.FindIndex(l => string.Equals(l.Trim(), "[" + Section + "]", StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsKey(string line, string Key)
        {
            int eq = line.IndexOf('=');
            return eq > 0 && string.Equals(line.Substring(0, eq).Trim(), Key, StringComparison.OrdinalIgnoreCase);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;

namespace Zenleren.TrueKey.Installer.Library.Support
{
    /// <summary>
    /// An ini file read and written as text: "[section]" lines and "key=value" lines. Names match
    /// without case. A missing file, section or key reads as an empty string.
    /// </summary>
    class IniFile
    {
        private string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public string ReadValue(string key, string section)
        {
            List<string> lines = ReadLines();
            int i = FindKey(lines, section, key);
            return i < 0 ? string.Empty : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        public List<string> ReadKeysInSection(string section)
        {
            List<string> lines = ReadLines();
            return KeyLines(lines, section).ConvertAll(i => KeyOf(lines[i]));
        }

        /// <summary>
        /// Replaces the key's line, or adds it after the section's last key, or adds the section at
        /// the end of the file.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            string line = key + "=" + value;
            int i = FindKey(lines, section, key);
            int s = FindSection(lines, section);
            if (i >= 0)
            {
                lines[i] = line;
            }
            else if (s < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            else
            {
                List<int> keys = KeyLines(lines, section);
                lines.Insert((keys.Count > 0 ? keys[keys.Count - 1] : s) + 1, line);
            }
            File.WriteAllLines(path, lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        }

        private static bool IsSection(string line)
        {
            line = line.Trim();
            return line.StartsWith("[") && line.EndsWith("]");
        }

        private static string KeyOf(string line)
        {
            return line.Substring(0, line.IndexOf('=')).Trim();
        }

        private static int FindSection(List<string> lines, string section)
        {
            return lines.FindIndex(l => IsSection(l) && string.Equals(l.Trim().Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Indexes of the section's "key=value" lines; ";" comments are skipped.
        /// </summary>
        private static List<int> KeyLines(List<string> lines, string section)
        {
            List<int> result = new List<int>();
            int s = FindSection(lines, section);
            for (int i = s + 1; s >= 0 && i < lines.Count && !IsSection(lines[i]); i++)
            {
                if (lines[i].IndexOf('=') > 0 && !lines[i].TrimStart().StartsWith(";")) result.Add(i);
            }
            return result;
        }

        private static int FindKey(List<string> lines, string section, string key)
        {
            foreach (int i in KeyLines(lines, section))
            {
                if (string.Equals(KeyOf(lines[i]), key, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }
    }
}

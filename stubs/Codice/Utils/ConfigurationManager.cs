// Stand-in for Codice.Utils.ConfigurationManager of the host program's utilities assembly: a
// keyed text file with [sections] of key=value lines, read once per path and written by Save.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Codice.Utils
{
    public static class ConfigurationManager
    {
        public static ConfigurationSection GetSection(string file, string section)
        {
            lock (mFiles)
            {
                Dictionary<string, ConfigurationSection> sections = GetSections(file);

                if (!sections.TryGetValue(section, out ConfigurationSection result))
                {
                    result = new ConfigurationSection();
                    sections.Add(section, result);
                }

                return result;
            }
        }

        public static void Save(string file)
        {
            lock (mFiles)
            {
                StringBuilder text = new StringBuilder();

                foreach (KeyValuePair<string, ConfigurationSection> section in GetSections(file))
                {
                    text.AppendLine("[" + section.Key + "]");

                    foreach (KeyValuePair<string, string> value in section.Value.Values)
                        text.AppendLine(value.Key + "=" + value.Value);
                }

                string directory = Path.GetDirectoryName(Path.GetFullPath(file));
                Directory.CreateDirectory(directory);
                File.WriteAllText(file, text.ToString());
            }
        }

        static Dictionary<string, ConfigurationSection> GetSections(string file)
        {
            string path = Path.GetFullPath(file);

            if (mFiles.TryGetValue(path, out Dictionary<string, ConfigurationSection> result))
                return result;

            result = new Dictionary<string, ConfigurationSection>();
            mFiles.Add(path, result);

            if (!File.Exists(path))
                return result;

            ConfigurationSection current = null;
            foreach (string line in File.ReadAllLines(path))
            {
                string trimmed = line.Trim();

                if (trimmed.StartsWith("[") && trimmed.EndsWith("]"))
                {
                    current = new ConfigurationSection();
                    result[trimmed.Substring(1, trimmed.Length - 2)] = current;
                    continue;
                }

                int separator = trimmed.IndexOf('=');
                if (current == null || separator <= 0)
                    continue;

                current.Values[trimmed.Substring(0, separator)] = trimmed.Substring(separator + 1);
            }

            return result;
        }

        static readonly Dictionary<string, Dictionary<string, ConfigurationSection>> mFiles =
            new Dictionary<string, Dictionary<string, ConfigurationSection>>();
    }
}

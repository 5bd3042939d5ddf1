/*
 * Holds an INI file as a list of its lines, read once at construction when the file exists and
 * written back whole by Save, so SetString changes nothing on disk until Save runs. Section and
 * key names match ignoring case and surrounding spaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Jalmevik.FWS;

namespace Jalmevik
{
    /// <summary>
    /// ini 配置文件: [节] 键=值
    /// </summary>
    public class OptionCarry
    {
        private readonly string inifile;
        private readonly List<string> lines = new List<string>();

        public OptionCarry(string as_file)
        {
            inifile = as_file;
            if (File.Exists(as_file)) lines.AddRange(File.ReadAllLines(as_file, fencodings.Default));
        }

        /// <summary>
        /// Scans every line and returns the first row whose key matches inside the named section,
        /// or -1. ai_sectionend ends one past the last non-empty line of that section, or stays -1
        /// without it. For "[Main]","Port=1","","[POS]" and a missing key it is 2, so a new key
        /// lands before the blank line. A line starting with "=" is never a key.
        /// </summary>
        private int FindKey(string as_section, string as_key, out int ai_sectionend)
        {
            bool lb_in = false;
            ai_sectionend = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string ls_line = lines[i].Trim();
                if (ls_line.StartsWith("[") && ls_line.EndsWith("]"))
                {
                    lb_in = string.Equals(ls_line.Substring(1, ls_line.Length - 2).Trim(), as_section, StringComparison.OrdinalIgnoreCase);
                    if (lb_in) ai_sectionend = i + 1;
                    continue;
                }
                if (!lb_in) continue;
                if (ls_line != string.Empty) ai_sectionend = i + 1;
                int li_eq = ls_line.IndexOf('=');
                if (li_eq > 0 && string.Equals(ls_line.Substring(0, li_eq).Trim(), as_key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        public string GetString(string as_section, string as_key, string as_default = "")
        {
            int li_end;
            int li_row = FindKey(as_section, as_key, out li_end);
            if (li_row < 0) return as_default;
            // Everything after the first '=' is the value, so "a=b=c" reads as "b=c".
            return lines[li_row].Substring(lines[li_row].IndexOf('=') + 1).Trim();
        }

        public void SetString(string as_section, string as_key, string as_value)
        {
            int li_end;
            int li_row = FindKey(as_section, as_key, out li_end);
            string ls_line = as_key + "=" + as_value;
            // Replacing the whole line writes the key in the caller's spelling and drops any
            // spacing around '='.
            if (li_row >= 0) lines[li_row] = ls_line;
            else if (li_end >= 0) lines.Insert(li_end, ls_line);
            else
            {
                lines.Add("[" + as_section + "]");
                lines.Add(ls_line);
            }
        }

        public void Save()
        {
            File.WriteAllLines(inifile, lines, fencodings.Default);
        }
    }
}

// Stands in for the Simple Localization package's reader: it splits the texts file (CSV) into
// rows of fields. Written for this project; it is not the package's code.
using System.Collections.Generic;
using System.Text;

namespace Assets.SimpleLocalization
{
    /// <summary>
    /// Reads CSV text: fields split by commas, rows by line breaks. A field in double quotes may
    /// hold commas and line breaks, and "" inside it stands for one quote.
    /// </summary>
    public static class LocalizationReader
    {
        public static List<string[]> ReadCsv(string text)
        {
            var rows = new List<string[]>();
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];

                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    // \r\n ends one row, not two.
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    EndRow(rows, fields, field);
                }
                else
                {
                    field.Append(c);
                }
            }

            EndRow(rows, fields, field);
            return rows;
        }

        // Blank lines give no row.
        static void EndRow(List<string[]> rows, List<string> fields, StringBuilder field)
        {
            if (fields.Count > 0 || field.Length > 0)
            {
                fields.Add(field.ToString());
                rows.Add(fields.ToArray());
            }
            fields.Clear();
            field.Clear();
        }
    }
}

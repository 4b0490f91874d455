using System.Collections.Generic;
using System.Text;

/// <summary>
/// Reads a comma separated table: rows of cells, row 0 the header. A quoted cell may hold commas,
/// line breaks and "" for a quote; blank lines are skipped.
/// </summary>
public static class CsvParser2
{
    public static string[][] Parse(string csvText)
    {
        var rows = new List<string[]>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool inQuotes = false;
        string text = csvText.Replace("\r\n", "\n").Replace('\r', '\n');

        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (inQuotes)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = false;
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Clear();
            }
            else if (c == '\n')
            {
                EndRow(rows, row, cell);
            }
            else
            {
                cell.Append(c);
            }
        }
        EndRow(rows, row, cell);

        return rows.ToArray();
    }

    private static void EndRow(List<string[]> rows, List<string> row, StringBuilder cell)
    {
        row.Add(cell.ToString());
        cell.Clear();
        // A blank line gives one empty cell and is not a row.
        if (row.Count > 1 || row[0].Trim().Length > 0)
        {
            rows.Add(row.ToArray());
        }
        row.Clear();
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using be.cyladex.nbtbase.csv.annotations;

namespace be.cyladex.nbtbase.csv
{
    /// <summary>Reads a UTF-8 CSV file as its lines, the header row first.</summary>
    public class ImportCsv
    {
        public IEnumerable<string> ImportFromCsv(string filePath)
        {
            return File.ReadAllLines(filePath, Encoding.UTF8).Where(l => l.Length > 0);
        }
    }

    /// <summary>
    /// Writes objects as a UTF-8 CSV file separated by semicolons: a header row of the property
    /// names, then one row per object, columns in the order of their Position.
    /// </summary>
    public class ExportCsv
    {
        public void ExportToCsv<T>(IEnumerable<T> rows, string filePath)
        {
            List<PropertyInfo> columns = typeof(T).GetProperties()
                .Where(p => p.GetCustomAttributes(typeof(Position), false).Any())
                .OrderBy(p => p.GetCustomAttributes(typeof(Position), false).OfType<Position>().First().PositionValue).ToList();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(";", columns.Select(c => c.Name)));
            foreach (T row in rows)
                sb.AppendLine(string.Join(";", columns.Select(c => (c.GetValue(row) ?? "").ToString())));
            File.WriteAllText(filePath, sb.ToString(), Encoding.UTF8);
        }
    }
}

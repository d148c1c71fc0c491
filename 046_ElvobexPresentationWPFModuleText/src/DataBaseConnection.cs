/*
 * Serves mail merge data from a DataSet. The constructor splits its table names into the given
 * view names and the other tables. SelectTable wraps one table with a current-row index, and
 * GetDataSet copies chosen tables into a new DataSet.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// The mail merge data source: the tables and views of a data set, one of them selected with a current record.
    /// </summary>
    public class DataBaseConnection
    {
        private readonly DataSet _Data;

        public DataBaseConnection(DataSet data, IEnumerable<string> viewNames)
        {
            _Data = data;
            ViewNames = viewNames.ToList();
            // Except also drops duplicate table names, and names in ViewNames need not exist in
            // the data set.
            TableNames = data.Tables.Cast<DataTable>().Select(t => t.TableName).Except(ViewNames).ToList();
        }

        public List<string> TableNames { get; }
        public List<string> ViewNames { get; }
        public SelectedTable SelectedTable { get; private set; }

        /// <summary>
        /// Each call makes a new SelectedTable, so the current record starts again at index 0.
        /// </summary>
        public void SelectTable(string name) => SelectedTable = new SelectedTable(_Data.Tables[name]);


        /// <summary>A data set of copies of the named tables, for the merge blocks.</summary>
        public DataSet GetDataSet(List<string> tableNames)
        {
            var result = new DataSet();
            // Names not in the data set are skipped, and each table added is a copy, so changes to
            // the result do not reach the source.
            foreach (string name in tableNames.Where(n => _Data.Tables.Contains(n))) result.Tables.Add(_Data.Tables[name].Copy());
            return result;
        }
    }

    public class SelectedTable
    {
        private int _Current;

        public SelectedTable(DataTable table) { DataTable = table; }

        public DataTable DataTable { get; }
        public List<string> ColumnNames => DataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        /// <summary>
        /// Null for an empty table; otherwise the row at the clamped index.
        /// </summary>
        public DataRow CurrentRow => DataTable.Rows.Count == 0 ? null : DataTable.Rows[_Current];

        public void GoToFirstRecord() => _Current = 0;
        public void GoToPreviousRecord() => _Current = System.Math.Max(0, _Current - 1);
        /// <summary>
        /// The index is clamped to the last row: with 3 rows, index 2 stays 2, and with no rows the
        /// bound is Max(0, -1) = 0.
        /// </summary>
        public void GoToNextRecord() => _Current = System.Math.Min(System.Math.Max(0, DataTable.Rows.Count - 1), _Current + 1);
        public void GoToLastRecord() => _Current = System.Math.Max(0, DataTable.Rows.Count - 1);
    }
}

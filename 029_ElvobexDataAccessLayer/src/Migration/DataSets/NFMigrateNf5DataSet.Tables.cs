namespace Elvobex.DataAccessLayer.Migration.DataSets {
    // The tables and rows of the older data sets that NFMigrateNf5DataSet and NFMigrationManager name
    // and that no part holds.
    public partial class NFMigrateNf5DataSet {
        public partial class MigrateDataDataTable : global::System.Data.DataTable { }
        public partial class MigrateDataRow : global::System.Data.DataRow {
            internal MigrateDataRow(global::System.Data.DataRowBuilder rb) : base(rb) { }
        }
        public partial class SyncGroupsDataTable : global::System.Data.DataTable { }
        public partial class SyncGroupsRow : global::System.Data.DataRow {
            internal SyncGroupsRow(global::System.Data.DataRowBuilder rb) : base(rb) { }
        }
        public partial class InformationDataTable : global::System.Data.DataTable { }
        public partial class InformationRow : global::System.Data.DataRow {
            internal InformationRow(global::System.Data.DataRowBuilder rb) : base(rb) { }
        }
    }

    /// <summary>The pre-version-5 project data set that NFMigrationManager reads test results from.</summary>
    public partial class NFMigrateNf4DataSet : global::System.Data.DataSet { }
}

/*
 * Typed tables and rows for reading migration source data: each table class makes its DataTable
 * build rows of its typed row class, and each row exposes read-only accessors over named columns,
 * most with a matching null check. The direct casts throw on DBNull, so callers test IsXNull first
 * for nullable columns. Integer columns go through Convert.ToInt32, so any numeric column type the
 * source delivers is accepted as long as its value fits in an int.
 */
namespace Elvobex.DataAccessLayer.Migration.DataSets {
    // The tables and rows of the older data sets that NFMigrateNf5DataSet and NFMigrationManager name
    // and that no part holds. The typed columns are those the migration managers read (the columns of
    // their SELECTs); a table filled by a data adapter makes rows of its own row type.
    public partial class NFMigrateNf5DataSet {
        public partial class MigrateDataDataTable : global::System.Data.TypedTableBase<MigrateDataRow> {
            /// <summary>
            /// Both overrides must name the same row class, because TypedTableBase hands out rows
            /// by casting them to it.
            /// </summary>
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) => new MigrateDataRow(builder);
            protected override global::System.Type GetRowType() => typeof(MigrateDataRow);
        }
        public partial class MigrateDataRow : global::System.Data.DataRow {
            /// <summary>
            /// Internal, so rows are created only through the table's NewRowFromBuilder.
            /// </summary>
            internal MigrateDataRow(global::System.Data.DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// GUID, ID, StructElem and ListElem have no null check; reading one of them from a
            /// DBNull cell throws InvalidCastException.
            /// </summary>
            public global::System.Guid GUID => (global::System.Guid)this["GUID"];
            public int ID => (int)this["ID"];
            public bool StructElem => (bool)this["StructElem"];
            public bool ListElem => (bool)this["ListElem"];
            public bool Fertile => (bool)this["Fertile"];
            /// <summary>
            /// The IsXNull checks read the cell without converting it, so they never throw on
            /// DBNull.
            /// </summary>
            public bool IsFertileNull() => IsNull("Fertile");
            public global::System.DateTime RefDate => (global::System.DateTime)this["RefDate"];
            public bool IsRefDateNull() => IsNull("RefDate");
            public string Title => (string)this["Title"];
            public bool IsTitleNull() => IsNull("Title");
            public string Text => (string)this["Text"];
            public bool IsTextNull() => IsNull("Text");
            /// <summary>
            /// Convert.ToInt32 accepts any numeric or numeric-string value and throws
            /// OverflowException past the int range; on DBNull it throws, so IsTextFormatNull comes
            /// first.
            /// </summary>
            public int TextFormat => global::System.Convert.ToInt32(this["TextFormat"]);
            public bool IsTextFormatNull() => IsNull("TextFormat");
            /// <summary>
            /// Unlike the casts, Convert.ToString does not throw on DBNull; IsNodeTypeNull still
            /// tells a null cell apart.
            /// </summary>
            public string NodeType => global::System.Convert.ToString(this["NodeType"]);
            public bool IsNodeTypeNull() => IsNull("NodeType");
            public int TargetType => global::System.Convert.ToInt32(this["TargetType"]);
            public bool IsTargetTypeNull() => IsNull("TargetType");
            public string Target => (string)this["Target"];
            public bool IsTargetNull() => IsNull("Target");
            public int Track => global::System.Convert.ToInt32(this["Track"]);
            public bool IsTrackNull() => IsNull("Track");
            public string LastWriter => (string)this["LastWriter"];
            public bool IsLastWriterNull() => IsNull("LastWriter");
            public global::System.DateTime LastWriteDate => (global::System.DateTime)this["LastWriteDate"];
            public bool IsLastWriteDateNull() => IsNull("LastWriteDate");
            public int Pos => global::System.Convert.ToInt32(this["Pos"]);
            public bool IsPosNull() => IsNull("Pos");
            public int DocID => global::System.Convert.ToInt32(this["DocID"]);
            public bool IsDocIDNull() => IsNull("DocID");
            public string Path => (string)this["Path"];
            public bool IsPathNull() => IsNull("Path");
            public string ExternalID => (string)this["ExternalID"];
            public bool IsExternalIDNull() => IsNull("ExternalID");
            public int System => global::System.Convert.ToInt32(this["System"]);
            public bool IsSystemNull() => IsNull("System");
        }
        public partial class SyncGroupsDataTable : global::System.Data.TypedTableBase<SyncGroupsRow> {
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) => new SyncGroupsRow(builder);
            protected override global::System.Type GetRowType() => typeof(SyncGroupsRow);
        }
        public partial class SyncGroupsRow : global::System.Data.DataRow {
            internal SyncGroupsRow(global::System.Data.DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// The only column this table exposes, with no null check.
            /// </summary>
            public global::System.Guid SyncGroupGuid => (global::System.Guid)this["SyncGroupGuid"];
        }
        public partial class InformationDataTable : global::System.Data.TypedTableBase<InformationRow> {
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) => new InformationRow(builder);
            protected override global::System.Type GetRowType() => typeof(InformationRow);
        }
        public partial class InformationRow : global::System.Data.DataRow {
            internal InformationRow(global::System.Data.DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Parameter has no null check; Wert1 and Wert3 have one each.
            /// </summary>
            public string Parameter => (string)this["Parameter"];
            public string Wert1 => (string)this["Wert1"];
            public bool IsWert1Null() => IsNull("Wert1");
            public int Wert3 => global::System.Convert.ToInt32(this["Wert3"]);
            public bool IsWert3Null() => IsNull("Wert3");
        }
    }

    /// <summary>The pre-version-5 project data set that NFMigrationManager reads test results from.</summary>
    public partial class NFMigrateNf4DataSet : global::System.Data.DataSet { }
}

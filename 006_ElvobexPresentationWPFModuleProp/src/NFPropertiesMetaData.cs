/*
 * Holds fixed per-property display settings in five static tables, named for repositories,
 * projects, structure nodes, list items and attachments. Each table maps a property-name string
 * such as "Title" to one NFPropertiesMetaData entry. The entry gives a type name, a label, a
 * description, a group, a sort rank, and read-only, visible and forced-change flags. The tables
 * are built once, when the class is first used, from Tools.Strings texts and literals. There are
 * no methods: other code reads an entry by key and acts on its flags. The same key in two tables
 * points to two separate instances, so a change made through one table never shows up in the
 * other.
 */
using System.Collections.Generic;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    /// <summary>
    /// Instances are marked serializable, but the five tables below are static fields. Serializers
    /// that honor this attribute write only instance state, so the tables are not part of a
    /// serialized entry. Every property has a public setter, so any holder of an entry can change
    /// it. That also covers entries taken from the shared static tables.
    /// </summary>
    [System.Serializable]
    public class NFPropertiesMetaData
    {
        /// <summary>
        /// Type name held as plain text, not as a System.Type. Values used here are
        /// "System.String", "System.Int32", "System.Guid", "System.DateTime" and "System.Bool".
        /// Nothing in this class parses or checks them, so a misspelled name is stored as written.
        /// </summary>
        public string DataType { get; set; }
        /// <summary>
        /// Most entries take their label from a Tools.Strings member. A few use literals: "Name",
        /// "Out of Band (PDF)" and "TagClass1" to "TagClass6". Those literals stay the same
        /// whatever texts Tools.Strings returns.
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Every entry in the tables sets this explicitly, mostly to the empty string. So none of
        /// them is left at the default null. An instance created elsewhere without an initializer
        /// still starts with null here.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Entries are grouped by the value of this string. Tables reuse Tools.Strings members
        /// named after other tables. For example, ProjectPropertiesMetaData_Basis also serves as
        /// the group for the first entries of the repository, structure-node and list-item tables.
        /// The attachment table instead uses the literal "Anbindung" for all its entries.
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// Sort rank within a table. A Dictionary does not promise any enumeration order, so this
        /// number is the only ordering a table carries. Values rise in the order the entries are
        /// written but have gaps. For example, the structure-node table uses 0 to 3, then 7 to 12,
        /// then 16. Sorting that table ascending gives Category(0), Title(1), ReferencedOn(2),
        /// Remarks(3), CreatedOn(7) and so on.
        /// </summary>
        public int OrderIndex { get; set; }
        /// <summary>
        /// Defaults to false when an initializer leaves it out, but every table entry here sets it
        /// explicitly. The same key can differ between tables. OutOfBandMode is true here in the
        /// repository table and false in the project table.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Muss bei Proeprties die in der View angezeigt werden mit True gesetzt werden;
        /// ansonsten wird die Eigenschaft in der View nicht angezeigt werden,
        /// aber auch nicht im Repository gespeichert
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// Falls dieser Flag auf True gesetzt wird werden die Property-Event unabhängig auf geänderte Values geprüft
        /// </summary>
        public bool ForcePropertyChangedBindung { get; set; }

        #region static dictionaries containing metadata for the properties of our classes

        /// <summary>
        /// Eleven entries with ranks 0 to 10, and only Name is editable. Name and OutOfBandMode sit
        /// in the Basis group, and the rest sit in the Informationen group. Name is also the only
        /// entry here with ForcePropertyChangedBindung set; all others keep the default false. The
        /// OutOfBandMode description comes from the same Tools.Strings member as the project
        /// table's OutOfBandMode. Its read-only flag is the reverse of the project entry's. The
        /// collection initializer calls Add for each pair. A repeated key would throw
        /// ArgumentException during type initialization, and that would make every later use of the
        /// class fail. Keys use the default case-sensitive string comparer, so indexing with "name"
        /// throws KeyNotFoundException. TryGetValue returns false in that case instead. All
        /// Tools.Strings values are read once, when the static initializer runs. The stored strings
        /// keep whatever those members returned at that moment.
        /// </summary>
        public static readonly Dictionary<string, NFPropertiesMetaData> RepositoryPropertiesMetaData = new Dictionary<string, NFPropertiesMetaData>
        {
            {
                "Name",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    DisplayName = "Name",
                    Description = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Der_Name_des_Elvobex_Projektspeichers__editierbar__,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 0,
                    IsReadOnly = false,
                    IsVisible = true,
                    ForcePropertyChangedBindung = true
                }
            },
            {
                "OutOfBandMode",
                new NFPropertiesMetaData
                {
                    DataType = "System.Bool",
                    DisplayName = "Out of Band (PDF)",
                    Description = Tools.Strings._0cda2b8b_dccf_4332_a5dd_c4cb5ae7bc14,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 1,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "RepositoryType",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Typ,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 2,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "ConnectionStringRepository",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Ort,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 3,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "PasswordForRepositoryRequired",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Passwortgeschützt,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 4,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "FileStoreType",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Dateispeicher__Typ_,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 5,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CompleteFileStorePath",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Dateispeicher__Ort_,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 6,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "FileWorkspacePath",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Download_Verzeichnis,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 7,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CompleteFulltextIndexPath",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Volltextindex,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 8,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CompleteProjectFilesBasePath",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Klassische_Dateiverwaltung_unter,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 9,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "Id",
                new NFPropertiesMetaData
                {
                    DataType = "System.Guid",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 10,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
        };

        /// <summary>
        /// Seventeen entries. Ranks start at 0 and 1, then run from 3 to 17, so none uses rank 2.
        /// Three entries are editable: Title, OutOfBandMode and FileWorkspacePath. Title and
        /// OutOfBandMode also set ForcePropertyChangedBindung, and FileWorkspacePath keeps the
        /// default false. Three groups appear. Basis holds Title and OutOfBandMode. Statistik holds
        /// the three Int32 counts, StructureNodeCount, ListItemCount and AttachmentCount.
        /// Informationen holds everything from FilesInFilesystem to Id. The created, updated and
        /// sync entries pair DateTime values with "By" and "At" strings. Keys must match exactly,
        /// so a lookup works only with the key text exactly as it is written in this table.
        /// FileWorkspacePath also appears in the repository table. There it is read-only at rank 7
        /// with a different label, and here it is editable at rank 7.
        /// </summary>
        public static readonly Dictionary<string, NFPropertiesMetaData> ProjectPropertiesMetaData = new Dictionary<string, NFPropertiesMetaData>
        {
            {
                "Title",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",                           
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Projektname,
                    Description = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Der_Projektname__editierbar__,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 0,
                    IsReadOnly = false,
                    IsVisible = true,
                    ForcePropertyChangedBindung = true
                }
            },
            {
                "OutOfBandMode",
                new NFPropertiesMetaData
                {
                    DataType = "System.Bool",
                    DisplayName = "Out of Band (PDF)",
                    Description = Tools.Strings._0cda2b8b_dccf_4332_a5dd_c4cb5ae7bc14,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 1,
                    IsReadOnly = false,
                    IsVisible = true,
                    ForcePropertyChangedBindung = true
                }
            },
            {
                "StructureNodeCount",
                new NFPropertiesMetaData
                {
                    DataType = "System.Int32",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Strukturpunkte,
                    Description = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Strukturpunkte_,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Statistik,
                    OrderIndex = 3,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "ListItemCount",
                new NFPropertiesMetaData
                {
                    DataType = "System.Int32",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Verweise,
                    Description = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Verweise_,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Statistik,
                    OrderIndex = 4,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "AttachmentCount",
                new NFPropertiesMetaData
                {
                    DataType = "System.Int32",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Anbindungen,
                    Description = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Die_Anzahl_der_in_diesem_Projekt_gespeicherten_Anbindungen_,
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Statistik,
                    OrderIndex = 5,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "FilesInFilesystem",
                new NFPropertiesMetaData
                {
                    DataType = "System.Bool",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Klassische_Dateiverwaltung,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 6,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "FileWorkspacePath",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Projektverzeichnis,
                    Description = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Titel,
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 7,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "CreatedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 8,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CreatedBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 9,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CreatedAt",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_an,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 10,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 11,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 12,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedAt",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_an,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 13,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "LastSyncBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Zuletzt_synchronisiert_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 14,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "LaytSyncOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Zuletzt_synchronisiert_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 15,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "LastSyncResultMessage",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Meldung_bei_letzter_Synchronisation,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 16,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "Id",
                new NFPropertiesMetaData
                {
                    DataType = "System.Guid",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 17,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
        };

        /// <summary>
        /// Eleven entries. The first four are editable and grouped under Basis: Category, Title,
        /// ReferencedOn and Remarks at ranks 0 to 3. Seven read-only entries follow under
        /// Informationen: the created and updated triples at 7 to 12, then Id at 16. No entry sets
        /// ForcePropertyChangedBindung, so it stays false for the whole table. The list-item table
        /// repeats the first four entries with the same values, but as separate instances. Changing
        /// one table's Title entry at runtime leaves the other table's Title untouched. Editing the
        /// shared keys in only one table makes the two tables differ.
        /// </summary>
        public static readonly Dictionary<string, NFPropertiesMetaData> StructureNodePropertiesMetaData = new Dictionary<string, NFPropertiesMetaData>
        {
            {
                "Category",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",                           
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Typ,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 0,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "Title",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",                           
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Titel,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 1,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "ReferencedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Datum,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 2,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "Remarks",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Bemerkungen,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 3,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },            
            {
                "CreatedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 7,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CreatedBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 8,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CreatedAt",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_an,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 9,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 10,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 11,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedAt",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_an,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 12,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            
            {
                "Id",
                new NFPropertiesMetaData
                {
                    DataType = "System.Guid",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 16,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
        };

        /// <summary>
        /// Eighteen entries, the largest table. Ranks 0 to 3 repeat the structure-node Basis
        /// entries. NewRelationColumnId is a Guid at rank 5 in Basis. The six tag entries TagValue1
        /// to TagValue6 take ranks 10 to 15 under the Schlagwörter group. Their labels are the
        /// literals TagClass1 to TagClass6, not Tools.Strings members. The created and updated
        /// triples plus Id take ranks 20 to 26 and are read-only. Every entry up to TagValue6 is
        /// editable, and all eighteen are visible. Since no entry sets ForcePropertyChangedBindung,
        /// it is false throughout. A seventh tag needs its own key, and its rank should fall
        /// between 15 and 20 to stay with the others when sorted.
        /// </summary>
        public static readonly Dictionary<string, NFPropertiesMetaData> ListItemPropertiesMetaData = new Dictionary<string, NFPropertiesMetaData>
        {
            {
                "Category",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",                           
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Typ,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 0,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "Title",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",                           
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Titel,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 1,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "ReferencedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Datum,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 2,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "Remarks",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Bemerkungen,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 3,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "NewRelationColumnId",
                new NFPropertiesMetaData
                {
                    DataType = "System.Guid",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Relationsspalte,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Basis,
                    OrderIndex = 5,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TagValue1",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    GroupName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter,
                    DisplayName = "TagClass1",
                    Description = "",
                    OrderIndex = 10,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TagValue2",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    GroupName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter,
                    DisplayName = "TagClass2",
                    Description = "",
                    OrderIndex = 11,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TagValue3",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    GroupName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter,
                    DisplayName = "TagClass3",
                    Description = "",
                    OrderIndex = 12,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TagValue4",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    GroupName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter,
                    DisplayName = "TagClass4",
                    Description = "",
                    OrderIndex = 13,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TagValue5",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    GroupName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter,
                    DisplayName = "TagClass5",
                    Description = "",
                    OrderIndex = 14,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TagValue6",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",    
                    GroupName = Tools.Strings.NFPropertiesMetaData_ListItemPropertiesMetaData_Schlagwörter,
                    DisplayName = "TagClass6",
                    Description = "",
                    OrderIndex = 15,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },                        
            {
                "CreatedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 20,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CreatedBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 21,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "CreatedAt",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Erstellt_an,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 22,
                    IsReadOnly = true,
                    IsVisible = true
                }
            }, 
            {
                "UpdatedOn",
                new NFPropertiesMetaData
                {
                    DataType = "System.DateTime",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_am,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 23,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedBy",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_durch,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 24,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
            {
                "UpdatedAt",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_ProjectPropertiesMetaData_Aktualisiert_an,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 25,
                    IsReadOnly = true,
                    IsVisible = true
                }
            }, 
            {
                "Id",
                new NFPropertiesMetaData
                {
                    DataType = "System.Guid",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität,
                    Description = "",
                    GroupName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Informationen,
                    OrderIndex = 26,
                    IsReadOnly = true,
                    IsVisible = true
                }
            },
        };

        /// <summary>
        /// Eight entries with ranks 0 to 7, all in the literal "Anbindung" group. This is the only
        /// table that hides entries. Uri, TargetType and TargetValue1 are visible. TargetValue2,
        /// Page, Sheet, AttachmentType and Id have IsVisible false. Page and Sheet are hidden yet
        /// not read-only, while TargetValue2, AttachmentType and Id are both hidden and read-only.
        /// TargetValue1 and TargetValue2 are the two entries here with ForcePropertyChangedBindung
        /// set. TargetType, Page and AttachmentType are typed "System.Int32". Counting by the flags
        /// gives 3 visible entries and 4 editable ones: Uri, TargetType, TargetValue1 and Sheet,
        /// plus Page. That is 5 editable in total, because Page and Sheet are editable though
        /// hidden.
        /// </summary>
        public static readonly Dictionary<string, NFPropertiesMetaData> AttachmentPropertiesMetaData = new Dictionary<string, NFPropertiesMetaData>
        {
            {
                "Uri",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_AttachmentPropertiesMetaData_URI,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 0,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TargetType",
                new NFPropertiesMetaData
                {
                    DataType = "System.Int32",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_AttachmentPropertiesMetaData_Anbindungsziel,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 1,
                    IsReadOnly = false,
                    IsVisible = true
                }
            },
            {
                "TargetValue1",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_AttachmentPropertiesMetaData_Ziel_Wert,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 2,
                    IsReadOnly = false,
                    IsVisible = true,
                    ForcePropertyChangedBindung = true
                }
            },
            {
                "TargetValue2",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_AttachmentPropertiesMetaData_Ziel_Wert__2_,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 3,
                    IsReadOnly = true,
                    IsVisible = false,
                    ForcePropertyChangedBindung = true
                }
            },
            {
                "Page",
                new NFPropertiesMetaData
                {
                    DataType = "System.Int32",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_AttachmentPropertiesMetaData_Seite,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 4,
                    IsReadOnly = false,
                    IsVisible = false
                }
            },
            {
                "Sheet",
                new NFPropertiesMetaData
                {
                    DataType = "System.String",       
                    DisplayName = Tools.Strings.NFPropertiesMetaData_AttachmentPropertiesMetaData_Blatt,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 5,
                    IsReadOnly = false,
                    IsVisible = false
                }
            },
            {
                "AttachmentType",
                new NFPropertiesMetaData
                {
                    DataType = "System.Int32",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_StructureNodePropertiesMetaData_Typ,       
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 6,
                    IsReadOnly = true,
                    IsVisible = false
                }
            },
            {
                "Id",
                new NFPropertiesMetaData
                {
                    DataType = "System.Guid",
                    DisplayName = Tools.Strings.NFPropertiesMetaData_RepositoryPropertiesMetaData_Identität,
                    Description = "",
                    GroupName = "Anbindung",
                    OrderIndex = 7,
                    IsReadOnly = true,
                    IsVisible = false
                }
            },
        };

        #endregion

    }
}

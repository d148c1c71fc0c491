/*
 * Declares a typed DataSet subclass with three typed table accessors, the DataSet serialization
 * and designer overrides, a set of static helpers that take untyped object arguments, and one
 * row-change event argument class per table. The constructors and initialization methods have
 * empty bodies, so an instance holds only what the parameterless base DataSet constructor creates:
 * an empty Tables collection and an empty Relations collection. Tables and Relations pass through
 * to those base collections. Every other getter and helper returns null, the zero value of its
 * type, or true, so no shared state is read or written and no call order is required.
 */
namespace Elvobex.DataAccessLayer.Migration.DataSets {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    [global::System.Serializable()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.ComponentModel.ToolboxItem(true)]
    [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
    [global::System.Xml.Serialization.XmlRootAttribute("NFMigrateNf5DataSet")]
    [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.DataSet")]
    public partial class NFMigrateNf5DataSet : global::System.Data.DataSet
    {
        /// <summary>
        /// Backing slot for the schema serialization mode; the SchemaSerializationMode property
        /// below neither reads nor writes it, so it keeps its zero value for the life of the
        /// instance.
        /// </summary>
        private global::System.Data.SchemaSerializationMode schemaSerializationMode;

        /// <summary>
        /// Static slot typed as this DataSet, so there is one value per application domain shared
        /// by all instances; the static constructor leaves it null.
        /// </summary>
        internal static NFMigrateNf5DataSet instance;

        /// <summary>
        /// The empty body still runs the implicit base DataSet() constructor, so a new instance
        /// starts with empty Tables and Relations collections and none of the three typed tables
        /// added.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public NFMigrateNf5DataSet() {
        }
        /// <summary>
        ///Initializes a new instance of the NFMigrateNf5DataSet class with the specified values.
        ///</summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected NFMigrateNf5DataSet(global::System.Runtime.Serialization.SerializationInfo info, global::System.Runtime.Serialization.StreamingContext context) {
        }
        /// <summary>
        /// Typed accessor for the MigrateData table, marked Browsable(false) and serialized by
        /// content at design time; callers must expect null, because the getter returns default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        public MigrateDataDataTable MigrateData {
            // Returns default for a reference type, which is null, instead of looking the table up
            // in Tables, so code that dereferences MigrateData without a check throws
            // NullReferenceException.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => default;
        }

        /// <summary>
        /// Typed accessor for the SyncGroups table, with the same designer attributes as
        /// MigrateData; the getter also yields null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        public SyncGroupsDataTable SyncGroups {
            // Returns null without consulting Tables.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => default;
        }

        /// <summary>
        /// Typed accessor for the Information table, with the same designer attributes as the other
        /// two accessors; the getter yields null.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Browsable(false)]
        public InformationDataTable Information {
            // Returns null without consulting Tables.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => default;
        }

        /// <summary>
        /// Overrides the base property and shows it in the property grid (Browsable(true)); the
        /// values it reports and accepts are fixed, as the accessors below show.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.ComponentModel.Browsable(true)]
        public override global::System.Data.SchemaSerializationMode SchemaSerializationMode {
            // Returns default(SchemaSerializationMode), the enum's zero value, whatever was
            // assigned earlier.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => default;
            // Discards the assigned value, so setting IncludeSchema or ExcludeSchema changes
            // neither this property nor the private schemaSerializationMode field.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set { }
        }

        /// <summary>
        /// Hides the base Tables property with new and returns base.Tables, so both see the same
        /// collection; Hidden keeps the designer from serializing it a second time alongside the
        /// typed accessors.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public new global::System.Data.DataTableCollection Tables {
            // Delegates to the base collection, so tables added through either path appear in
            // both.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => base.Tables;
        }

        /// <summary>
        /// Hides the base Relations property the same way Tables does and returns the same base
        /// collection.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public new global::System.Data.DataRelationCollection Relations {
            // Delegates to base.Relations, which starts empty because no relations are created
            // here.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get => base.Relations;
        }

        /// <summary>
        /// Override of the base hook for setting up derived tables; the empty body means nothing is
        /// added or wired when base DataSet code calls it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InitializeDerivedDataSet() {
        }

        /// <summary>
        /// Overrides DataSet.Clone, which in the base class copies the structure into a new
        /// DataSet; this override skips that work.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public override global::System.Data.DataSet Clone() {
            // Returns null, so a caller cloning this type gets no copy and must check for null
            // before use.
            return default;
        }

        /// <summary>
        /// Design-time serialization asks this method whether to persist the Tables property.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected override bool ShouldSerializeTables() {
            // The constant true makes Tables count as changed whether or not it holds any tables.
            return true;
        }

        /// <summary>
        /// Same designer check as for Tables, applied to the Relations property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override bool ShouldSerializeRelations() {
            // Constant true, even when Relations is empty.
            return true;
        }

        /// <summary>
        /// Override for reading this DataSet from an XmlReader during XML serialization; the empty
        /// body reads nothing, so the reader is not advanced and no tables or rows are loaded.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected override void ReadXmlSerializable(global::System.Xml.XmlReader reader) {
        }

        /// <summary>
        /// Override for the schema supplied on the base class's XML-serialization path.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
            // Returns null, so the caller receives no XmlSchema object.
            return default;
        }

        /// <summary>
        /// Parameterless overload; the empty body binds no table fields, so the typed accessors
        /// stay unaffected.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal void InitVars() {
        }

        /// <summary>
        /// Overload taking initTable; the flag is ignored, so true and false behave the same.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        internal void InitVars(bool initTable) {
        }

        /// <summary>
        /// Private setup routine; its empty body adds no tables, relations or namespace to the
        /// instance.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitClass() {
        }

        /// <summary>
        /// Found by reflection through the ShouldSerialize plus property-name convention, so the
        /// designer asks it whether to persist MigrateData.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ShouldSerializeMigrateData() {
            // Constant true, so MigrateData always counts as changed, even though its getter
            // returns null.
            return true;
        }

        /// <summary>
        /// Designer ShouldSerialize check for the SyncGroups property, found by name in the same
        /// way.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ShouldSerializeSyncGroups() {
            // Constant true.
            return true;
        }

        /// <summary>
        /// Designer ShouldSerialize check for the Information property.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ShouldSerializeInformation() {
            // Constant true.
            return true;
        }

        /// <summary>
        /// Signature matches CollectionChangeEventHandler, so it can be attached to the Tables or
        /// Relations CollectionChanged events; the empty body ignores the sender and the action in
        /// e.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SchemaChanged(object sender, global::System.ComponentModel.CollectionChangeEventArgs e) {
        }

        /// <summary>
        /// Named by the class's XmlSchemaProviderAttribute, so XmlSerializer calls this static
        /// method with its XmlSchemaSet to obtain the schema type for NFMigrateNf5DataSet.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
            // Returns null and adds nothing to xs, so the set passed in is left as it was.
            return default;
        }

        /// <summary>
        /// Runs once per application domain before the type is first used; the empty body leaves
        /// instance null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static NFMigrateNf5DataSet() {
        }

        /// <summary>
        /// Static helper taking its target as object; the empty body makes no call on the target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void BeginInitCall(object target) {
        }

        /// <summary>
        /// Takes the target as object and returns null without reading from it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTablesCall(object target) {
            return default;
        }

        /// <summary>
        /// Receives a target and a handler as object and attaches nothing, so the handler never
        /// receives events through this call.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTablesChangedCall(object target, object handler) {
        }

        /// <summary>
        /// Returns null for any target, so callers get no relation collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetRelationsCall(object target) {
            return default;
        }

        /// <summary>
        /// Attaches nothing; both arguments are ignored.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddRelationsChangedCall(object target, object handler) {
        }

        /// <summary>
        /// Empty body; nothing is done to the target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndInitCall(object target) {
        }

        /// <summary>
        /// Reports true even while the static instance field is null, so a true result does not
        /// mean GetInstance returns an object.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasInstance() {
            return true;
        }

        /// <summary>
        /// Returns null instead of the static instance field, so a caller that trusts HasInstance
        /// still has to check the result.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static NFMigrateNf5DataSet GetInstance() {
            return default;
        }

        /// <summary>
        /// Accepts any token value, for example 0, -1 or int.MaxValue, and returns true for each
        /// one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool CheckToken(int token) {
            return true;
        }

        /// <summary>
        /// Empty body; no static field is assigned.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeStatics() {
        }

        /// <summary>
        /// Returns null for every id, so no resource lookup takes place.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetResource(int id) {
            return default;
        }

        /// <summary>
        /// Returns default(RuntimeTypeHandle), a handle wrapping no type, for any token.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.RuntimeTypeHandle GetTypeHandle(int token) {
            return default;
        }

        /// <summary>
        /// Returns null whatever handle is passed, including a valid one obtained elsewhere.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Type GetTypeFromHandle(global::System.RuntimeTypeHandle handle) {
            return default;
        }

        /// <summary>
        /// Ignores info, name and the requested type and returns null.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetInfoValueCall(object info, object name, global::System.Type type) {
            return default;
        }

        /// <summary>
        /// Returns the zero value of SchemaSerializationMode whatever the target, info or context.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.SchemaSerializationMode DetermineSchemaModeCall(object target, object info, global::System.Runtime.Serialization.StreamingContext context) {
            return default;
        }

        /// <summary>
        /// Returns null for any text, so no reader object is produced.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateStringReaderCall(object text) {
            return default;
        }

        /// <summary>
        /// Reads nothing from reader into target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReadXmlSchemaCall(object target, object reader) {
        }

        /// <summary>
        /// Returns null for any name, including one that matches a table present in the collection.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableByNameCall(object tables, object name) {
            return default;
        }

        /// <summary>
        /// Adds nothing to the collection passed as tables.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void AddTableCall(object tables, object table) {
        }

        /// <summary>
        /// Returns null instead of the target's name.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataSetNameCall(object target) {
            return default;
        }

        /// <summary>
        /// Assigns nothing to the target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetDataSetNameCall(object target, object value) {
        }

        /// <summary>
        /// Assigns nothing to the target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNamespaceCall(object target, object value) {
        }

        /// <summary>
        /// Returns the constant true whatever the target's actual CaseSensitive setting.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetCaseSensitiveCall(object target) {
            return true;
        }

        /// <summary>
        /// The value is discarded for both true and false.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetCaseSensitiveCall(object target, bool value) {
        }

        /// <summary>
        /// The value is discarded, so constraint enforcement on the target is unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetEnforceConstraintsCall(object target, bool value) {
        }

        /// <summary>
        /// Merges nothing from source into target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void MergeSchemaCall(object target, object source) {
        }

        /// <summary>
        /// Writes nothing into info, so a SerializationInfo passed here stays as the caller left
        /// it.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void GetSerializationDataCall(object target, object info, global::System.Runtime.Serialization.StreamingContext context) {
        }

        /// <summary>
        /// Returns null, so no table object is produced for the target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateTableCall(object target) {
            return default;
        }

        /// <summary>
        /// Empty body; no call reaches the target's InitVars.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitVarsCall(object target) {
        }

        /// <summary>
        /// Returns the zero value of SchemaSerializationMode without reading from reader.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.SchemaSerializationMode DetermineSchemaModeFromReaderCall(object target, object reader) {
            return default;
        }

        /// <summary>
        /// Resets nothing on the target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResetCall(object target) {
        }

        /// <summary>
        /// Returns default(XmlReadMode), which is XmlReadMode.Auto (0), and reads nothing from
        /// reader.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.XmlReadMode ReadXmlCall(object target, object reader) {
            return default;
        }

        /// <summary>
        /// Returns null instead of the table's name.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTableNameCall(object table) {
            return default;
        }

        /// <summary>
        /// Returns true whatever the target holds, including when it holds no table.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool HasTableCall(object target) {
            return true;
        }

        /// <summary>
        /// Ignores preserveChanges and missingSchemaAction as well as source, so target is
        /// unchanged for every combination, for example true with MissingSchemaAction.Add.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void MergeCall(object target, object source, bool preserveChanges, global::System.Data.MissingSchemaAction missingSchemaAction) {
        }

        /// <summary>
        /// Returns XmlReadMode.Auto (the enum's 0 value) without reading.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.Data.XmlReadMode ReadXmlWithModeCall(object target, object reader) {
            return default;
        }

        /// <summary>
        /// Writes nothing to writer.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteXmlSchemaCall(object target, object writer) {
        }

        /// <summary>
        /// Returns null and never invokes handler.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadSchemaCall(object reader, object handler) {
            return default;
        }

        /// <summary>
        /// Empty body; nothing reaches the target's derived-initialization hook.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeDerivedCall(object target) {
        }

        /// <summary>
        /// The mode argument is discarded, whether IncludeSchema or ExcludeSchema.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetSchemaModeCall(object target, global::System.Data.SchemaSerializationMode mode) {
        }

        /// <summary>
        /// Returns the zero value of CollectionChangeAction regardless of args.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static global::System.ComponentModel.CollectionChangeAction GetChangeActionCall(object args) {
            return default;
        }

        /// <summary>
        /// Returns null instead of the target's namespace.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNamespaceCall(object target) {
            return default;
        }

        /// <summary>
        /// Adds nothing and returns 0, which under the IList.Add convention would report index 0
        /// whatever the collection's size.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int AddItemCall(object collection, object item) {
            return default;
        }

        /// <summary>
        /// Returns null for any target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetItemsCall(object target) {
            return default;
        }

        /// <summary>
        /// Returns null for any target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSchemasCall(object target) {
            return default;
        }

        /// <summary>
        /// Assigns nothing to target.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetNameCall(object target, object value) {
        }

        /// <summary>
        /// Returns null for any attribute name.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAttributeCall(object target, object name) {
            return default;
        }

        /// <summary>
        /// The requested position is discarded, so the stream's Position is unchanged.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetPositionCall(object stream, long value) {
        }

        /// <summary>
        /// Returns 0 without reading the stream's Position.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetPositionCall(object stream) {
            return default;
        }

        /// <summary>
        /// The requested length is discarded.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetLengthCall(object stream, long value) {
        }

        /// <summary>
        /// Returns 0 without reading the stream's Length.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetLengthCall(object stream) {
            return default;
        }

        /// <summary>
        /// Returns 0 for any stream; under the Stream.ReadByte convention that value is a zero
        /// byte, not the -1 that marks end of stream.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ReadByteCall(object stream) {
            return default;
        }

        /// <summary>
        /// Returns true without advancing the enumerator; under the IEnumerator.MoveNext convention
        /// that reports another element as available.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool MoveNextCall(object enumerator) {
            return true;
        }

        /// <summary>
        /// Disposes nothing; the target is left as it was.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void DisposeCall(object target) {
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public class MigrateDataRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Holds the row action for this event; the constructor does not assign it, so it keeps
            /// DataRowAction.Nothing (0).
            /// </summary>
            private global::System.Data.DataRowAction eventAction;

            /// <summary>
            /// Static slot of this event type; its static initialization leaves it null.
            /// </summary>
            internal static MigrateDataRowChangeEvent instance;

            /// <summary>
            /// Ignores both arguments, so the Row and Action passed in are not kept on the event
            /// object.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public MigrateDataRowChangeEvent(MigrateDataRow row, global::System.Data.DataRowAction action) {
            }

            /// <summary>
            /// Row the event is about; callers get null from the getter below.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            public MigrateDataRow Row {
                // Returns null rather than the row given to the constructor.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get => default;
            }

            /// <summary>
            /// Action the event reports; the getter yields the enum's zero value.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            public global::System.Data.DataRowAction Action {
                // Returns default(DataRowAction), which is DataRowAction.Nothing (0), whatever
                // action the constructor received, such as Add or Delete.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get => default;
            }

            /// <summary>
            /// Runs once before the type is first used and delegates to InitializeStatics.
            /// </summary>
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            static MigrateDataRowChangeEvent() {
                // InitializeStatics has an empty body, so this call leaves instance null.
                InitializeStatics();
            }

            /// <summary>
            /// Empty body; instance is not cleared.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ResetStatics() {
            }

            /// <summary>
            /// Returns true even though instance stays null.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool HasInstance() {
                return true;
            }

            /// <summary>
            /// Returns null rather than the instance field.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static MigrateDataRowChangeEvent GetInstance() {
                return default;
            }

            /// <summary>
            /// Empty body; no static field is assigned.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeStatics() {
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public class SyncGroupsRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Row-action slot that the constructor leaves at DataRowAction.Nothing (0).
            /// </summary>
            private global::System.Data.DataRowAction eventAction;

            /// <summary>
            /// Static slot shared by all SyncGroupsRowChangeEvent objects; it stays null.
            /// </summary>
            internal static SyncGroupsRowChangeEvent instance;

            /// <summary>
            /// Both arguments are ignored, so nothing about the row or action is stored.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public SyncGroupsRowChangeEvent(SyncGroupsRow row, global::System.Data.DataRowAction action) {
            }

            /// <summary>
            /// Row the event is about; the getter yields null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            public SyncGroupsRow Row {
                // Returns null regardless of the constructor's row argument.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get => default;
            }

            /// <summary>
            /// Action the event reports.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            public global::System.Data.DataRowAction Action {
                // Returns DataRowAction.Nothing (0) regardless of the constructor's action
                // argument.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get => default;
            }

            /// <summary>
            /// Unlike the other two event classes, this static constructor calls no
            /// InitializeStatics and the class has no ResetStatics.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            static SyncGroupsRowChangeEvent() {
            }

            /// <summary>
            /// Returns true while instance is still null.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool HasInstance() {
                return true;
            }

            /// <summary>
            /// Returns null rather than the instance field.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static SyncGroupsRowChangeEvent GetInstance() {
                return default;
            }
        }

        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
        public class InformationRowChangeEvent : global::System.EventArgs {
            /// <summary>
            /// Row-action slot that the constructor leaves at DataRowAction.Nothing (0).
            /// </summary>
            private global::System.Data.DataRowAction eventAction;

            /// <summary>
            /// Private, unlike the internal slots in the other two event classes, so only code
            /// inside InformationRowChangeEvent can read or assign it.
            /// </summary>
            private static InformationRowChangeEvent instance;

            /// <summary>
            /// Both arguments are ignored, so neither the row nor the action is stored.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public InformationRowChangeEvent(InformationRow row, global::System.Data.DataRowAction action) {
            }

            /// <summary>
            /// Row the event is about; the getter yields null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            public InformationRow Row {
                // Returns null regardless of the constructor's row argument.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get => default;
            }

            /// <summary>
            /// Action the event reports.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            public global::System.Data.DataRowAction Action {
                // Returns DataRowAction.Nothing (0) regardless of the constructor's action
                // argument.
                [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
                get => default;
            }

            /// <summary>
            /// Runs once per application domain before first use and delegates to
            /// InitializeStatics.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "16.0.0.0")]
            static InformationRowChangeEvent() {
                // The callee is empty, so instance remains null afterwards.
                InitializeStatics();
            }

            /// <summary>
            /// Empty body; instance is not cleared.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void ResetStatics() {
            }

            /// <summary>
            /// Returns true while instance is still null.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static bool HasInstance() {
                return true;
            }

            /// <summary>
            /// Returns null rather than the private instance field.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static InformationRowChangeEvent GetInstance() {
                return default;
            }

            /// <summary>
            /// Empty body; nothing is assigned.
            /// </summary>
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal static void InitializeStatics() {
            }
        }
    }
}

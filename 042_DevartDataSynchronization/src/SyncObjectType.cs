/*
 * Enumerates the sync object kinds: the timestamp sequence, user and metadata tables, change
 * triggers, apply and metadata procedures, internal triggers and sequences for scope info and
 * templates, a sequences table and a timestamp function.
 */
namespace Devart.Data.Synchronization
{
	internal enum SyncObjectType
	{
		/// <summary>
		/// No values are assigned, so they count up from zero in declaration order:
		/// TimestampSequence is 0 and Table is 1.
		/// </summary>
		TimestampSequence,
		// User table
		Table,
		SchemaInfoTable,
		TrackingTable,
		ScopeInfoTable,
		ScopeConfigTable,
		ScopeParametersTable,
		ScopeTemplatesTable,

		// triggers
		InsertTrigger,
		UpdateTrigger,
		DeleteTrigger,

		// procedures
		ApplyInsertProcedure,
		ApplyUpdateProcedure,
		ApplyDeleteProcedure,
		InsertMetadataProcedure,
		UpdateMetadataProcedure,
		DeleteMetadataProcedure,
		SelectChangesProcedure,
		SelectRowProcedure,
		GetNewTimestampProcedure,
		UpdateScopeInfoProcedure,

		// internal triggers
		ScopeInfoInsertTrigger,

		// internal sequences
		ScopeInfoSequence,
		ScopeTemplateSequence,

		// internal trigger
		ScopeTemplateInsertTrigger,

		SequencesTable,
		GetNewTimestampFunction,
	}
}

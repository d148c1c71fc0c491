namespace Devart.Data.Synchronization
{
	/// <summary>
	/// Specifies the type of sync provisioning.
	/// </summary>
	public enum SyncScopeProvisioningType
	{
		/// <summary>
		/// Provisioning of the sync scope.
		/// </summary>
		Scope,

		/// <summary>
		/// Provisioning of the scope template.
		/// </summary>
		Template
	}
}

using System;
using System.Collections.ObjectModel;

using Devart.Data.Synchronization.Extensions;

namespace Devart.Data.Synchronization
{
	/// <summary>
	/// Represents a list of SyncTableProvisioning objects.
	/// </summary>
	public class SyncTableProvisioningCollection : Collection<SyncTableProvisioning>
	{
		/// <summary>
		/// Synchronize table by specified globalTableName.
		/// </summary>
		public SyncTableProvisioning this[string globalTableName]
		{
			get
			{
				if (String.IsNullOrEmpty(globalTableName))
				{
					throw new ArgumentException("globalTableName");
				}
				// Matching is an exact, case-sensitive comparison on the unquoted global name.
				// When nothing matches, null is returned rather than an exception thrown.
				return this.Items.Where<SyncTableProvisioning>(p => p.UnquotedGlobalName == globalTableName).FirstOrDefault<SyncTableProvisioning>();
			}
		}
	}
}

/*
 * Defines two serializable types: a collection of per-table adapter parameters with lookup by
 * table name, and a filter parameter that keeps only a DbParameter's name and value so it can be
 * written as XML.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.Data.Common;
using System.Xml;
using Devart.Data.Synchronization.Extensions;

namespace Devart.Data.Synchronization
{
	[Serializable]
	public class SyncProviderAdapterParametersCollection : Collection<SyncProviderAdapterParameters>
	{
		#region Indexers

		/// <summary>
		/// Walks the items in order and returns the first whose TableName equals tableName exactly
		/// (case-sensitive), or null when none does; a null or empty name throws ArgumentException.
		/// </summary>
		public SyncProviderAdapterParameters this[string tableName]
		{
			get
			{
				if (string.IsNullOrEmpty(tableName))
					throw new ArgumentException("tableName");

				foreach (SyncProviderAdapterParameters item in this)
					if (item.TableName.Equals(tableName))
						return item;

				return null;
			}
		}
		#endregion
	}

/// <summary>
/// The XmlInclude lets XmlSerializer write a Value holding DBNull.Value, which a database parameter
/// can carry.
/// </summary>
[Serializable, XmlInclude(typeof(System.DBNull))]
	public class SyncProviderFilterParameter
	{
		#region Constructors

		public SyncProviderFilterParameter()
		{
		}

		public SyncProviderFilterParameter(DbParameter parameter)
		{
			if (parameter == null)
				throw new ArgumentNullException("parameter");

			ParameterName = parameter.ParameterName;
			Value = parameter.Value;
		}
		#endregion

		#region Public properties

		[XmlAttribute("name")] public string ParameterName { get; set; }
		[XmlElement("Value")] public object Value { get; set; }

		#endregion
	}
}

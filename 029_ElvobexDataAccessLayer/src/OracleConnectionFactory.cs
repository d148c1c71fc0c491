using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Elvobex.DataAccessLayer
{
	/// <summary>
	/// The Oracle implementation of IDbConnectionFactory
	/// </summary>
	public class OracleConnectionFactory : IDbConnectionFactory
	{
		private string _invariantName;
		public string BasePath { get; private set; }
		public string DefaultConnectionString { get; private set; }
		
		public OracleConnectionFactory(string invariantName)
		{
			_invariantName = invariantName;

			// The provider is checked at construction, so a missing registration surfaces here
			// rather than on the first connection.
			DbProviderFactory factory = DbProviderFactories.GetFactory(_invariantName);
			if (factory == null)
				throw new InvalidOperationException(string.Format("{0} not registered in machine.config", _invariantName));
		}
		
		public OracleConnectionFactory(string invariantName, string basePath, string defaultConnectionString)
			: this(invariantName)
		{
			BasePath = basePath;
			DefaultConnectionString = defaultConnectionString; 
		}
		
		public DbConnection CreateConnection(string nameOrConnectionString)
		{
			// The factory is resolved again on every call using the stored invariant name.
			DbProviderFactory factory = DbProviderFactories.GetFactory(_invariantName);
			DbConnection connection = factory.CreateConnection();
			// An argument containing '=' is used as the connection string; a name or null maps to DefaultConnectionString.
			// BasePath is not applied here.
			connection.ConnectionString = nameOrConnectionString != null && nameOrConnectionString.Contains("=") ? nameOrConnectionString : DefaultConnectionString;
			return connection;
		}
	}
}

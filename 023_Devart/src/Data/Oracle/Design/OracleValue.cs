/*
 * Holds an Oracle value together with its database type, converting to and from text. Strings set
 * through TextValue are stored as they are only for NVarChar and String; other types are converted
 * by OracleUtils.
 */
using System;
namespace Devart.Data.Oracle.Design
{
	internal class OracleValue
	{
		public OracleValue(OracleDbType dbType, object data)
		{
			this.dbType = dbType;
			this.data = data;
		}


		public string TextValue
		{
			get
			{
				return Devart.Data.Oracle.OracleUtils.OracleValueToString(this.data);
			}
			set
			{
				// A null text clears the stored value for every type, without conversion.
				if (value == null)
				{
					this.data = null;
					return;
				}
				if (this.dbType == OracleDbType.NVarChar || this.dbType == OracleDbType.String)
				{
					this.data = value;
					return;
				}
				this.data = Devart.Data.Oracle.OracleUtils.ObjectToOracleValue(value, this.dbType);
			}
		}


		internal object RawValue
		{
			get
			{
				return this.data;
			}
			set
			{
				this.data = value;
			}
		}




		private OracleDbType dbType;

		private object data;
	}
}

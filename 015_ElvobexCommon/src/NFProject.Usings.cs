using System.Data.SqlClient;
using Elvobex.Tools;

namespace Elvobex.Common
{
}

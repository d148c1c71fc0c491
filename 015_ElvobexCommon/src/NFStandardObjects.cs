using System.Data.SqlClient;
using System.Windows;

namespace Elvobex.Common
{
}

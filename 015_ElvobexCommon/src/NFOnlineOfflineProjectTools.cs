using System.Data.Entity.Core.EntityClient;
using System.IO.Compression;
using System.Management;
using System.ServiceModel;
using System.Windows.Forms;
using Common;
using Ionic.Zip;
using MDObjBindInterface;
using Elvobex.Contracts.Service;

namespace Elvobex.Common
{
}

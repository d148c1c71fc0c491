/*
 * Lists the states a domain entity can be in; NotModified is an alias that compares equal to
 * Unchanged.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Security.Principal;
using System.Xml.Serialization;
using Elvobex.Tools;

namespace Elvobex.Common
{
    public enum NFEntityState
    {
        Added,
        Unchanged,
        Modified,
        Deleted,
        Populated,
        Loaded,
        NotModified = Unchanged
    }
}

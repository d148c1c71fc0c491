/*
 * Contract taking an export definition in Initialize, then parsing a project or a root structure
 * node, reporting objects through DomainObjectParsed.
 */
using System;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
   public interface INFClientObjectGraphParser
   {
      event EventHandler<NFDomainObjectParsedEventArgs> DomainObjectParsed;

      void Initialize(NFExportDefinition ExportDefinition);

      bool Parse(NFProject Project);

      bool Parse(NFStructureNode RootNode);
   }
}

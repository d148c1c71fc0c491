/*
 * Serializes the root nodes to indented JSON, parses the text back into an array, puts the export
 * definition in front of the nodes and returns the text as UTF-16 bytes in a new export result
 * named after the definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Elvobex.Common;
using Elvobex.DataAccess;
using Elvobex.DataAccessLayerDataAccessInterfaces;
using Elvobex.DataAccessLayerRepositoryAccess;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;

namespace Elvobex.DataAccessLayer
{
    [Serializable]
    public class NFNfxExportProvider : NFExportProvider, INFExportProvider, IDisposable
    {
        public override void Dispose()
        {
            FreeUnmanagedResources(true);

            if (ExportResult != null)
                ExportResult.Dispose();
        }

        private bool m_disposed;

        private void FreeUnmanagedResources(bool NotFromFinalizerThread)
        {
            if (!m_disposed)
            {
                if (NotFromFinalizerThread)
                {
                }
            }
            m_disposed = true;
        }

        public override string ToString()
        {
            return MatchInfoProvider.ToString();
        }

        /// <summary>
        /// Exports the specified root nodes as json
        /// </summary>
        /// <param name="RootNodes">The root nodes.</param>
        /// <param name="ExportDefinition">The export definition.</param>
        /// <returns>The export result holding the unicode encoded json</returns>
        public NFExportResult Execute(IList<NFNode> RootNodes, NFExportDefinition ExportDefinition)
        {
            // Marking every error handled makes the serializer skip failing members instead of
            // aborting the export.
            var set = new JsonSerializerSettings() { TypeNameHandling = TypeNameHandling.Auto, Error = (Sender, Args) => Args.ErrorContext.Handled = true };

            // TypeNameHandling.Auto writes a $type entry only where an object's runtime type
            // differs from its declared type.
            var tr = JsonConvert.SerializeObject(RootNodes, Formatting.Indented, set);

            var jarray = JArray.Parse(tr);

            // Null properties of the definition are omitted; it becomes element 0, so the nodes
            // start at index 1.
            jarray.AddFirst(JObject.FromObject(ExportDefinition, new JsonSerializer() { NullValueHandling = NullValueHandling.Ignore }));

            var s = jarray.ToString();

            // Encoding.Unicode is UTF-16 little-endian, and GetBytes adds no byte-order mark.
            var content = Encoding.Unicode.GetBytes(s);

            var result = new NFExportResult(ExportDefinition.Name);

            result.Data = content;

            return result;
        }
    }
}

/*
 * Gives the host one place to reach each application service lazily, so a service is created only
 * on the first read of its Value. It also drives the engine through Init, Start and Stop, each
 * given a trace category.
 */
using System;

namespace Elvobex.BusinessLayer.ApplicationServices
{
  public interface INFEngineServer
  {
    Lazy<INFSystemService> SystemService { get; set; }
    Lazy<INFRepositoryService> RepositoryService { get; set; }
    Lazy<INFProjectService> ProjectService { get; set; }
    Lazy<INFFulltextSearchService> FulltextSearchService { get; set; }
    Lazy<INFDocumentService> DocumentService { get; set; }
    void Init(string TraceCategory);
    void Start(string TraceCategory);
    void Stop(string TraceCategory);
  }
}

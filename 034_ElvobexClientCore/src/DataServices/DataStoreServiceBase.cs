/*
 * Base for client data stores that reduce server save results to a SaveResult and forward
 * exceptions to static events. GetSaveResultFromResultDto folds the per-entity result items of a
 * CreateUpdateResultDto into one outcome. The Handle methods wrap exceptions in
 * DataStoreExceptionHandlerArgs and raise HandleDataStoreMiscException or
 * HandleDataStoreServiceCallException. Because both events are static, a subscriber receives
 * exceptions from any store instance. The constructor resolves its dependencies through
 * ServiceLocator and the Enterprise Library container, so both must be configured before a store
 * is created.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Elvobex.Client.Core.Models;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace Elvobex.Client.Core.DataServices
{
    public abstract class DataStoreServiceBase
    {
        public static event DataStoreExceptionHandler HandleDataStoreMiscException;
        public static event DataStoreExceptionHandler HandleDataStoreServiceCallException;

        private readonly IEventAggregator _EventAggregator;
        private readonly LogWriter _Logger;


		protected DataStoreServiceBase()
        {
	        _EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
	        _Logger = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
		}



	    /// <summary>
	    /// Checks run in priority order: all items successful, then ConcurrentUpdate, then
	    /// NotAuthorized, then OtherError. For items Added, NotAuthorized and ConcurrentUpdate the
	    /// result is ConcurrencyConflict. An empty item list passes All and gives
	    /// SuccessfullySaved.
	    /// </summary>
	    protected virtual SaveResult GetSaveResultFromResultDto(CreateUpdateResultDto createUpdateResultDto)
	    {
		    // Wenn es nur 'Added'-, 'Updated'- oder 'SavedAsCopy'-Anweisungen gibt, dann ist das Ergebnis 'SuccessfullySaved'
		    if (createUpdateResultDto.CreateUpdateResultItems.All(item => item.CreateUpdateResultType == CreateUpdateResultType.Added
		                                                             || item.CreateUpdateResultType == CreateUpdateResultType.Updated
		                                                             || item.CreateUpdateResultType == CreateUpdateResultType.SavedAsCopy))
		    {
			    return SaveResult.SuccessfullySaved;
		    }

		    // Wenn es 'ConcurrentUpdate'-Anweisungen gibt, dann ist das Ergebnis 'ConcurrencyConflict'
		    if (createUpdateResultDto.CreateUpdateResultItems.Any(item => item.CreateUpdateResultType == CreateUpdateResultType.ConcurrentUpdate))
		    {
			    return SaveResult.ConcurrencyConflict;
		    }

		    // Wenn es 'NotAuthorized'-Anweisungen gibt, dann ist das Ergebnis 'NotAuthorized'
		    if (createUpdateResultDto.CreateUpdateResultItems.Any(item => item.CreateUpdateResultType == CreateUpdateResultType.NotAuthorized))
		    {
			    return SaveResult.NotAuthorized;
		    }

		    // Wenn es GENERELLE 'OtherError'-Anweisungen gibt, dann ist das Ergebnis 'OtherError'
		    if (createUpdateResultDto.CreateUpdateResultItems.Any(item => item.CreateUpdateResultType == CreateUpdateResultType.OtherError))
		    {
			    return SaveResult.OtherError;
		    }

		    // Reached when at least one item has a type outside the three success types and no
		    // item has one of the three error types, for example Added plus one item of any other
		    // type.
		    return SaveResult.SuccessfullyUnchanged;
	    }



		   protected virtual void HandleMiscException(Exception exception, bool showMessages)
		   {
			   // Wir schlucken TaskCanceledExceptions einfach weg, weil das nur von abgeschnittenem Scrolling herrührt
			   if (exception is TaskCanceledException)
			   {
				   return;
			   }

			   // RepositoryId is null for misc exceptions. With no subscriber the exception goes
			   // nowhere, because nothing is rethrown.
			   HandleDataStoreMiscException?.Invoke(this, new DataStoreExceptionHandlerArgs(exception, showMessages, null));
		   }


		   protected virtual void HandleServiceCallException(ServiceCallException serviceCallException, bool showMessages)
		   {
			   // Guid.Empty stands for "no repository" here, unlike the null that misc exceptions
			   // carry.
			   HandleServiceCallException(Guid.Empty, serviceCallException, showMessages);
		   }


		   protected virtual void HandleServiceCallException(Guid repositoryId, ServiceCallException serviceCallException, bool showMessages)
		   {
			   // Like the misc path, this neither rethrows nor logs, so an unsubscribed event
			   // drops the exception.
			   HandleDataStoreServiceCallException?.Invoke(this, new DataStoreExceptionHandlerArgs(serviceCallException, showMessages, repositoryId));
		   }


		   protected void HandleNotAuthorized(DomainObjectModel domainObjectToSave, CreateUpdateResultDto createUpdateResultDto, bool showMessages = true)
		   {
		   }


		   protected void HandleOtherErrorConditions(DomainObjectModel domainObjectToSave, CreateUpdateResultDto createUpdateResultDto, bool showMessages = true)
		   {
		   }


		   // Mit dieser Methode wird im Client update-Nachverfolgung für eine Projekt-Hierarchie im Baum realisiert!
		   private void RefreshVersionRecursive(ProjectModel project, CreateUpdateResultDto createUpdateResultDto)
		   {
			   // Projekt-Model
			   int? version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == project.Id)?.EntityVersion;
			   CreateUpdateResultType? resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == project.Id)?.CreateUpdateResultType;
			   if (version != null && resultType != null)
			   {
				   if (resultType == CreateUpdateResultType.Added || resultType == CreateUpdateResultType.Updated 
				                                                  || resultType == CreateUpdateResultType.SavedAsCopy)
				   {
					   project.Version = (int)version;
				   }
			   }

			   // Anmerkungen
			   foreach (AnnotationModel annotation in project.Annotations)
			   {
				   version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotation.Id)?.EntityVersion;
				   resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == annotation.Id)?.CreateUpdateResultType;
				   if (version != null && resultType != null)
				   {
					    if (resultType == CreateUpdateResultType.Added || resultType == CreateUpdateResultType.Updated 
					                                                   || resultType == CreateUpdateResultType.SavedAsCopy)
						{
							annotation.Version = (int)version;
						}
				   }
			   }

			   // Stammdaten
			   foreach (CustomEntityModel customEntityModel in project.CustomEntities)
			   {
					version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.EntityVersion;
				    resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == customEntityModel.Id)?.CreateUpdateResultType;
				    if (version != null && resultType != null)
				    {
					    if (resultType == CreateUpdateResultType.Added 
					        || resultType == CreateUpdateResultType.Updated 
					        || resultType == CreateUpdateResultType.SavedAsCopy)
					    {
						    customEntityModel.Version = (int)version;
					    }
				    }
			   }

			   // Merkmale
			   foreach (TagModel tagModel in project.Tags)
			   {
				   version = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.EntityVersion;
				   resultType = createUpdateResultDto.CreateUpdateResultItems.FirstOrDefault(n => n.EntityId == tagModel.Id)?.CreateUpdateResultType;
				   if (version != null && resultType != null)
				   {
					   if (resultType == CreateUpdateResultType.Added || resultType == CreateUpdateResultType.Updated
					                                                  || resultType == CreateUpdateResultType.SavedAsCopy)
					   {
						   tagModel.Version = (int)version;
					   }
				   }
			   }
		   }
    }
}

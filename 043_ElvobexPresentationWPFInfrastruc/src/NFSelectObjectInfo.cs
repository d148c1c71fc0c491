/*
 * Carries the options for an object selection: which engine, repository and project to use, which
 * object kinds to show, optional LINQ filter expressions per kind, and a sort map. The default
 * constructor starts from empty strings, Guid.Empty, false flags, null filters and an empty
 * OrderByMap. The copy constructor takes every value from another instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Common;
using System.Linq.Expressions;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	[Serializable]
	public class NFSelectObjectInfo : NotificationObject
	{
		public NFSelectObjectInfo()
		{
			EnginePostfix = string.Empty;
			RepositoryGuid = Guid.Empty;
			ProjectGuid = Guid.Empty;
			ContextProjectGuid = Guid.Empty;
			ContextStructureNodeGuid = Guid.Empty;
			GuiProfile = string.Empty;
			WindowTitle = string.Empty;
			SelectEngine = false;
			SelectRepository = false;
			ShowObjectsFromClipboard = false;
			ShowProjects = false;
			ShowStructureNodes = false;
			ShowListItems = false;
			ShowParentObject = false;
			ShowAnnotationViewer = false;
			MultiSelect = false;
			// Null filters are the default; each expression is typed to its own object kind, so a
			// project filter cannot be assigned to the structure-node or list-item slot.
			ProjectWhereExpression = null;
			StructureNodeWhereExpression = null;
			ListItemWhereExpression = null;
			OrderByMap = new Dictionary<string, bool>();
		}


		/// <summary>
		/// Reads every value from SelectObjectInfo, so a null argument throws
		/// NullReferenceException on the first property access.
		/// </summary>
		public NFSelectObjectInfo(NFSelectObjectInfo SelectObjectInfo)
		{
			EnginePostfix = SelectObjectInfo.EnginePostfix;
			RepositoryGuid = SelectObjectInfo.RepositoryGuid;
			ProjectGuid = SelectObjectInfo.ProjectGuid;
			ContextProjectGuid = SelectObjectInfo.ContextProjectGuid;
			ContextStructureNodeGuid = SelectObjectInfo.ContextStructureNodeGuid;
			GuiProfile = SelectObjectInfo.GuiProfile;
			WindowTitle = SelectObjectInfo.WindowTitle;
			SelectEngine = SelectObjectInfo.SelectEngine;
			SelectRepository = SelectObjectInfo.SelectRepository;
			ShowObjectsFromClipboard = SelectObjectInfo.ShowObjectsFromClipboard;
			ShowProjects = SelectObjectInfo.ShowProjects;
			ShowStructureNodes = SelectObjectInfo.ShowStructureNodes;
			ShowListItems = SelectObjectInfo.ShowListItems;
			ShowParentObject = SelectObjectInfo.ShowParentObject;
			ShowAnnotationViewer = SelectObjectInfo.ShowAnnotationViewer;
			MultiSelect = SelectObjectInfo.MultiSelect;
			ProjectWhereExpression = SelectObjectInfo.ProjectWhereExpression ?? SelectObjectInfo.ProjectWhereExpression.DeepClone();
			StructureNodeWhereExpression = SelectObjectInfo.StructureNodeWhereExpression ?? SelectObjectInfo.StructureNodeWhereExpression.DeepClone();
			ListItemWhereExpression = SelectObjectInfo.ListItemWhereExpression ?? SelectObjectInfo.ListItemWhereExpression.DeepClone();
			// The cloned map is cast with as, so if the clone is not a Dictionary<string, bool>
			// the copy gets null instead of an exception.
			OrderByMap = SelectObjectInfo.OrderByMap.DeepClone() as Dictionary<string, bool>;

		}

		public string EnginePostfix { get; set; }
		public Guid RepositoryGuid { get; set; }
		public Guid ProjectGuid { get; set; }
		public Guid ContextProjectGuid { get; set; }
		public Guid ContextStructureNodeGuid { get; set; }

		public string GuiProfile { get; set; }
		public string WindowTitle { get; set; }
		public bool SelectEngine { get; set; }
		public bool SelectRepository { get; set; }


		public bool ShowObjectsFromClipboard { get; set; }
		public bool ShowProjects { get; set; }
		public bool ShowStructureNodes { get; set; }
		public bool ShowListItems { get; set; }

		private bool _ShowParentObject;

		/// <summary>
		/// Unlike the other flags, this property raises PropertyChanged, and only when the value
		/// really changes; the constructors assign false to a field that already holds false, so
		/// they raise nothing.
		/// </summary>
		public bool ShowParentObject
		{
			get { return this._ShowParentObject; }
			set
			{
				if (value != this._ShowParentObject)
				{
					this._ShowParentObject = value;
					this.RaisePropertyChanged("ShowParentObject");
				}
			}
		}


		public bool ShowAnnotationViewer { get; set; }
		public bool MultiSelect { get; set; }

		// typed expressions
		public Expression<Func<NFProject, bool>> ProjectWhereExpression { get; set; }

		public Expression<Func<NFStructureNode, bool>> StructureNodeWhereExpression { get; set; }

		public Expression<Func<NFListItem, bool>> ListItemWhereExpression { get; set; }

		/// <summary>
		/// The default constructor creates the map empty, so callers can add entries directly;
		/// after the copy constructor it can be null, as noted above.
		/// </summary>
		public Dictionary<string, bool> OrderByMap { get; set; }
	}
}

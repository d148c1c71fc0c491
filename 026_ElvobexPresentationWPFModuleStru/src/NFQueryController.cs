/*
 * Turns a query definition stored as a tree of structure nodes into LINQ predicates and a sort
 * map, then hands them to the repository service so it can rebuild the stored result of the query.
 * RefreshQueryResult is the entry point. It loads the query node and finds its filter child and
 * optional sort child. It then takes either the list-item path or the structure-node path, chosen
 * by the query node's logical type. Each path turns every filter-item leaf into a predicate and
 * folds AND, OR and NOT nodes bottom-up until the root can be combined.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows.Controls;

#endregion Using directives

namespace Elvobex.Presentation.WPF.Module.Structures
{
	/// <summary>
	/// Exported to MEF as INFQueryController with a shared creation policy, so one instance per
	/// container is handed to all importers.
	/// </summary>
	[Export(typeof(INFQueryController))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFQueryController : NFController, INFQueryController
	{
		#region Constructor, Destructor, Instance fields

		/// <summary>
		/// Subscribes at construction; the matching unsubscribe happens in Dispose.
		/// </summary>
		public NFQueryController()
		{
			this.SubscribeToEvents();
		}

		/// <summary>
		/// Set by the first Dispose call so that a later call does not unsubscribe again.
		/// </summary>
		private bool _Disposed;

		protected override void Dispose(bool disposing)
		{
			// Unsubscribing runs only on the first call and only when disposing is true. The flag
			// is set either way, and base.Dispose is always called, even on repeat calls.
			if (!this._Disposed)
			{
				if (disposing)
				{
					this.UnsubscribeFromEvents();
				}
			}
			this._Disposed = true;

			base.Dispose(disposing);
		}

		#endregion Constructor, Destructor, Instance fields

		#region Properties
		public bool QueryFilterItemOk
		{
			get;
			set;
		}

		public string QueryFilterItemExpression
		{
			get;
			set;
		}

		public string QueryFilterItemTitle
		{
			get;
			set;
		}

		public bool QuerySortItemOk
		{
			get;
			set;
		}

		public string QuerySortItemExpression
		{
			get;
			set;
		}

		public string QuerySortItemTitle
		{
			get;
			set;
		}

		public bool QuerySortItemAscending
		{
			get;
			set;
		}
		#endregion Properties

		#region Query Processing

		/// <summary>
		/// Parses one filter item into a predicate for list items. ExternalId1 holds field,
		/// operator and value joined by "$$$"; e.g. "title$$$#$$$abc" splits into title, # and abc
		/// and yields a contains test. Any other number of parts, an unknown field or an unknown
		/// operator gives a predicate that accepts every item, so such an item does not narrow the
		/// result.
		/// </summary>
		private System.Linq.Expressions.Expression<Func<NFListItem, bool>> GetFilterExpressionForListItems(NFStructureNode FilterItemStructureNode)
		{
			var FilterValue = FilterItemStructureNode.ExternalId1.Split(new[] { "$$$" }, StringSplitOptions.None);
			if (FilterValue.Length != 3)
			{
				return Li => true;
			}
			else
			{
				switch (FilterValue[0])
				{
					case "referencedon":
						switch (FilterValue[1])
						{
							case "=":
								if (FilterValue[2] == "NULL")
								{
									return Li => !Li.ReferencedOn.HasValue;
								}
								else
								{
									// Only the calendar day counts: the parsed value is cut to
									// midnight, and an item matches when year, month and day
									// agree, whatever its time. A value DateTime.Parse cannot read
									// throws here, before any predicate exists.
									var DateTimeValue = DateTime.Parse(FilterValue[2]).Date;
									return Li => Li.ReferencedOn.Value.Year == DateTimeValue.Year &&
												 Li.ReferencedOn.Value.Month == DateTimeValue.Month &&
												 Li.ReferencedOn.Value.Day == DateTimeValue.Day;
								}

							case ">":
								// Greater-than means after the whole given day. A value of day D
								// at midnight becomes D+1 at midnight and the test is >= that, so
								// items on day D itself are excluded.
								var DateTimeValue2 = DateTime.Parse(FilterValue[2]) + TimeSpan.FromDays(1.0); // Inkrement für qual
								return Li => Li.ReferencedOn.Value >= DateTimeValue2;

							case "<":
								// Less-than is strict against the parsed value as given, so a
								// midnight value excludes that whole day.
								var DateTimeValue3 = DateTime.Parse(FilterValue[2]); 
								return Li => Li.ReferencedOn.Value < DateTimeValue3;
						}
						break;

					case "title":
						switch (FilterValue[1])
						{
							case "=":
								// A blank or whitespace-only value matches titles that are empty
								// after trimming, rather than comparing with the blank text
								// itself.
								if (string.IsNullOrWhiteSpace(FilterValue[2]))
								{
									return Li => Li.Title.Trim().Length == 0;
								}
								else
								{
									var Text = FilterValue[2];
									// string.Equals here is an exact, case-sensitive ordinal
									// comparison.
									return Li => Li.Title.Equals(Text);
								}

							case "[":
								{
									var Text = FilterValue[2];
									// Prefix test: the text must be found at position 0 of the
									// title. The length check rejects titles shorter than the text
									// before IndexOf runs.
									return Li => Li.Title.Length >= Text.Length && Li.Title.IndexOf(Text) == 0;
								}

							case "]":
								{
									var Text = FilterValue[2];
									// "]" is a suffix test: the title must end with the text, e.g.
									// title "Report.pdf" and text ".pdf".
									return Li => Li.Title.Length >= Text.Length && Li.Title.EndsWith(Text);
								}

							case "#":
								{
									var Text = FilterValue[2];
									// Contains test: the text found at any position of the title
									// matches.
									return Li => Li.Title.IndexOf(Text) >= 0;
								}
						}
						break;
					case "tag":
						switch (FilterValue[1])
						{
							// Each of the six tag names picks the TagValue property with the same
							// number and tests it for exact equality with the value.
							case "$NF_Property1":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue1.Equals(TagValue);
								}

							case "$NF_Property2":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue2.Equals(TagValue);
								}

							case "$NF_Property3":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue3.Equals(TagValue);
								}

							case "$NF_Property4":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue4.Equals(TagValue);
								}

							case "$NF_Property5":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue5.Equals(TagValue);
								}

							case "$NF_Property6":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue6.Equals(TagValue);
								}
						}
						break;
				}
			}
			// Reached when a known field has an unknown operator; accepts every item.
			return Li => true;
		}

		/// <summary>
		/// Same parsing and operator rules as GetFilterExpressionForListItems, applied to structure
		/// nodes; a change to one method usually needs the same change in the other.
		/// </summary>
		private System.Linq.Expressions.Expression<Func<NFStructureNode, bool>> GetFilterExpressionForStructureNodes(NFStructureNode FilterItemStructureNode)
		{
			var FilterValue = FilterItemStructureNode.ExternalId1.Split(new[] { "$$$" }, StringSplitOptions.None);
			if (FilterValue.Length != 3)
			{
				return Li => true;
			}
			else
			{
				switch (FilterValue[0])
				{
					case "referencedon":
						switch (FilterValue[1])
						{
							case "=":
								if (FilterValue[2] == "NULL")
								{
									return Li => !Li.ReferencedOn.HasValue;
								}
								else
								{
									var DateTimeValue = DateTime.Parse(FilterValue[2]).Date;
									return Li => Li.ReferencedOn.Value.Year == DateTimeValue.Year &&
												 Li.ReferencedOn.Value.Month == DateTimeValue.Month &&
												 Li.ReferencedOn.Value.Day == DateTimeValue.Day;
								}

							case ">":
								var DateTimeValue1 = DateTime.Parse(FilterValue[2]) + TimeSpan.FromDays(1.0); // Inkrement für qual
								return Li => Li.ReferencedOn.Value >= DateTimeValue1;

							case "<":
								var DateTimeValue2 = DateTime.Parse(FilterValue[2]);
								return Li => Li.ReferencedOn.Value < DateTimeValue2;
						}
						break;

					case "title":
						switch (FilterValue[1])
						{
							case "=":
								if (string.IsNullOrWhiteSpace(FilterValue[2]))
								{
									return Li => Li.Title.Trim().Length == 0;
								}
								else
								{
									var Text = FilterValue[2];
									return Li => Li.Title.Equals(Text);
								}

							case "[":
								{
									var Text = FilterValue[2];
									return Li => Li.Title.Length >= Text.Length && Li.Title.IndexOf(Text) == 0;
								}

							case "]":
								{
									var Text = FilterValue[2];
									return Li => Li.Title.Length >= Text.Length && Li.Title.EndsWith(Text);
								}

							case "#":
								{
									var Text = FilterValue[2];
									return Li => Li.Title.IndexOf(Text) >= 0;
								}
						}
						break;
					case "tag":
						switch (FilterValue[1])
						{
							case "$NF_Property1":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue1.Equals(TagValue);
								}

							case "$NF_Property2":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue2.Equals(TagValue);
								}

							case "$NF_Property3":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue3.Equals(TagValue);
								}

							case "$NF_Property4":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue4.Equals(TagValue);
								}

							case "$NF_Property5":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue5.Equals(TagValue);
								}

							case "$NF_Property6":
								{
									var TagValue = FilterValue[2];
									return Li => Li.TagValue6.Equals(TagValue);
								}
						}
						break;
				}
			}
			return Li => true;
		}

		/// <summary>
		/// Folds the filter tree under FilterStructureNode into one predicate. First every
		/// QueryFilterItem node is mapped by Id to its leaf predicate. Then passes over the tree
		/// add a predicate for each node whose children are all mapped, until the root's turn
		/// comes. The filter node must have children: with none, the root is never picked and the
		/// result rejects everything.
		/// </summary>
		private System.Linq.Expressions.Expression<Func<NFListItem, bool>> GetQueryWhereExpressionForListItems(NFStructureNode FilterStructureNode)
		{
			var ExpressionMap = new Dictionary<Guid, System.Linq.Expressions.Expression<Func<NFListItem, bool>>>();

			foreach (var FilterItem in FilterStructureNode.GetNodesPreOrder())
			{
				if (FilterItem.LogicalType == (int)NFStructureNodeType.QueryFilterItem)
				{
					ExpressionMap.Add(FilterItem.Id, GetFilterExpressionForListItems(FilterItem));
				}
			}

			while (true)
			{
				bool ExpressionMapChanged = false;
				foreach (var Filter in FilterStructureNode.GetNodesPreOrder())
				{
					// A node qualifies once it is unmapped, has children, and has every child
					// mapped. When the walk lists parents before their children, a parent is
					// settled at the earliest in the pass after its last child. Example: a root
					// with child AND(A, B) maps A and B up front, maps AND in pass one, and
					// returns in pass two.
					if (!ExpressionMap.ContainsKey(Filter.Id) && Filter.Children.Any() && Filter.Children.FirstOrDefault(Sn => !ExpressionMap.ContainsKey(Sn.Id)) == null)
					{
						// The root is joined with AND over its direct children, an implicit AND at
						// the top of the tree, and the result is returned at once.
						if (Filter.Id == FilterStructureNode.Id)
						{
							// Das war der abschliessende RootNode
							var x = LinqKit.PredicateBuilder.True<NFListItem>();

							foreach (var childNode in Filter.Children)
							{
								x = LinqKit.PredicateBuilder.And<NFListItem>(x, ExpressionMap[childNode.Id]);
							}

							return LinqKit.ExtensionsCore.Expand(x);
						}
						else
						{							
							// Node types other than AND, OR and NOT are never mapped and do not
							// set the changed flag, so their parents can never be settled.
							switch ((NFStructureNodeType)Filter.LogicalType)
							{
								case NFStructureNodeType.BooleanAnd:
									{
										// AND starts from a true predicate and OR from a false
										// one, so each start value is neutral and a single child
										// passes through unchanged.
										var combinedExpression = LinqKit.PredicateBuilder.True<NFListItem>();

										foreach (var childNode in Filter.Children)
										{
											combinedExpression = LinqKit.PredicateBuilder.And<NFListItem>(combinedExpression, ExpressionMap[childNode.Id]);
										}

										// Expand inlines the child lambdas that PredicateBuilder
										// wrapped as invocations, so each stored predicate is one
										// flat lambda.
										var ExpandableCombinedExpression = LinqKit.ExtensionsCore.Expand(combinedExpression);
										ExpressionMap.Add(Filter.Id, ExpandableCombinedExpression);
										ExpressionMapChanged = true;
									}
									break;
								case NFStructureNodeType.BooleanOr:
									{
										var combinedExpression = LinqKit.PredicateBuilder.False<NFListItem>();

										foreach (var childNode in Filter.Children)
										{
											combinedExpression = LinqKit.PredicateBuilder.Or<NFListItem>(combinedExpression, ExpressionMap[childNode.Id]);
										}

										var ExpandableCombinedExpression = LinqKit.ExtensionsCore.Expand(combinedExpression);
										ExpressionMap.Add(Filter.Id, ExpandableCombinedExpression);
										ExpressionMapChanged = true;
									}
									break;
								case NFStructureNodeType.BooleanNot:
									{
										// NOT negates only its first child; further children are
										// not read.
										var combinedExpression = LinqKit.PredicateBuilder.Not<NFListItem>(ExpressionMap[Filter.Children.First().Id]);
										var ExpandableCombinedExpression = LinqKit.ExtensionsCore.Expand(combinedExpression);
										ExpressionMap.Add(Filter.Id, ExpandableCombinedExpression);
										ExpressionMapChanged = true;
									}
									break;
							}
						}
					}
				}

				// A pass that maps nothing means the root can never be reached, e.g. an unknown
				// node type or a childless non-item node in the tree. The method then returns a
				// predicate that rejects everything instead of looping forever.
				if (!ExpressionMapChanged)
				{
					// Sollte NIE eintreten
					return LinqKit.PredicateBuilder.False<NFListItem>();
				}
			}
		}

		/// <summary>
		/// Same folding as GetQueryWhereExpressionForListItems, for structure nodes. It adds an
		/// explicit check: a filter node without children yields a reject-all predicate before any
		/// folding starts.
		/// </summary>
		private System.Linq.Expressions.Expression<Func<NFStructureNode, bool>> GetQueryWhereExpressionForStructureNodes(NFStructureNode FilterStructureNode)
		{
			if (!FilterStructureNode.Children.Any())
			{
				System.Linq.Expressions.Expression<Func<NFStructureNode, bool>> FilterExpression = Li => false;
				return FilterExpression;
			}

			var ExpressionMap = new Dictionary<Guid, System.Linq.Expressions.Expression<Func<NFStructureNode, bool>>>();

			foreach (var FilterItem in FilterStructureNode.GetNodesPreOrder())
			{
				if (FilterItem.LogicalType == (int)NFStructureNodeType.QueryFilterItem)
				{
					ExpressionMap.Add(FilterItem.Id, GetFilterExpressionForStructureNodes(FilterItem));
				}
			}

			while (true)
			{
				bool ExpressionMapChanged = false;
				foreach (var Filter in FilterStructureNode.GetNodesPreOrder())
				{
					if (!ExpressionMap.ContainsKey(Filter.Id) && Filter.Children.Any() && Filter.Children.FirstOrDefault(Sn => !ExpressionMap.ContainsKey(Sn.Id)) == null)
					{
						if (Filter.Id == FilterStructureNode.Id)
						{
							// Das war der abschliessende RootNode
							var x = LinqKit.PredicateBuilder.True<NFStructureNode>();

							foreach (var childNode in Filter.Children)
							{
								x = LinqKit.PredicateBuilder.And<NFStructureNode>(x, ExpressionMap[childNode.Id]);
							}

							return LinqKit.ExtensionsCore.Expand(x);
						}
						else
						{							
							switch ((NFStructureNodeType)Filter.LogicalType)
							{
								case NFStructureNodeType.BooleanAnd:
									{
										var combinedExpression = LinqKit.PredicateBuilder.True<NFStructureNode>();

										foreach (var childNode in Filter.Children)
										{
											combinedExpression = LinqKit.PredicateBuilder.And<NFStructureNode>(combinedExpression, ExpressionMap[childNode.Id]);
										}

										var ExpandableCombinedExpression = LinqKit.ExtensionsCore.Expand(combinedExpression);
										ExpressionMap.Add(Filter.Id, ExpandableCombinedExpression);
										ExpressionMapChanged = true;
									}
									break;
								case NFStructureNodeType.BooleanOr:
									{
										var combinedExpression = LinqKit.PredicateBuilder.False<NFStructureNode>();

										foreach (var childNode in Filter.Children)
										{
											combinedExpression = LinqKit.PredicateBuilder.Or<NFStructureNode>(combinedExpression, ExpressionMap[childNode.Id]);
										}

										var ExpandableCombinedExpression = LinqKit.ExtensionsCore.Expand(combinedExpression);
										ExpressionMap.Add(Filter.Id, ExpandableCombinedExpression);
										ExpressionMapChanged = true;
									}
									break;
								case NFStructureNodeType.BooleanNot:
									{
										var combinedExpression = LinqKit.PredicateBuilder.Not<NFStructureNode>(ExpressionMap[Filter.Children.First().Id]);
										var ExpandableCombinedExpression = LinqKit.ExtensionsCore.Expand(combinedExpression);
										ExpressionMap.Add(Filter.Id, ExpandableCombinedExpression);
										ExpressionMapChanged = true;
									}
									break;
							}
						}
					}
				}

				if (!ExpressionMapChanged)
				{
					// Sollte NIE eintreten
					return LinqKit.PredicateBuilder.False<NFStructureNode>();
				}
			}
		}

		/// <summary>
		/// Builds the sort map from the direct children of the sort node that are QuerySortItem
		/// nodes. A key names the sort field, and its value is true for ascending; any direction
		/// other than "ASC" counts as descending. Unknown fields and other part counts are skipped,
		/// and Dictionary.Add throws if two items produce the same key.
		/// </summary>
		private Dictionary<string, bool> GetQueryOrderByExpression(NFStructureNode ParentNode)
		{
			var OrderByDictionary = new Dictionary<string, bool>();

			foreach (var ItemNode in ParentNode.Children)
			{
				if (ItemNode.LogicalType == (int)NFStructureNodeType.QuerySortItem)
				{
					var SortValue = ItemNode.ExternalId1.Split(new[] { "$$$" }, StringSplitOptions.None);
					// Two-part values carry field and direction, e.g. "title$$$DESC" gives
					// ("title", false).
					if (SortValue.Length == 2)
					{
						switch (SortValue[0])
						{
							case "referencedon":
								if (SortValue[1] == "ASC")
								{
									OrderByDictionary.Add("referencedon", true);
								}
								else
								{
									OrderByDictionary.Add("referencedon", false);
								}
								break;
							case "title":
								if (SortValue[1] == "ASC")
								{
									OrderByDictionary.Add("title", true);
								}
								else
								{
									OrderByDictionary.Add("title", false);
								}
								break;
							case "remarks":
								if (SortValue[1] == "ASC")
								{
									OrderByDictionary.Add("remarks", true);
								}
								else
								{
									OrderByDictionary.Add("remarks", false);
								}
								break;
						}
					}
					else if (SortValue.Length == 3)
					{
						// Three-part values carry prefix, name and direction, e.g.
						// "__sortindex:$$$X$$$ASC" gives ("__sortindex:X", true); the prefix and
						// the middle part together form the key.
						switch (SortValue[0])
						{
							case "__tag_abc:":
								{
									if (SortValue[2] == "ASC")
									{
										OrderByDictionary.Add("__tag_abc:" + SortValue[1], true);
									}
									else
									{
										OrderByDictionary.Add("__tag_abc:" + SortValue[1], false);
									}
								}
								break;
							case "__sortindex:":
								{
									if (SortValue[2] == "ASC")
									{
										OrderByDictionary.Add("__sortindex:" + SortValue[1], true);
									}
									else
									{
										OrderByDictionary.Add("__sortindex:" + SortValue[1], false);
									}
								}
								break;
						}
					}
				}
			}

			return OrderByDictionary;
		}

		#endregion Query Processing

		/// <summary>
		/// Has no body, so calling it sets nothing up.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Rebuilds the stored result of the query shown by QueryResultNode. Returns false when the
		/// query node cannot be loaded, has no filter node, or the user declines to run an
		/// unfiltered query. Otherwise it returns true, including when the repository reports zero
		/// and a warning is shown, and when the node is neither query type and nothing is done.
		/// </summary>
		public bool RefreshQueryResult(NFTreeNodeViewModel QueryResultNode)
		{
			// Auslesen des QItem-Bäumchens
			var Node = this.RepositoryService.GetStructureNode(QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, QueryResultNode.GetNode().Id, true, false, false, false, false, false, false, false, true);
			// A query node that cannot be loaded ends the refresh without a message.
			if (Node == null)
			{
				return false;
			}

			var FilterStructureNode = Node.Children.FirstOrDefault(Sn => Sn.LogicalType == (int)NFStructureNodeType.QueryFilter);
			if (FilterStructureNode == null)
			{
				// The cursor override is cleared before each message box, so the dialog is not
				// shown under a wait cursor.
				Mouse.OverrideCursor = null;
				this.InfrastructureClientService.ShowMessageBox(
					Strings.NFQueryController_RefreshQueryResult_Es_existiert_keine_Filter_Definition_für_diese_Abfrage_,
					Strings.NFQueryController_RefreshQueryResult_Hinweis,
					NFMessageBoxButton.OK,
					NFMessageBoxImage.Warning);
				return false;
			}

			if (Node.LogicalType == (int)NFStructureNodeType.QueryListItems)
			{
				System.Linq.Expressions.Expression<Func<NFListItem, bool>> QueryFilterExpression;

				QueryFilterExpression = LinqKit.PredicateBuilder.True<NFListItem>();

				// With no filter items the predicate stays true and matches every item, so the
				// user is asked first; the default answer is No.
				if (FilterStructureNode.Children.Any())
				{
					QueryFilterExpression = LinqKit.PredicateBuilder.And<NFListItem>(QueryFilterExpression, this.GetQueryWhereExpressionForListItems(FilterStructureNode));
				}
				else
				{
					Mouse.OverrideCursor = null;
					if (this.InfrastructureClientService.ShowMessageBox(
						Strings.NFQueryController_RefreshQueryResult_,
						Strings.NFQueryController_RefreshQueryResult_Elvobex_Manager,
						NFMessageBoxButton.YesNo,
						NFMessageBoxImage.Question,
						NFMessageBoxResult.No) == NFMessageBoxResult.No)
					{
						return false;
					}
					// After a Yes, the wait cursor is set again for the repository call.
					Mouse.OverrideCursor = Cursors.Wait;
				}

				Dictionary<string, bool> OrderByDictionary = new Dictionary<string, bool>();

				// The sort node is optional; without it an empty map is passed.
				var ListStructureNode = Node.Children.FirstOrDefault(Sn => Sn.LogicalType == (int)NFStructureNodeType.QuerySort);
				if (ListStructureNode != null)
				{
					OrderByDictionary = this.GetQueryOrderByExpression(ListStructureNode);
				}

				// The repository receives the query node, its parent node and the parent's domain
				// object type along with the predicate and the sort map. A return of 0 leads to a
				// warning whose text depends on whether the filter had items, and the method still
				// returns true.
				if (this.RepositoryService.UpdatePersistentQueryResultForListItems(QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, QueryResultNode.GetNode().Id, QueryResultNode.Parent.GetNode().Id, (NFDomainObjectType)QueryResultNode.Parent.GetNode().DomainObjectType, QueryFilterExpression, OrderByDictionary) == 0)
				{
					Mouse.OverrideCursor = null;
					if (FilterStructureNode.Children.Any())
					{
						this.InfrastructureClientService.ShowMessageBox(
							Strings.NFQueryController_RefreshQueryResult_2,
							Strings.NFQueryController_RefreshQueryResult_Hinweis,
							NFMessageBoxButton.OK,
							NFMessageBoxImage.Warning);
					}
					else
					{
						this.InfrastructureClientService.ShowMessageBox(
							Strings.NFQueryController_RefreshQueryResult_Es_existiert_kein_Filter_für_diese_Abfrage__Die_Ergebnismenge_ist_daher_leer_,
							Strings.NFQueryController_RefreshQueryResult_Hinweis,
							NFMessageBoxButton.OK,
							NFMessageBoxImage.Warning);
					}
				}
			}
			else if (Node.LogicalType == (int)NFStructureNodeType.QueryStructureNodes)
			{
				// Mirrors the list-item branch with structure-node predicates, then refreshes the
				// Acheckdata child below.
				System.Linq.Expressions.Expression<Func<NFStructureNode, bool>> QueryFilterExpression;

				QueryFilterExpression = LinqKit.PredicateBuilder.True<NFStructureNode>();

				if (FilterStructureNode.Children.Any())
				{
					QueryFilterExpression = LinqKit.PredicateBuilder.And<NFStructureNode>(QueryFilterExpression, this.GetQueryWhereExpressionForStructureNodes(FilterStructureNode));
				}
				else
				{
					Mouse.OverrideCursor = null;
					if (this.InfrastructureClientService.ShowMessageBox(
						Strings.NFQueryController_RefreshQueryResult_,
						Strings.NFQueryController_RefreshQueryResult_Elvobex_Manager,
						NFMessageBoxButton.YesNo,
						NFMessageBoxImage.Question,
						NFMessageBoxResult.No) == NFMessageBoxResult.No)
					{
						return false;
					}
					Mouse.OverrideCursor = Cursors.Wait;
				}

				Dictionary<string, bool> OrderByDictionary = new Dictionary<string, bool>();

				var ListStructureNode = Node.Children.FirstOrDefault(Sn => Sn.LogicalType == (int)NFStructureNodeType.QuerySort);
				if (ListStructureNode != null)
				{
					OrderByDictionary = this.GetQueryOrderByExpression(ListStructureNode);
				}

				if (this.RepositoryService.UpdatePersistentQueryResultForStructureNodes(QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, QueryResultNode.GetNode().Id, QueryResultNode.Parent.GetNode().Id, (NFDomainObjectType)QueryResultNode.Parent.GetNode().DomainObjectType, QueryFilterExpression, OrderByDictionary) == 0)
				{
					Mouse.OverrideCursor = null;
					if (FilterStructureNode.Children.Any())
					{
						this.InfrastructureClientService.ShowMessageBox(
							Strings.NFQueryController_RefreshQueryResult_3,
							Strings.NFQueryController_RefreshQueryResult_Hinweis,
							NFMessageBoxButton.OK,
							NFMessageBoxImage.Warning);
					}
					else
					{
						this.InfrastructureClientService.ShowMessageBox(
							Strings.NFQueryController_RefreshQueryResult_Es_existiert_kein_Filter_für_diese_Abfrage__Die_Ergebnismenge_ist_daher_leer_,
							Strings.NFQueryController_RefreshQueryResult_Hinweis,
							NFMessageBoxButton.OK,
							NFMessageBoxImage.Warning);
					}
				}

				// If the result node has an Acheckdata child view model, its children are fetched
				// again from the repository and loaded into the project from the container's
				// IRepositoryManager. The view model is then told to refresh. This runs whether or
				// not the update returned 0.
				var ACheckDataViewModelStructureNode = QueryResultNode.Children.FirstOrDefault(Sn => Sn.GetNode().LogicalType == (int)NFStructureNodeType.Acheckdata);

				if (ACheckDataViewModelStructureNode != null)
				{
					var Project = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>().GetProject(QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix);
					var StructureNodes = this.RepositoryService.GetStructureNodeChildren(QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, QueryResultNode.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ACheckDataViewModelStructureNode.GetNode().Id);
					Project.ReloadChildren(ACheckDataViewModelStructureNode.GetNode().Id, StructureNodes);
					ACheckDataViewModelStructureNode.OnRefresh();
				}
			}

			return true;
		}

		/// <summary>
		/// Both event overrides have empty bodies, so the constructor and Dispose calls change no
		/// subscriptions here.
		/// </summary>
		public override void SubscribeToEvents()
		{
		}

		public override void UnsubscribeFromEvents()
		{
		}

		public override string ToString()
		{
			return base.ToString();
		}
	}
}

/*
 * Writes the six property-tag selections of a grid row back onto the domain object the row shows,
 * then passes that object to the Save overload that takes the node. Each of the six slots on a
 * project, structure node or list item is matched by its tag name, $NF_Property1 to $NF_Property6.
 * A cleared selection removes the tag, a selection whose text differs updates it, and a selection
 * with no tag yet creates one. Ids of removed tags are collected in one list and sent to the
 * repository service in a single DeleteTags call before the node is saved. All tag work depends on
 * the client service's current tag configuration, which supplies the column headers and the item
 * lists for slots 1, 3 and 5; without it only the node save runs.
 */
namespace Elvobex.Presentation.WPF.Module.Items
{
	using Microsoft.Practices.Prism.Events;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq;

	using Elvobex.Common;
	using Elvobex.Presentation.WPF.Infrastructure;

	public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
	{
		/// <summary>
		/// Row and Row.Node are dereferenced without null checks once a tag configuration exists,
		/// so both must be set. The method's effect depends on Row.Node.DomainObjectType, each
		/// TagNId selection, and the tags already on the node.
		/// </summary>
		public void Save(NFItemRowViewModel Row)
		{
			// Without a current tag configuration there are no headers or item lists to resolve
			// selections against. In that case the whole switch is skipped and control goes
			// straight to the node save at the end.
			if (this.InfrastructureClientService.CurrentTagConfiguration != null)
			{
				// Holds the Ids of tags detached from the node during this call. It stays empty
				// when no slot is cleared, and then no delete request is sent.
				var items = new List<Guid>();

				// DomainObjectType is compared as an int against each enum value cast to int. The
				// three cases repeat the same six-slot logic and differ only in which concrete
				// type's Tags, AddTag and RemoveTag they use.
				switch (Row.Node.DomainObjectType)
				{
					case (int)NFDomainObjectType.Project:
						// If the type code says Project but the node is not an NFProject, the
						// as-cast gives null and no tags change. The break still leads to the node
						// save below.
						NFProject project = Row.Node as NFProject;
						if (project != null)
						{
							// The existing tag for each slot is found by its reserved name.
							// FirstOrDefault takes only the first match, so a second tag with the
							// same name would be neither updated nor removed here. All six lookups
							// finish before any tag is added or removed, so later changes in this
							// case cannot alter them.
							var tag1 = from T in project.Tags
							   where T.Name == "$NF_Property1"
							   select T;
							// t1 is null when the project has no $NF_Property1 tag. That null
							// decides between the create and update branches below.
							var t1 = tag1.FirstOrDefault();

							var tag2 = from T in project.Tags
									   where T.Name == "$NF_Property2"
									   select T;
							var t2 = tag2.FirstOrDefault();

							var tag3 = from T in project.Tags
									   where T.Name == "$NF_Property3"
									   select T;
							var t3 = tag3.FirstOrDefault();

							var tag4 = from T in project.Tags
									   where T.Name == "$NF_Property4"
									   select T;
							var t4 = tag4.FirstOrDefault();

							var tag5 = from T in project.Tags
									   where T.Name == "$NF_Property5"
									   select T;
							var t5 = tag5.FirstOrDefault();

							var tag6 = from T in project.Tags
									   where T.Name == "$NF_Property6"
									   select T;
							var t6 = tag6.FirstOrDefault();

							// Guid.Empty means the slot was cleared in the row. If a tag exists,
							// it is detached and queued for repository deletion. If none exists,
							// the slot is already empty and nothing happens.
							if (Row.Tag1Id == Guid.Empty)
							{
								if (t1 != null)
								{
									// The Id is captured before RemoveTag so the repository can
									// still be told which stored tag to delete after the tag has
									// left the project's collection.
									items.Add(t1.Id);
									project.RemoveTag(t1);
								}
							}
							else
							{
								// Odd slots (1, 3 and 5) resolve the selected id against the
								// configuration's shared item lists. Even slots (2, 4 and 6) use
								// the row's own Tag2Items, Tag4Items and Tag6Items. If the
								// selected id is not in the list, item is null and the slot is
								// left untouched, neither updated nor removed.
								var tag = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag1Items
										  where T.Id == Row.Tag1Id
										  select T;
								NFTagItem item = tag.FirstOrDefault();
								if (item != null)
								{
									if (t1 != null)
									{
										// An existing tag is rewritten only when its text differs
										// under an invariant-culture comparison. If the text
										// matches, a changed SortIndex or column header is not
										// copied and the tag is not marked modified. Example:
										// ValueString "Low" and selected item Text "High" with
										// SortIndex 2 give ValueString "High", SortIndex 2 and
										// Modified(true).
										if (!t1.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t1.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
											t1.ValueString = item.Text;
											t1.SortIndex = item.SortIndex;
											// Modified(true) flags the changed tag on the object
											// itself. The tag is not added to items, because that
											// list only carries deletions.
											t1.Modified(true);
										}
									}
									else
									{
										// A slot with no tag gets a new one from NFTag.GetInstance
										// with the node's project id. It takes the same header,
										// text and sort index as an update, plus the reserved name
										// that the lookups above use to find it on later saves.
										NFTag tag11 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag11.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
										tag11.ValueString = item.Text;
										tag11.SortIndex = item.SortIndex;
										tag11.MyProjectId = Row.Node.MyProjectId;
										tag11.Name = "$NF_Property1";
										project.AddTag(tag11);
									}
								}
							}

							if (Row.Tag2Id == Guid.Empty)
							{
								if (t2 != null)
								{
									items.Add(t2.Id);
									project.RemoveTag(t2);
								}
							}
							else
							{
								// Slot 2 looks up the selection in Row.Tag2Items, so a selected id
								// counts only if this row's own list contains it. Its clear,
								// update and create steps match slot 1.
								var tag = from T in Row.Tag2Items
										  where T.Id == Row.Tag2Id
										  select T;
								NFTagItem item = tag.FirstOrDefault();
								if (item != null)
								{
									if (t2 != null)
									{
										if (!t2.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t2.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
											t2.ValueString = item.Text;
											t2.SortIndex = item.SortIndex;
											t2.Modified(true);
										}
									}
									else
									{
										NFTag tag12 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag12.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
										tag12.ValueString = item.Text;
										tag12.SortIndex = item.SortIndex;
										tag12.MyProjectId = Row.Node.MyProjectId;
										tag12.Name = "$NF_Property2";
										project.AddTag(tag12);
									}
								}
							}

							if (Row.Tag3Id == Guid.Empty)
							{
								if (t3 != null)
								{
									items.Add(t3.Id);
									project.RemoveTag(t3);
								}
							}
							else
							{
								// Slot 3 goes back to the configuration's shared list, Tag3Items,
								// and uses Tag3ColumnHeader and $NF_Property3.
								var tag = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag3Items
										  where T.Id == Row.Tag3Id
										  select T;
								NFTagItem item = tag.FirstOrDefault();
								if (item != null)
								{
									if (t3 != null)
									{
										if (!t3.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t3.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
											t3.ValueString = item.Text;
											t3.SortIndex = item.SortIndex;
											t3.Modified(true);
										}
									}
									else
									{
										NFTag tag13 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag13.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
										tag13.ValueString = item.Text;
										tag13.SortIndex = item.SortIndex;
										tag13.MyProjectId = Row.Node.MyProjectId;
										tag13.Name = "$NF_Property3";
										project.AddTag(tag13);
									}
								}
							}

							if (Row.Tag4Id == Guid.Empty)
							{
								if (t4 != null)
								{
									items.Add(t4.Id);
									project.RemoveTag(t4);
								}
							}
							else
							{
								// Slot 4, like slot 2, resolves against the row's own list,
								// Row.Tag4Items.
								var tag = from T in Row.Tag4Items
										  where T.Id == Row.Tag4Id
										  select T;
								NFTagItem item = tag.FirstOrDefault();
								if (item != null)
								{
									if (t4 != null)
									{
										if (!t4.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t4.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
											t4.ValueString = item.Text;
											t4.SortIndex = item.SortIndex;
											t4.Modified(true);
										}
									}
									else
									{
										NFTag tag14 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag14.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
										tag14.ValueString = item.Text;
										tag14.SortIndex = item.SortIndex;
										tag14.MyProjectId = Row.Node.MyProjectId;
										tag14.Name = "$NF_Property4";
										project.AddTag(tag14);
									}
								}
							}

							if (Row.Tag5Id == Guid.Empty)
							{
								if (t5 != null)
								{
									items.Add(t5.Id);
									project.RemoveTag(t5);
								}
							}
							else
							{
								// Slot 5 resolves against the configuration's Tag5Items.
								var tag = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag5Items
										  where T.Id == Row.Tag5Id
										  select T;
								NFTagItem item = tag.FirstOrDefault();
								if (item != null)
								{
									if (t5 != null)
									{
										if (!t5.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t5.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
											t5.ValueString = item.Text;
											t5.SortIndex = item.SortIndex;
											t5.Modified(true);
										}
									}
									else
									{
										NFTag tag15 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag15.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
										tag15.ValueString = item.Text;
										tag15.SortIndex = item.SortIndex;
										tag15.MyProjectId = Row.Node.MyProjectId;
										tag15.Name = "$NF_Property5";
										project.AddTag(tag15);
									}
								}
							}

							if (Row.Tag6Id == Guid.Empty)
							{
								if (t6 != null)
								{
									items.Add(t6.Id);
									project.RemoveTag(t6);
								}
							}
							else
							{
								// Slot 6 resolves against Row.Tag6Items. This is the last slot;
								// nothing below it touches the project's tags before the break.
								var tag = from T in Row.Tag6Items
										  where T.Id == Row.Tag6Id
										  select T;
								NFTagItem item = tag.FirstOrDefault();
								if (item != null)
								{
									if (t6 != null)
									{
										if (!t6.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t6.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
											t6.ValueString = item.Text;
											t6.SortIndex = item.SortIndex;
											t6.Modified(true);
										}
									}
									else
									{
										NFTag tag16 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag16.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
										tag16.ValueString = item.Text;
										tag16.SortIndex = item.SortIndex;
										tag16.MyProjectId = Row.Node.MyProjectId;
										tag16.Name = "$NF_Property6";
										project.AddTag(tag16);
									}
								}
							}
						}
						// Leaves the switch for the shared delete request and node save below.
						break;
						
					case (int)NFDomainObjectType.StructureNode:
						// Applies the same six-slot logic through NFStructureNode's Tags, AddTag
						// and RemoveTag. A node whose runtime type does not match its type code is
						// skipped the same way as in the project case.
						NFStructureNode node = Row.Node as NFStructureNode;
						if (node != null)
						{
							// Uses the same reserved-name lookups as for projects, here against
							// node.Tags. Each of t1 to t6 is null when the node lacks that slot's
							// tag.
							var tag = from T in node.Tags
									  where T.Name == "$NF_Property1"
									  select T;
							var t1 = tag.FirstOrDefault();

							var tag2 = from T in node.Tags
									  where T.Name == "$NF_Property2"
									  select T;
							var t2 = tag2.FirstOrDefault();

							var tag3 = from T in node.Tags
									  where T.Name == "$NF_Property3"
									  select T;
							var t3 = tag3.FirstOrDefault();

							var tag4 = from T in node.Tags
									  where T.Name == "$NF_Property4"
									  select T;
							var t4 = tag4.FirstOrDefault();

							var tag5 = from T in node.Tags
									  where T.Name == "$NF_Property5"
									  select T;
							var t5 = tag5.FirstOrDefault();

							var tag6 = from T in node.Tags
									  where T.Name == "$NF_Property6"
									  select T;
							var t6 = tag6.FirstOrDefault();
							
							// A cleared slot detaches the tag from the structure node and queues
							// its Id. The actual repository delete waits until after the switch.
							if (Row.Tag1Id == Guid.Empty)
							{
								if (t1 != null)
								{
									items.Add(t1.Id);
									node.RemoveTag(t1);
								}
							}
							else
							{
								// Example: Tag1Id is an id found in Tag1Items and the node has no
								// $NF_Property1 tag. Then t1 is null, and the else branch below
								// creates and adds a new tag.
								var tagItem = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag1Items
										  where T.Id == Row.Tag1Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t1 != null)
									{
										if (!t1.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t1.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
											t1.ValueString = item.Text;
											t1.SortIndex = item.SortIndex;
											t1.Modified(true);
										}
									}
									else
									{
										// New tags take the project id from Row.Node.MyProjectId,
										// both in GetInstance and in the MyProjectId property, for
										// structure nodes as for projects.
										NFTag tag11 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag11.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
										tag11.ValueString = item.Text;
										tag11.SortIndex = item.SortIndex;
										tag11.MyProjectId = Row.Node.MyProjectId;
										tag11.Name = "$NF_Property1";
										node.AddTag(tag11);
									}
								}
							}

							if (Row.Tag2Id == Guid.Empty)
							{
								if (t2 != null)
								{
									items.Add(t2.Id);
									node.RemoveTag(t2);
								}
							}
							else
							{
								// As in the project case, slot 2 reads the row's own Tag2Items
								// rather than a configuration list.
								var tagItem = from T in Row.Tag2Items
										  where T.Id == Row.Tag2Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t2 != null)
									{
										if (!t2.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t2.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
											t2.ValueString = item.Text;
											t2.SortIndex = item.SortIndex;
											t2.Modified(true);
										}
									}
									else
									{
										NFTag tag12 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag12.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
										tag12.ValueString = item.Text;
										tag12.SortIndex = item.SortIndex;
										tag12.MyProjectId = Row.Node.MyProjectId;
										tag12.Name = "$NF_Property2";
										node.AddTag(tag12);
									}
								}
							}

							if (Row.Tag3Id == Guid.Empty)
							{
								if (t3 != null)
								{
									items.Add(t3.Id);
									node.RemoveTag(t3);
								}
							}
							else
							{
								var tagItem = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag3Items
										  where T.Id == Row.Tag3Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t3 != null)
									{
										if (!t3.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t3.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
											t3.ValueString = item.Text;
											t3.SortIndex = item.SortIndex;
											t3.Modified(true);
										}
									}
									else
									{
										NFTag tag13 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag13.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
										tag13.ValueString = item.Text;
										tag13.SortIndex = item.SortIndex;
										tag13.MyProjectId = Row.Node.MyProjectId;
										tag13.Name = "$NF_Property3";
										node.AddTag(tag13);
									}
								}
							}

							if (Row.Tag4Id == Guid.Empty)
							{
								if (t4 != null)
								{
									items.Add(t4.Id);
									node.RemoveTag(t4);
								}
							}
							else
							{
								var tagItem = from T in Row.Tag4Items
										  where T.Id == Row.Tag4Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t4 != null)
									{
										// The text check alone still gates the update. Setting
										// SortIndex before ValueString here changes only the order
										// of the assignments, not the result.
										if (!t4.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t4.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
											t4.SortIndex = item.SortIndex;
											t4.ValueString = item.Text;
											t4.Modified(true);
										}
									}
									else
									{
										NFTag tag14 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag14.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
										tag14.ValueString = item.Text;
										tag14.SortIndex = item.SortIndex;
										tag14.MyProjectId = Row.Node.MyProjectId;
										tag14.Name = "$NF_Property4";
										node.AddTag(tag14);
									}
								}
							}

							if (Row.Tag5Id == Guid.Empty)
							{
								if (t5 != null)
								{
									items.Add(t5.Id);
									node.RemoveTag(t5);
								}
							}
							else
							{
								var tagItem = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag5Items
										  where T.Id == Row.Tag5Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t5 != null)
									{
										if (!t5.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t5.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
											t5.ValueString = item.Text;
											t5.SortIndex = item.SortIndex;
											t5.Modified(true);
										}
									}
									else
									{
										NFTag tag15 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag15.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
										tag15.ValueString = item.Text;
										tag15.SortIndex = item.SortIndex;
										tag15.MyProjectId = Row.Node.MyProjectId;
										tag15.Name = "$NF_Property5";
										node.AddTag(tag15);
									}
								}
							}

							if (Row.Tag6Id == Guid.Empty)
							{
								if (t6 != null)
								{
									items.Add(t6.Id);
									node.RemoveTag(t6);
								}
							}
							else
							{
								var tagItem = from T in Row.Tag6Items
										  where T.Id == Row.Tag6Id
										  select T;
								// For slot 6, a selection missing from Row.Tag6Items leaves any
								// existing $NF_Property6 tag as it was.
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t6 != null)
									{
										if (!t6.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t6.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
											t6.ValueString = item.Text;
											t6.SortIndex = item.SortIndex;
											t6.Modified(true);
										}
									}
									else
									{
										NFTag tag16 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag16.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
										tag16.ValueString = item.Text;
										tag16.SortIndex = item.SortIndex;
										tag16.MyProjectId = Row.Node.MyProjectId;
										tag16.Name = "$NF_Property6";
										node.AddTag(tag16);
									}
								}
							}
						}
						break;
						
					case (int)NFDomainObjectType.ListItem:
						// List items use the same six reserved tags, handled through NFListItem's
						// members. An as-cast that yields null again skips tag work but not the
						// node save.
						NFListItem listItem = Row.Node as NFListItem;
						if (listItem != null)
						{
							// Lookups run against listItem.Tags and follow the same first-match
							// rule as the other cases.
							var tag = from T in listItem.Tags
									  where T.Name == "$NF_Property1"
									  select T;
							var t1 = tag.FirstOrDefault();

							var tag2 = from T in listItem.Tags
									   where T.Name == "$NF_Property2"
									   select T;
							var t2 = tag2.FirstOrDefault();

							var tag3 = from T in listItem.Tags
									   where T.Name == "$NF_Property3"
									   select T;
							var t3 = tag3.FirstOrDefault();

							var tag4 = from T in listItem.Tags
									   where T.Name == "$NF_Property4"
									   select T;
							var t4 = tag4.FirstOrDefault();

							var tag5 = from T in listItem.Tags
									   where T.Name == "$NF_Property5"
									   select T;
							var t5 = tag5.FirstOrDefault();

							var tag6 = from T in listItem.Tags
									   where T.Name == "$NF_Property6"
									   select T;
							var t6 = tag6.FirstOrDefault();

							if (Row.Tag1Id == Guid.Empty)
							{
								if (t1 != null)
								{
									// Example: a list item holding $NF_Property1 with Id X, whose
									// row now has Tag1Id equal to Guid.Empty, loses that tag here.
									// X is then passed to DeleteTags after the switch.
									items.Add(t1.Id);
									listItem.RemoveTag(t1);
								}
							}
							else
							{
								var tagItem = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag1Items
										  where T.Id == Row.Tag1Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t1 != null)
									{
										if (!t1.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t1.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
											t1.ValueString = item.Text;
											t1.SortIndex = item.SortIndex;
											t1.Modified(true);
										}
									}
									else
									{
										NFTag tag11 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag11.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader;
										tag11.ValueString = item.Text;
										tag11.SortIndex = item.SortIndex;
										tag11.MyProjectId = Row.Node.MyProjectId;
										tag11.Name = "$NF_Property1";
										listItem.AddTag(tag11);
									}
								}
							}

							if (Row.Tag2Id == Guid.Empty)
							{
								if (t2 != null)
								{
									items.Add(t2.Id);
									listItem.RemoveTag(t2);
								}
							}
							else
							{
								// Slot 2 for list items also resolves against Row.Tag2Items.
								var tagItem = from T in Row.Tag2Items
										  where T.Id == Row.Tag2Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t2 != null)
									{
										if (!t2.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t2.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
											t2.ValueString = item.Text;
											t2.SortIndex = item.SortIndex;
											t2.Modified(true);
										}
									}
									else
									{
										NFTag tag12 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag12.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader;
										tag12.ValueString = item.Text;
										tag12.SortIndex = item.SortIndex;
										tag12.MyProjectId = Row.Node.MyProjectId;
										tag12.Name = "$NF_Property2";
										listItem.AddTag(tag12);
									}
								}
							}

							if (Row.Tag3Id == Guid.Empty)
							{
								if (t3 != null)
								{
									items.Add(t3.Id);
									listItem.RemoveTag(t3);
								}
							}
							else
							{
								var tagItem = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag3Items
										  where T.Id == Row.Tag3Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t3 != null)
									{
										if (!t3.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t3.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
											t3.ValueString = item.Text;
											t3.SortIndex = item.SortIndex;
											t3.Modified(true);
										}
									}
									else
									{
										NFTag tag13 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag13.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader;
										tag13.ValueString = item.Text;
										tag13.SortIndex = item.SortIndex;
										tag13.MyProjectId = Row.Node.MyProjectId;
										tag13.Name = "$NF_Property3";
										listItem.AddTag(tag13);
									}
								}
							}

							if (Row.Tag4Id == Guid.Empty)
							{
								if (t4 != null)
								{
									items.Add(t4.Id);
									listItem.RemoveTag(t4);
								}
							}
							else
							{
								var tagItem = from T in Row.Tag4Items
										  where T.Id == Row.Tag4Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t4 != null)
									{
										if (!t4.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t4.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
											t4.ValueString = item.Text;
											t4.SortIndex = item.SortIndex;
											t4.Modified(true);
										}
									}
									else
									{
										NFTag tag14 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag14.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader;
										tag14.ValueString = item.Text;
										tag14.SortIndex = item.SortIndex;
										tag14.MyProjectId = Row.Node.MyProjectId;
										tag14.Name = "$NF_Property4";
										listItem.AddTag(tag14);
									}
								}
							}

							if (Row.Tag5Id == Guid.Empty)
							{
								if (t5 != null)
								{
									items.Add(t5.Id);
									listItem.RemoveTag(t5);
								}
							}
							else
							{
								var tagItem = from T in this.InfrastructureClientService.CurrentTagConfiguration.Tag5Items
										  where T.Id == Row.Tag5Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t5 != null)
									{
										if (!t5.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t5.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
											t5.ValueString = item.Text;
											t5.SortIndex = item.SortIndex;
											t5.Modified(true);
										}
									}
									else
									{
										NFTag tag15 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag15.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader;
										tag15.ValueString = item.Text;
										tag15.SortIndex = item.SortIndex;
										tag15.MyProjectId = Row.Node.MyProjectId;
										tag15.Name = "$NF_Property5";
										listItem.AddTag(tag15);
									}
								}
							}

							if (Row.Tag6Id == Guid.Empty)
							{
								if (t6 != null)
								{
									items.Add(t6.Id);
									listItem.RemoveTag(t6);
								}
							}
							else
							{
								var tagItem = from T in Row.Tag6Items
										  where T.Id == Row.Tag6Id
										  select T;
								NFTagItem item = tagItem.FirstOrDefault();
								if (item != null)
								{
									if (t6 != null)
									{
										// As in every slot, an unchanged text means no write, even
										// if the selected item's sort index differs from the
										// tag's.
										if (!t6.ValueString.Equals(item.Text, StringComparison.InvariantCulture))
										{
											t6.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
											t6.ValueString = item.Text;
											t6.SortIndex = item.SortIndex;
											t6.Modified(true);
										}
									}
									else
									{
										NFTag tag16 = NFTag.GetInstance(Row.Node.MyProjectId);
										tag16.Context = this.InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader;
										tag16.ValueString = item.Text;
										tag16.SortIndex = item.SortIndex;
										tag16.MyProjectId = Row.Node.MyProjectId;
										tag16.Name = "$NF_Property6";
										listItem.AddTag(tag16);
									}
								}
							}
						}
						break;
						
					// Any other type code returns at once. No tags change, no delete request is
					// sent, and unlike the three cases above, the Save(Row.Node) call at the end
					// is not reached.
					default:
						return;
				}

				// A single DeleteTags call carries every removed Id. For example, clearing slots 2
				// and 5 on a node that had both tags sends a two-element list. The endpoint
				// postfix and repository id come from MyStructureItemViewModel, which must be set
				// whenever anything was removed. The request is made before the node is saved.
				if (items.Any())
					this.RepositoryService.DeleteTags(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, items);
			}

			// Runs for each of the three handled type codes and whenever no tag configuration
			// exists. It passes the node, with tags already added, updated or removed in memory,
			// to the Save overload taking the node.
			this.Save(Row.Node);
		}
	}
}

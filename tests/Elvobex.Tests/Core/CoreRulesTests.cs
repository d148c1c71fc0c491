/*
 * Exercises core rules of the data transfer objects and helpers: value equality of Description and
 * Temporal, path strings built from a parent chain, and cloning with or without new ids. It also
 * covers removing a list item on a clone, comb guids, the sorting of errors into result items and
 * the depth of exception messages. Each test drives one rule through public members and checks the
 * observable result.
 */
using System;
using System.IO;
using System.Linq;
using Elvobex.Core.Dto;
using Elvobex.Core.Extensions;
using Elvobex.Core.ValueObjects;
using MELTETIX.Common.Infrastructure;
using Xunit;

namespace Elvobex.Tests.Core
{
    public class CoreRulesTests
    {
        [Fact]
        public void ValueObjectsAreEqualByValueAndTimesWithinAMillisecond()
        {
            Assert.True(new Description("t", "r") == new Description("t", "r"));
            Assert.NotEqual(new Description("t", "r"), new Description("t", "x"));
            Assert.Equal(new Description("t", "r").GetHashCode(), new Description("t", "r").GetHashCode());

            var now = DateTimeOffset.Now;
            // A tick is 100 ns, so 4000 ticks is 0.4 ms and counts as equal, while a full
            // millisecond (10000 ticks) does not.
            Assert.Equal(new Temporal(now), new Temporal(now.AddTicks(4000)));
            Assert.NotEqual(new Temporal(now), new Temporal(now.AddMilliseconds(1)));
        }

        [Fact]
        public void ValueObjectsEqualWithinAMillisecondHashAlike()
        {
            var now = DateTimeOffset.Now;
            // Values that compare equal must hash alike for dictionaries and sets to work, so the
            // pair 0.4 ms apart must give the same hash code.
            Assert.Equal(new Temporal(now).GetHashCode(), new Temporal(now.AddTicks(4000)).GetHashCode());
        }

        [Fact]
        public void PathIsBuiltFromTheParentAndReadBack()
        {
            var project = ProjectDto.CreateInstance();
            var node = StructureNodeDto.CreateInstance(project.Id);
            var tag = TagDto.CreateInstance(project.Id);

            // Order matters here: the tag's path is built from the node's path, so the node must
            // get its path from the project first.
            node.SetPath(project);
            tag.SetPath(node);

            // Each ancestor adds a two-letter kind and its id in the hyphen-free N format, closed
            // by a bar. The tag's own id is not part of its path.
            Assert.Equal("PJ" + project.Id.ToString("N") + "|SN" + node.Id.ToString("N") + "|", tag.Path);
            var steps = tag.GetPathAsEnumerable();
            // Reading back yields one tuple per ancestor, root first, with the kind in Item1 and
            // the id in Item2.
            Assert.Equal(new[] { "PJ", "SN" }, steps.Select(s => s.Item1));
            Assert.Equal(new[] { project.Id, node.Id }, steps.Select(s => s.Item2));
        }

        [Fact]
        public void CloneGetsNewIdAndOwnCopiesOfItsValueObjects()
        {
            var tag = TagDto.CreateInstance(Guid.NewGuid());
            tag.ExternalReferences.Add(new ExternalReference(tag.Id, EntityType.Tag, "n", "t", "v"));

            var clone = (TagDto)tag.CreateClone();
            var kept = (TagDto)tag.CreateClone(newIds: false);

            Assert.NotEqual(tag.Id, clone.Id);
            // Without new ids the clone equals the original.
            Assert.Equal(tag, kept);
            // The clone's references are a new list, yet its single entry still equals the
            // original's entry by value.
            Assert.NotSame(tag.ExternalReferences, clone.ExternalReferences);
            Assert.Equal(tag.ExternalReferences.Single(), clone.ExternalReferences.Single());
            // Passing false as the third positional argument also keeps the original id.
            Assert.Equal(tag.Id, ((TagDto)tag.CreateClone(true, true, false)).Id);
        }

        [Fact]
        public void RemovingAListItemFromANodesCloneLeavesTheNodesItems()
        {
            var projectId = Guid.NewGuid();
            var node = StructureNodeDto.CreateInstance(projectId);
            var first = ListItemDto.CreateInstance(projectId);
            var second = ListItemDto.CreateInstance(projectId);
            node.AddListItem(first);
            node.AddListItem(second);

            var clone = (StructureNodeDto)node.CreateClone();
            // Only the clone's list loses its first item. The original keeps both items, still
            // numbered 1 and 2 in the order AddListItem added them.
            clone.RemoveListItem(clone.ListItems[0]);

            Assert.Equal(new[] { first, second }, node.ListItems);
            Assert.Equal(new[] { 1, 2 }, node.ListItems.Select(item => item.SortIndex));
        }

        [Fact]
        public void CombKeepsTheRandomPartAndStampsTheTime()
        {
            var guid = Guid.NewGuid();
            var comb = guid.Comb().ToByteArray();

            // Of the 16 bytes, only the first nine carry over; the rest are replaced, so the comb
            // differs from its source guid.
            Assert.Equal(guid.ToByteArray().Take(9), comb.Take(9));
            Assert.NotEqual(guid, new Guid(comb));
        }

        [Fact]
        public void SetErrorSortsIoFailuresApartFromOtherErrors()
        {
            var result = new CreateUpdateResultDto();
            // Each SetError call appends one result item, in call order. An aggregate holding an
            // IOException becomes an IoError item. Any other aggregate becomes an Error item
            // carrying only its first inner message. A null exception with text becomes a plain
            // message.
            result.SetError(new AggregateException(new InvalidOperationException("x"), new IOException("disk")));
            result.SetError(new AggregateException(new InvalidOperationException("first"), new ArgumentException("second")));
            result.SetError(null, "plain");

            Assert.Equal(CreateUpdateResultType.IoError, result.CreateUpdateResultItems[0].CreateUpdateResultType);
            Assert.Equal(CreateUpdateResultType.Error, result.CreateUpdateResultItems[1].CreateUpdateResultType);
            Assert.Contains("first", result.CreateUpdateResultItems[1].Message);
            Assert.DoesNotContain("second", result.CreateUpdateResultItems[1].Message);
            Assert.Equal("plain", result.CreateUpdateResultItems[2].Message);
        }

        [Fact]
        public void ExceptionMessageFollowsInnerExceptionsOnlyToTheGivenLevel()
        {
            var ex = new Exception("outer", new Exception("inner", new Exception("deepest")));

            // By default only the outer message is used. levels 2 adds one inner level, and -1
            // follows the whole chain.
            Assert.DoesNotContain("inner", ex.GetExceptionMessage());
            Assert.Contains("inner", ex.GetExceptionMessage(levels: 2));
            Assert.DoesNotContain("deepest", ex.GetExceptionMessage(levels: 2));
            Assert.Contains("deepest", ex.GetExceptionMessage(levels: -1));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;
using Xunit;

namespace Elvobex.Tests.Common
{
    public class CommonRecordsTests
    {
        private static NFStructureNode RootNode(NFProject Project, string Title)
        {
            var Node = NFStructureNode.GetInstance(Project.Id);
            Node.Title = Title;
            Project.AddRootNode(Node);
            return Node;
        }

        // Links in annotations and the engine's copy job rest on this: the link names the path
        // from the repository down to the object, and parsing it gives that path back.
        [Fact]
        public void HyperlinkOfAStructureNodeParsesBackToItsPath()
        {
            var Repository = NFRepository.GetInstance();
            var Project = NFProject.GetInstance();
            var Node = RootNode(Project, "A");

            string Link = NFHyperlinkTools.GetHyperlink(Repository, Node, true);

            var Types = new List<NFDomainObjectType>();
            var Ids = new List<Guid>();
            string Parameters = "", ProjectFilename = "", EnginePostfix = "";
            Assert.True(NFHyperlinkTools.ParseHyperlink(Link, Types, Ids, ref Parameters, ref ProjectFilename, ref EnginePostfix));
            Assert.Equal(new[] { NFDomainObjectType.Repository, NFDomainObjectType.Project, NFDomainObjectType.StructureNode }, Types.ToArray());
            Assert.Equal(new[] { Repository.Id, Project.Id, Node.Id }, Ids.ToArray());
            Assert.Equal("Cmd=Open", Parameters);
        }

        // A copied node gets new ids; links that cite the old ids must be pointed at the new ones,
        // and ids not in the map stay.
        [Fact]
        public void RefreshingALinkSwapsTheMappedIdsOnly()
        {
            var Repository = NFRepository.GetInstance();
            var Project = NFProject.GetInstance();
            var Node = RootNode(Project, "A");
            string Link = NFHyperlinkTools.GetHyperlink(Repository, Node);
            var NewId = Guid.NewGuid();

            string Refreshed = NFHyperlinkTools.RefreshGuidsInHyperlink(Link, "", Repository, new Dictionary<Guid, Guid> { { Node.Id, NewId } });

            Assert.Contains("sn:" + NewId, Refreshed);
            Assert.DoesNotContain(Node.Id.ToString(), Refreshed);
            Assert.Contains("pj:" + Project.Id, Refreshed);
            Assert.Equal(string.Empty, NFHyperlinkTools.RefreshGuidsInHyperlink("http://other/", "", Repository, new Dictionary<Guid, Guid>()));
        }

        // Two links on one line: only the links go, the text between them stays.
        [Fact]
        public void RemovingHyperlinksKeepsTheTextBetweenThem()
        {
            string Text = "see <elvobex://localhost/rp:1/pj:2> and <elvobex://localhost/rp:1/pj:3> here";

            Assert.Equal("see  and  here", NFHyperlinkTools.RemoveAllHyperlinks(Text));
        }

        // The export walks the object graph in the order the user chose: by title here.
        [Fact]
        public void GraphParserReportsRootNodesInTitleOrder()
        {
            var Project = NFProject.GetInstance();
            RootNode(Project, "b");
            RootNode(Project, "c");
            RootNode(Project, "a");
            var Titles = new List<string>();

            using (var Parser = new NFObjectGraphParser(SortByTitle: true))
            {
                Parser.DomainObjectParsed += (s, e) => { if (e.DomainObject is NFStructureNode) Titles.Add(((NFStructureNode)e.DomainObject).Title); };
                Assert.True(Parser.Parse(Project));
            }

            Assert.Equal(new[] { "a", "b", "c" }, Titles);
        }

        // A file changed in a view (which listens to it) must be saved and re-indexed.
        [Fact]
        public void ChangingAFilesMimeTypeMarksItModifiedAndForReindexing()
        {
            var File = NFFile.GetInstance();
            File.SetState(NFEntityState.Unchanged);
            File.NeedsFulltextIndexUpdate = false;
            File.PropertyChanged += (s, e) => { };

            File.MimeType = "application/pdf";

            Assert.Equal(NFEntityState.Modified, File.State);
            Assert.True(File.NeedsFulltextIndexUpdate);
        }

        // Structure rules: a child type that needs a licence is refused without it and allowed
        // with any one of the licences listed; a type not listed under the parent is refused.
        [Fact]
        public void StructureNodeChildRulesFollowTheLicenceBits()
        {
            Assert.False(NFStructureNode.CanBeChildOfStructureNode(NFStructureNodeType.Index, NFStructureNodeType.QueryIndex, (int)NFLicense.Viewer));
            Assert.True(NFStructureNode.CanBeChildOfStructureNode(NFStructureNodeType.Index, NFStructureNodeType.QueryIndex, (int)(NFLicense.Viewer | NFLicense.Port)));
            Assert.True(NFStructureNode.CanBeChildOfStructureNode(NFStructureNodeType.Action, NFStructureNodeType.Task, 0));
            Assert.False(NFStructureNode.CanBeChildOfStructureNode(NFStructureNodeType.Correspondence, NFStructureNodeType.Task, int.MaxValue));
        }

        // Saving maps the application's change state to Entity Framework's: a populated object
        // is not written.
        [Fact]
        public void PopulatedObjectsAreNotWrittenOnSave()
        {
            Assert.Equal(System.Data.Entity.EntityState.Unchanged, NFStateHelpers.GetEFState(NFEntityState.Populated));
            Assert.Equal(System.Data.Entity.EntityState.Modified, NFStateHelpers.GetEFState(NFEntityState.Modified));
        }

        // Copying a project deep-clones it through data contracts: the copy has its own ids and
        // keeps the structure.
        [Fact]
        public void DeepCloneOfAProjectKeepsItsNodesUnderNewIds()
        {
            var Project = NFProject.GetInstance();
            Project.Title = "P";
            var Node = RootNode(Project, "A");

            var Clone = (NFProject)Project.CreateClone(DeepClone: true);

            Assert.Equal("P", Clone.Title);
            Assert.Equal("A", Clone.RootNodes.Single().Title);
            Assert.NotEqual(Project.Id, Clone.Id);
            Assert.NotEqual(Node.Id, Clone.RootNodes.Single().Id);
        }

        // An annotation copied into a new one (which has no blob yet) must carry its blob along.
        [Fact]
        public void CopyingAnAnnotationCarriesItsBlobIntoOneWithoutBlob()
        {
            var Source = NFAnnotation.GetInstance(Guid.NewGuid());
            Source.ContentBlob = new byte[] { 1, 2, 3 };
            var Target = NFAnnotation.GetInstance(Guid.NewGuid());

            Target.CopyFrom(Source);

            Assert.Equal(new byte[] { 1, 2, 3 }, Target.ContentBlob);
        }

        // A record added to a shallow clone of a project belongs to the clone only.
        [Fact]
        public void ARecordAddedToAShallowProjectCloneLeavesTheSourceAlone()
        {
            var Project = NFProject.GetInstance();
            var Clone = (NFProject)Project.CreateClone();

            Clone.AddRecord(NFRecord.GetInstance(Clone.Id, "Unknown"));

            Assert.Empty(Project.Records);
        }

        // A cloned record keeps its category.
        [Fact]
        public void ACloneOfARecordKeepsItsCategory()
        {
            var Record = NFRecord.GetInstance(Guid.NewGuid(), "Frist");

            var Clone = (NFRecord)Record.CreateClone();

            Assert.Equal("Frist", Clone.Category);
        }

        // Converting a node to a list item keeps its category as it is: a sync copy's suffix once,
        // a plain category without it.
        [Fact]
        public void ConvertingANodeToAListItemKeepsItsCategory()
        {
            var Node = NFStructureNode.GetInstance(Guid.NewGuid());
            Node.Category = "Ordner_SyncCopy";
            var Plain = NFStructureNode.GetInstance(Guid.NewGuid());

            Assert.Equal("Ordner_SyncCopy", Node.ConvertToListItem(false).Category);
            Assert.Equal("StructureNode_Standard", Plain.ConvertToListItem(false).Category);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Elvobex.Common
{
    public class NFHyperlinkTools
    {
        /// <summary>
        /// Created once when the type is initialised; in this class ConvertToHtml uses it only to
        /// HTML-encode link titles.
        /// </summary>
        public static readonly HttpServerUtility WebUtil = new HttpApplication().Server;

        /// <summary>
        /// Replaces every case-sensitive occurrence anywhere in the link text, not just inside the
        /// bracketed path.
        /// </summary>
        public static string ReplacePathInHyperlink(string Hyperlink, string OrgPath, string NewPath)
        {
            return Hyperlink.Replace(OrgPath, NewPath);
        }

        public static string GetHyperlink(NFRepository Repository,
                                          NFDomainObject ForDomainObject,
                                          bool OpenCommand = false,
                                          string EnginePostfix = "",
                                          IEnumerable<Tuple<int, Guid>> PathTopDown = null)
        {
            var Result = "";

            if (Repository.SingleProjectFile)
            {
                var cs = Repository.ConnectionStringRepository;
                cs = cs.Replace("\\", "///");
                if (string.IsNullOrWhiteSpace(EnginePostfix))
                {
                    Result = $"elvobex://localhost/rp:[{cs}]{Repository.Id}/pj:{ForDomainObject.MyProjectId.ToString()}";
                }
                else
                {
                    Result = $"elvobex://localhost/en:{EnginePostfix}/rp:[{cs}]{Repository.Id}/pj:{ForDomainObject.MyProjectId.ToString()}";
                }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(EnginePostfix))
                {
                    Result = $"elvobex://localhost/rp:{Repository.Id}/pj:{ForDomainObject.MyProjectId}";
                }
                else
                {
                    Result = $"elvobex://localhost/en:{EnginePostfix}/rp:{Repository.Id}/pj:{ForDomainObject.MyProjectId}";
                }
            }
            // An explicit path replaces ForDomainObject's own path. In that case the object only
            // supplies MyProjectId for the pj segment, and Item1 is the integer value of an
            // NFDomainObjectType.
            if (PathTopDown != null)
            {
                foreach (var idbyt in PathTopDown)
                {
                    switch ((NFDomainObjectType)idbyt.Item1)
                    {
                        // Project entries are skipped because the pj segment was already written
                        // from MyProjectId.
                        case NFDomainObjectType.Project: break;

                        case NFDomainObjectType.StructureNode:
                            Result += $"/sn:{idbyt.Item2.ToString()}";
                            break;

                        case NFDomainObjectType.RelationColumn:
                            Result += $"/rc:{idbyt.Item2.ToString()}";
                            break;

                        case NFDomainObjectType.ListItem:
                            Result += $"/li:{idbyt.Item2.ToString()}";
                            break;

                        case NFDomainObjectType.Annotation:
                            Result += $"/an:{idbyt.Item2.ToString()}";
                            break;

                        case NFDomainObjectType.AuthorizationContext:
                            Result += $"/ac:{idbyt.Item2.ToString()}";
                            break;

                        case NFDomainObjectType.Document:
                            Result += $"/dc:{idbyt.Item2.ToString()}";
                            break;

                        case NFDomainObjectType.Attachment:
                            Result += $"/fi:{idbyt.Item2.ToString()}";
                            break;
                    }
                }
            }
            else
            {
                // Same mapping as the explicit-path branch, but it reads type and id from each
                // object the domain object reports as its top-down path.
                foreach (var DomainObject in ForDomainObject.GetPathTopDown())
                {
                    switch ((NFDomainObjectType)DomainObject.DomainObjectType)
                    {
                        case NFDomainObjectType.Project: break;

                        case NFDomainObjectType.StructureNode:
                            Result += $"/sn:{DomainObject.Id.ToString()}";
                            break;

                        case NFDomainObjectType.RelationColumn:
                            Result += $"/rc:{DomainObject.Id.ToString()}";
                            break;

                        case NFDomainObjectType.ListItem:
                            Result += $"/li:{DomainObject.Id.ToString()}";
                            break;

                        case NFDomainObjectType.Annotation:
                            Result += $"/an:{DomainObject.Id.ToString()}";
                            break;

                        case NFDomainObjectType.AuthorizationContext:
                            Result += $"/ac:{DomainObject.Id.ToString()}";
                            break;

                        case NFDomainObjectType.Document:
                            Result += $"/dc:{DomainObject.Id.ToString()}";
                            break;

                        case NFDomainObjectType.Attachment:
                            Result += $"/fi:{DomainObject.Id.ToString()}";
                            break;
                    }
                }
            }
            if (OpenCommand)
            {
                // This tail is attached to the last segment. ParseHyperlink returns the text after
                // the ';' in Parameters, here "Cmd=Open".
                Result += ";Cmd=Open";
            }
            return Result;
        }

        /// <summary>
        /// Appends one type and one GUID per segment to the caller's lists and never clears them. A
        /// failure can therefore leave the lists partly filled. It returns false on a wrong prefix,
        /// an unknown key, a segment that does not split into exactly two parts, or a GUID that
        /// will not parse. ProjectFilename and EnginePostfix are assigned only when their segments
        /// are present.
        /// </summary>
        public static bool ParseHyperlink(string Hyperlink,
                                          IList<NFDomainObjectType> NodeTypeList,
                                          IList<Guid> NodeGuidList,
                                          ref string Parameters,
                                          ref string ProjectFilename,
                                          ref string EnginePostfix)
        {
            // Only the scheme and host are checked case-insensitively; the offset of 20 further
            // down equals the length of this prefix.
            if (!Hyperlink.ToLower().StartsWith(@"elvobex://localhost/"))
            {
                return false;
            }
            Parameters = "";
            // Percent-escapes are decoded first, then "///" is turned back into a backslash, which
            // reverses the GetHyperlink encoding.
            var hl = Uri.UnescapeDataString(Hyperlink);
            hl = hl.Replace("///", @"\");
            hl = hl.Replace("%5d", "]");
            hl = hl.Replace("%5D", "]");
            hl = hl.Replace("%5b", "[");
            hl = hl.Replace("%5B", "[");
            // Only the first '[' and first ']' count. If neither is present, both indexes are -1,
            // the difference is 0 and the block is skipped. The block needs at least one character
            // between the brackets.
            var idx = hl.IndexOf("[", StringComparison.InvariantCultureIgnoreCase);
            var jdx = hl.IndexOf("]", StringComparison.InvariantCultureIgnoreCase);
            if (jdx-idx > 1)
            {
                ProjectFilename = hl.Substring(idx + 1, jdx - idx - 1);
                // A path that begins with a single '/' gets a second one, so after the swap below
                // it starts with two backslashes, for example "/srv/p.db" becomes "\\srv\p.db".
                if ((ProjectFilename[0] == '/') && (ProjectFilename[1] != '/'))
                {
                    ProjectFilename = '/' + ProjectFilename;
                }
                ProjectFilename = ProjectFilename.Replace("/", @"\");
                // Removes the path but keeps "[]", so "rp:[C:\x]guid" becomes "rp:[]guid". Without
                // this, the drive colon would give the segment three ':' parts and parsing would
                // fail.
                hl = hl.Remove(idx + 1, jdx - idx - 1);
            }
            var ipca = hl.Substring(20).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var ipc in ipca)
            {
                var ip = ipc;
                // Only text after a segment's first ';' is taken. If several segments carry one,
                // the last segment wins.
                if (ipc.IndexOf(';') >= 0)
                {
                    ip = ipc.Substring(0, ipc.IndexOf(';'));
                    Parameters = ipc.Substring(ipc.IndexOf(';') + 1);
                }
                // RemoveEmptyEntries makes "sn:" produce one part, so a segment without a value
                // fails the count check.
                var e = ip.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (e.Count() == 2)
                {
                    switch (e[0].ToLower())
                    {
                        case "en":
                            // The engine segment adds a default type as a placeholder. Setting the
                            // value to "[" makes Substring(2) below throw, so Guid.Empty is added
                            // and the two lists stay the same length.
                            NodeTypeList.Add(default(NFDomainObjectType));
                            EnginePostfix = e[1];
                            e[1] = "[";
                            break;

                        case "rp":
                            NodeTypeList.Add(NFDomainObjectType.Repository);
                            break;

                        case "pj":
                            NodeTypeList.Add(NFDomainObjectType.Project);
                            break;

                        case "sn":
                            NodeTypeList.Add(NFDomainObjectType.StructureNode);
                            break;

                        case "rc":
                            NodeTypeList.Add(NFDomainObjectType.RelationColumn);
                            break;

                        case "li":
                            NodeTypeList.Add(NFDomainObjectType.ListItem);
                            break;

                        case "an":
                            NodeTypeList.Add(NFDomainObjectType.Annotation);
                            break;

                        case "ac":
                            NodeTypeList.Add(NFDomainObjectType.AuthorizationContext);
                            break;

                        case "dc":
                            NodeTypeList.Add(NFDomainObjectType.Document);
                            break;

                        case "fi":
                            NodeTypeList.Add(NFDomainObjectType.Attachment);
                            break;

                        default:
                            return false;
                    }
                    try
                    {
                        // A bracketed value looks like "[]guid", so Substring(2) skips the emptied
                        // brackets. If that GUID is bad, Guid.Empty is stored instead of failing
                        // the whole parse.
                        if (!e[1].StartsWith("["))
                        {
                            NodeGuidList.Add(new Guid(e[1]));
                        }
                        else
                        {
                            try
                            {
                                NodeGuidList.Add(new Guid(e[1].Substring(2)));
                            }
                            catch
                            {
                                NodeGuidList.Add(Guid.Empty);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            // Success needs at least two entries, for example rp and pj. A lone "rp:guid" returns
            // false even when it parsed.
            return (NodeTypeList.Count > 1) && (NodeTypeList.Count == NodeGuidList.Count);
        }

        /// <summary>
        /// Returns an empty string for a foreign prefix. Otherwise it walks each ':' and treats the
        /// two characters before it, lowercased, as the segment key. The engine postfix is replaced
        /// only when a non-blank one is given. The repository segment is rewritten in
        /// NewRepository's own form only when a GUID follows it. Other ids are swapped only when
        /// the map contains them, and unmapped ids stay as they are.
        /// </summary>
        public static string RefreshGuidsInHyperlink(string Hyperlink,
                                                     string NewEnginePostfix,
                                                     NFRepository NewRepository,
                                                     Dictionary<Guid, Guid> OldNewGuidMap)
        {
            if (!Hyperlink.ToLower().StartsWith(@"elvobex://localhost/"))
            {
                return string.Empty;
            }
            var result = new System.Text.StringBuilder(Hyperlink);
            var idx = result.ToString().IndexOf(":", StringComparison.InvariantCultureIgnoreCase);
            while (idx > 1)
            {
                // The "elvobex:" scheme colon reads as key "or" and matches no case.
                var v = result.ToString().Substring(idx - 2, 2).ToLower();
                switch (v)
                {
                    case "en":
                        if (!string.IsNullOrWhiteSpace(NewEnginePostfix))
                        {
                            // The postfix is the text between the colon and the next '/'. If no
                            // '/' follows, jdx is -1 and nothing is replaced.
                            var jdx = result.ToString().IndexOf("/", idx + 1, StringComparison.InvariantCultureIgnoreCase);
                            if (jdx > idx)
                            {
                                result.Remove(idx + 1, jdx - idx - 1);
                                result.Insert(idx + 1, NewEnginePostfix);
                            }
                        }
                        break;

                    case "rp":
                        if(result.ToString().Substring(idx + 1).StartsWith("["))
                        {
                            // For "rp:[path]guid" the GUID is the 36 characters after ']'.
                            var jdx = result.ToString().IndexOf("]", idx + 2, StringComparison.InvariantCultureIgnoreCase);
                            if (jdx > idx + 1)
                            {
                                if(Guid.TryParse(result.ToString().Substring(jdx + 1, 36), out Guid v2))
                                {
                                    // This removes everything from '[' through ']' plus the GUID.
                                    // For example, with the colon at 10 and ']' at 20, '[' sits at
                                    // 11, so the count is 10 bracket characters plus 36, which
                                    // equals 20-10+36=46.
                                    result.Remove(idx + 1, jdx - idx + 36);
                                    if(NewRepository.SingleProjectFile)
                                    {
                                        var cs = NewRepository.ConnectionStringRepository;
                                        cs = cs.Replace("\\", "///");
                                        result.Insert(idx + 1, $"[{cs}]{NewRepository.Id}");
                                    }
                                    else
                                    {
                                        result.Insert(idx + 1, NewRepository.Id.ToString());
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In the plain form a 36-character GUID string follows the colon
                            // directly.
                            if (Guid.TryParse(result.ToString().Substring(idx + 1, 36), out Guid v2))
                            {
                                result.Remove(idx + 1, 36);
                                if (NewRepository.SingleProjectFile)
                                {
                                    var cs = NewRepository.ConnectionStringRepository;
                                    cs = cs.Replace("\\", "///");
                                    result.Insert(idx + 1, $"[{cs}]{NewRepository.Id}");
                                }
                                else
                                {
                                    result.Insert(idx + 1, NewRepository.Id.ToString());
                                }
                            }
                        }
                        break;

                    case "pj":
                    case "sn":
                    case "rc":
                    case "li":
                    case "an":
                    case "ac":
                    case "dc":
                    case "fi":
                        // For example, "sn:<old>" becomes "sn:<new>" when the map holds old; pj
                        // and the other keys are handled the same way.
                        if (Guid.TryParse(result.ToString().Substring(idx + 1, 36), out Guid oldId))
                        {
                            if(OldNewGuidMap.ContainsKey(oldId))
                            {
                                result.Remove(idx + 1, 36);
                                result.Insert(idx + 1, OldNewGuidMap[oldId].ToString());
                            }
                        }
                        break;
                }
                // The search resumes after the current colon, so text inserted at idx+1 is scanned
                // next.
                idx = result.ToString().IndexOf(":", idx + 1, StringComparison.InvariantCultureIgnoreCase);
            }
            return result.ToString();
        }

        /// <summary>
        /// A single node gives a bare anchor. Several nodes give one paragraph-wrapped anchor each,
        /// and an empty list gives an empty string. Titles of nodes other than the project are
        /// shown as "ProjectTitle - NodeTitle" and HTML-encoded through WebUtil.
        /// </summary>
        public static string ConvertToHtml(NFRepository Repository,
                                           NFProject Project,
                                           IList<NFNode> Nodes)
        {
            var Result = "";

            if (Nodes.Count == 1)
            {
                if (Nodes[0] is NFProject)
                {
                    Result = "<a href=\"" + GetHyperlink(Repository, Nodes[0]) + "\">" + WebUtil.HtmlEncode(Nodes[0].Title) + "</a>";
                }
                else
                {
                    Result = "<a href=\"" + GetHyperlink(Repository, Nodes[0]) + "\">" + WebUtil.HtmlEncode(Project.Title + " - " + Nodes[0].Title) + "</a>";
                }
            }
            else
            {
                foreach (var node in Nodes)
                {
                    if (node is NFProject)
                    {
                        Result += "<p>";
                        var t = "<a href=\"" + GetHyperlink(Repository, node) + "\">" + WebUtil.HtmlEncode(node.Title) + "</a>";
                        Result += t;
                        Result += "</p>";
                    }
                    else
                    {
                        Result += "<p>";
                        var t = "<a href=\"" + GetHyperlink(Repository, node) + "\">" + WebUtil.HtmlEncode(Project.Title + " - " + node.Title) + "</a>";
                        Result += t;
                        Result += "</p>";
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// RtfHead opens an outer group, and each node opens its own nested group with RtfHead
        /// again. Each nested group holds a HYPERLINK field whose visible text uses colour 1 and
        /// underline. RtfTail closes each group, and the last RtfTail closes the outer one. An
        /// empty list yields the head plus "}".
        /// </summary>
        public static string ConvertToRtf(NFRepository Repository,
                                          NFProject Project,
                                          IList<NFNode> Nodes)
        {
            // The colour table's entry 1 is pure blue, which \cf1 in each field result refers to.
            // \fs24 sets 24 half-points, that is 12 point.
            const string RtfHead = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\colortbl ;\red0\green0\blue255;}\uc1\pard\fs24";
            const string RtfTail = @"}";
            var Result = RtfHead;
            var idx = 0;
            foreach (var node in Nodes)
            {
                if (node is NFProject)
                {
                    Result += RtfHead;

                    var t = "{\\field{\\*\\fldinst{HYPERLINK \"" + MaskRtf(GetHyperlink(Repository, node)) + "\"}}{\\fldrslt{\\cf1\\ul " +
                            MaskRtf(node.Title) +
                            "}}}";
                    Result += t;

                    Result += RtfTail;

                    idx += 1;
                    // idx counts the nodes emitted so far, so "\par" separates entries and none
                    // follows the last.
                    if (idx < Nodes.Count)
                    {
                        Result += @"\par";
                    }
                }
                else
                {
                    Result += RtfHead;

                    var t = "{\\field{\\*\\fldinst{HYPERLINK \"" + MaskRtf(GetHyperlink(Repository, node)) + "\"}}{\\fldrslt{\\cf1\\ul " +
                            MaskRtf(Project.Title + " - " + node.Title) +
                            "}}}";
                    Result += t;

                    Result += RtfTail;

                    idx += 1;
                    if (idx < Nodes.Count)
                    {
                        Result += @"\par";
                    }
                }
            }
            Result += RtfTail;
            return Result;
        }

        public static string RemoveAllHyperlinks(string Text)
        {
            var result = System.Text.RegularExpressions.Regex.Replace(Text,
                                                                      @"<elvobex://.*?>",
                                                                      "",
                                                                      System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return result;
        }

        /// <summary>
        /// Backslashes are escaped first so that the backslashes added for braces are not doubled.
        /// For example, "a\{b}" becomes "a\\\{b\}".
        /// </summary>
        private static string MaskRtf(string Source)
        {
            return
                Source.Replace(@"\", @"\\").Replace(@"{", @"\{").Replace(@"}", @"\}");
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}

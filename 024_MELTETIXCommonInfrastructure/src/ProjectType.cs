/*
 * Project kinds, numbered implicitly from 0 (Standard) to 6.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ProjectType
    {
        Standard,
        EFiles,
        Extensions,
        Queries,
        Template,
        TextTemplates,
        SubjectPrincipalMappings
    }
}

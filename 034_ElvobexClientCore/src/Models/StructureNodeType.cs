namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// Kind of a structure node, stored in its LogicalType; the structure checks of StructureNodeModel say which kind may be placed under which.
    /// </summary>
    public enum StructureNodeType
    {
        Default = 0,
        ProfileLibrary,
        CompanyProfiles,
        CompanyProfile,
        SharedProfile,
        CommissionOrderGroup,
        CommissionOrder,
        Catalog_Defaultvalues,
        Catalog_Values,
        Catalog_ValueGroup,
        Catalog_ValueList,
        Catalog_ValueSet,
        Catalog_Value,
        Catalog_Sections,
        Catalog_SectionGroup,
        Catalog_Section,
        Catalog_HeaderFooterDesigner,
        Catalog_HeaderFooterGroup,
        Catalog_HeaderFooter
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Logical kinds of domain objects, kept as numbers in their LogicalType. 0 is the plain kind of
    /// each object (an annotation, a list item), so the range ListItem..Note takes in plain list items.
    /// </summary>
    public enum NFLogicalType
    {
        Annotation = 0,
        ListItem = 0,
        Note = 1,
        DataListKlasse = 20,
        DataList = 21,
        DataListColumn = 22,
        ConditionConnector = 30,
        ImportParameterSet = 40,
        ImportParameter = 41,
        ControlAndProtocol = 50,
        FileSystemFolder = 60,
        DbTable = 70,
        DbConnectionFilter = 71,
        NFPositionGroup = 80,
        NFGuideline01 = 81,
        NFAufgabe = 82,
        NFSprechtag = 83,
        FirstLevelTag = 90,
        SecondLevelTag = 91
    }
}

///////////////////////////////////////////////////////////////////////////////
// $Workfile: NFStringMapItem.cs $ $Revision: 3 $ $Date: 23.02.09 12:18 $ 
///////////////////////////////////////////////////////////////////////////////
using System;

///////////////////////////////////////////////////////////////////////////////
namespace Elvobex.Common
{
/// <summary>
/// String->string map item.
/// </summary>
[Serializable]
public class NFStringMapItem
    {
    /// <summary>
    /// Constructor.
    /// </summary>
    public
        NFStringMapItem()
        {
        // Key and Value both start as "" rather than null.
        Key = "";

        Value = "";
        }


    /// <summary>
    /// Key.
    /// </summary>
    public string
        Key
        {
        get
            {
            return str_Key;
            }

        set
            {
            // The key is stored exactly as given, with no trimming or case folding. So "A" and "a"
            // are different keys as far as this item is concerned, and null can be assigned after
            // construction.
            str_Key = value;
            }
        }
    private
        string str_Key;

        
    /// <summary>
    /// Value.
    /// </summary>
    public string
        Value
        {
        get
            {
            return str_Value;
            }

        set
            {
            // The value is stored unchanged, and null can be assigned here. Only the constructor
            // ensures an empty string at the start.
            str_Value = value;
            }
        }
    private
        string str_Value;
    }
}
///////////////////////////////////////////////////////////////////////////////
// <EOF>

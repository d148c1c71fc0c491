///////////////////////////////////////////////////////////////////////////////
// $Workfile: NFIntToStringMapItem.cs $ $Revision: 3 $ $Date: 23.02.09 12:18 $ 
///////////////////////////////////////////////////////////////////////////////
using System;

///////////////////////////////////////////////////////////////////////////////
namespace Elvobex.Common
{
/// <summary>
/// Integer->string map item.
/// </summary>
[Serializable]
public class NFIntToStringMapItem
    {
    /// <summary>
    /// Constructor.
    /// </summary>
    public
        NFIntToStringMapItem()
        {
        // A new item maps key 0 to an empty string.
        Key = 0;
        Value = "";
        }

    /// <summary>
    /// Key.
    /// </summary>
    public int
        Key
        {
        get
            {
            return int_Key;
            }

        set
            {
            // The item does not check whether another item already uses the same key. Any int,
            // including 0 or a negative value, is accepted.
            int_Key = value;
            }
        }
    private
        int int_Key;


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
            // Null can be assigned here. Only the constructor guarantees a non-null starting
            // value.
            str_Value = value;
            }
        }
    private
        string str_Value;
    }
}
///////////////////////////////////////////////////////////////////////////////
// <EOF>

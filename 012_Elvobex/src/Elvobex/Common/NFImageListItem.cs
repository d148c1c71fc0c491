///////////////////////////////////////////////////////////////////////////////
// $Workfile: NFImageListItem.cs $ $Revision: 2 $ $Date: 23.02.09 12:18 $ 
///////////////////////////////////////////////////////////////////////////////
using System;

///////////////////////////////////////////////////////////////////////////////
namespace Elvobex.Common
{
/// <summary>
/// Image list item.
/// </summary>
[Serializable]
public class NFImageListItem
    {
    /// <summary>
    /// Constructor.
    /// </summary>
    public
        NFImageListItem()
        {
        // Image starts as a zero-length array rather than null, so Image.Length is 0 on a new
        // item.
        Image = new byte[0];

        // String1 and String2 both start as "", and Number starts at 0.
        String1 = "";

        String2 = "";

        Number = 0;

        // The property is named Guid and has type Guid. In this case C# resolves Guid.Empty to the
        // static System.Guid.Empty, not to a member of the property value.
        Guid = Guid.Empty;
        }


    /// <summary>
    /// Image.
    /// </summary>
    public byte[]
        Image
        {
        get
            {
            // Returns the stored array itself, not a copy. Changing its bytes changes this item's
            // image.
            return byts_Image;
            }

        set
            {
            // Stores the caller's array reference. Later changes the caller makes to that array
            // show up in Image.
            byts_Image = value;
            }
        }
    private
        byte[] byts_Image;


    /// <summary>
    /// String1.
    /// </summary>
    public string
        String1
        {
        get
            {
            return str_String1;
            }

        set
            {
            str_String1 = value;
            }
        }
    private
        string str_String1;


    /// <summary>
    /// String2.
    /// </summary>
    public string
        String2
        {
        get
            {
            return str_String2;
            }

        set
            {
            str_String2 = value;
            }
        }
    private
        string str_String2;


    /// <summary>
    /// Number.
    /// </summary>
    public int
        Number
        {
        get
            {
            return int_Number;
            }

        set
            {
            int_Number = value;
            }
        }
    private
        int int_Number;


    /// <summary>
    /// Guid.
    /// </summary>
    public Guid
        Guid
        {
        get
            {
            return guid_Guid;
            }

        set
            {
            guid_Guid = value;
            }
        }
    private
        Guid guid_Guid;
    }
}
///////////////////////////////////////////////////////////////////////////////
// <EOF>

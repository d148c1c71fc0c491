///////////////////////////////////////////////////////////////////////////////
// $Workfile: NFColorARgb.cs $ $Revision: 8 $ $Date: 23.02.09 12:18 $ 
///////////////////////////////////////////////////////////////////////////////
using System;

///////////////////////////////////////////////////////////////////////////////
namespace Elvobex.Common
{
/// <summary>
/// Argb color.
/// </summary>
[Serializable]
public class NFColorARgb
    {
    /// <summary>
    /// Constructor.
    /// </summary>
    public
        NFColorARgb()
        {
        // The parameterless constructor gives opaque black. Alpha is 255 and the red, green and
        // blue channels are all 0.
        ColorA = 255;
        ColorR = 0;
        ColorG = 0;
        ColorB = 0;
        }

    /// <summary>
    /// Takes only the three color channels and always sets alpha to 255, so the color is fully
    /// opaque. For example, (255, 0, 0) gives ColorA 255, ColorR 255, ColorG 0, ColorB 0.
    /// </summary>
    public
        NFColorARgb
		    (
		    int colorR,
		    int colorG,
		    int colorB
            )
            {
            ColorA = 255;
            ColorR = colorR;
            ColorG = colorG;
            ColorB = colorB;
            }


    /// <summary>
    /// Alpha comes first, then red, green and blue. A four-argument call therefore reads its first
    /// int as alpha, while the three-argument overload reads its first int as red.
    /// </summary>
    public
        NFColorARgb
		    (
            int colorA,
		    int colorR,
		    int colorG,
		    int colorB
            )
            {
            ColorA = colorA;
            ColorR = colorR;
            ColorG = colorG;
            ColorB = colorB;
            }


    /// <summary>
    /// Alpha value.
	/// </summary>
    public int
        ColorA
        {
        get
            {
            return int_ColorA;
            }

        set
            {
            // The value is stored as given, with no clamping to 0..255. The red, green and blue
            // setters behave the same way, so a value such as 300 or -1 is kept unchanged.
            int_ColorA = value;
            }
        }
    /// <summary>
    /// Because the class is [Serializable], its private backing fields are what gets serialized.
    /// Renaming a field therefore changes the serialized form.
    /// </summary>
    private
        int int_ColorA;


    /// <summary>
    /// Red value.
	/// </summary>
    public int
        ColorR
        {
        get
            {
            return int_ColorR;
            }

        set
            {
            int_ColorR = value;
            }
        }
    private
        int int_ColorR;


    /// <summary>
    /// Green value.
	/// </summary>
    public int
        ColorG
        {
        get
            {
            return int_ColorG;
            }

        set
            {
            int_ColorG = value;
            }
        }
    private
        int int_ColorG;


    /// <summary>
    /// Blue value.
	/// </summary>
    public int
        ColorB
        {
        get
            {
            return int_ColorB;
            }

        set
            {
            int_ColorB = value;
            }
        }
    private
        int int_ColorB;
    }
}
///////////////////////////////////////////////////////////////////////////////
// <EOF>

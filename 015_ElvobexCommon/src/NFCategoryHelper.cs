using System.ComponentModel.DataAnnotations;

namespace Elvobex.Common {
    /// <summary>This NFCategoryHelper is a helper class which can be used from WPF templates or styles.</summary>
    public class NFCategoryHelper {
        /// <summary>Returns the string representation of the NFCategoryHelper.</summary>
        /// <returns>The string representation of the NFCategoryHelper.</returns>
        public override string ToString() {
            // Returns the type name only; the class carries no state to show.
            return base.ToString();
        }
    }
}

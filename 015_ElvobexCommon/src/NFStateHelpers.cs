/*
 * Maps NFEntityState values onto Entity Framework's EntityState through one static switch.
 */
using System.Data.Entity;

namespace Elvobex.Common {
    public class NFStateHelpers {
        public static EntityState GetEFState(NFEntityState State) {
            switch (State) {
                case NFEntityState.Added: return EntityState.Added;
                case NFEntityState.Deleted: return EntityState.Deleted;
                case NFEntityState.Modified: return EntityState.Modified;
                case NFEntityState.Unchanged: return EntityState.Unchanged;
                // Populated, and any value not listed above, maps to Unchanged.
                case NFEntityState.Populated: return EntityState.Unchanged;
                default: return EntityState.Unchanged;
            }
        }

        public override string ToString() {
            return base.ToString();
        }
    }
}

/*
 * States a license code can have; Unknown is the default value and the parse fallback.
 */
using Library;

namespace License {
    public enum DBStates {
        Unknown,
        Free,
        Activated,
        Updated,
        Locked,
        Expired
    }

}

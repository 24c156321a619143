/*
 * Coarse license states, simpler than DBStates, with an Error value in place of the database
 * detail.
 */
namespace License {

    public enum States {
        Free,
        Activated,
        Error
    }
}

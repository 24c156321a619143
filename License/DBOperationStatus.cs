/*
 * Outcome codes for a database-side license operation, with IsOk as the default value.
 */
namespace License {

    public enum DBOperationStatus {
        IsOk,
        eAlreadyActivated,
        eInvalidCode,
        eDBOperationError
    }

}

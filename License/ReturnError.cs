/*
 * Exceptions for failed license returns; all derive from ReturnError so a caller can catch every
 * return failure with one handler.
 */
using System;

namespace License {

    public class ReturnError : Exception {

        public ReturnError() {
        }
    }

    public class ReturnNotActiveCode : ReturnError {

        public ReturnNotActiveCode() {
        }
    }

    public class CannotReturnTestLicense : ReturnError {

        public CannotReturnTestLicense() {
        }
    }

    public class CannotReturnUnknownCode : ReturnError {

        public CannotReturnUnknownCode() {
        }
    }
}

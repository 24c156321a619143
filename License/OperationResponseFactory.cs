/*
 * Turns a server reply string into a typed OperationResponse. The reply is first checked for an
 * error prefix, whose payload names an exception type to rebuild; otherwise it is split into
 * sections on RESPSEPARATOR and fields on VALSEPARATOR, and the first field of the first section
 * selects the response kind and how later sections are read. Empty or unrecognized replies become
 * NullResponse.
 */
using Library;
using System;

namespace License {
    public class OperationResponseFactory {

        public static OperationResponse Create (string txt) {
            if (txt.Length == 0) return new NullResponse();

            // The first three characters hold the kind code; the error type name starts at index
            // 4, after one separator character.
            if (txt.Substring(0, 3).Equals(ErrorResponse.Hash())) {
                string error = txt.Substring(4);
                ActivationError errorException;
                // Some exception names map to fixed errors: a MySQL exception means the database
                // is not running, and a missing file is treated like a connection failure.
                if (error.Equals("MySql.Data.MySqlClient.MySqlException")) errorException = new DBIsNotRuningError();
                else if (error.Equals("License.ConectionError")) errorException = new ConectionError();
                else if (error.Equals("System.IO.FileNotFoundException")) errorException = new ConectionError();
                else {
                    // Any other name is resolved by reflection, and a type that does not derive
                    // from ActivationError is rejected with InvalidCastException before an
                    // instance is created.
                    Type t = Type.GetType(error);
                    if (t != null && !typeof(ActivationError).IsAssignableFrom(t)) throw new InvalidCastException();
                    errorException = (ActivationError)Activator.CreateInstance(t);
                }

                ErrorResponse response = new ErrorResponse(errorException);
                return response;
            }

            string[] content, fields, stateparts;
            string state;
            CheckResponse _checkResponse;
            ActivationResponse _activatedResponse;
            FindResponse _findResponse;

            content = txt.Split(OperationResponse.RESPSEPARATOR);
            fields = content[0].Split(OperationResponse.VALSEPARATOR);
            if (fields[0].Equals(CheckResponse.Hash())) {
                stateparts = content[1].Split(OperationResponse.VALSEPARATOR);
                // The state is the second field of the second section, matched by name through
                // encodeState.
                state = stateparts[1];
                _checkResponse = new CheckResponse();
                _checkResponse._state = encodeState(state);
                // The activation date, when sent, is the third section: "AD:" and a timestamp.
                if (content.Length > 2 && content[2].StartsWith(CheckResponse.ActivationDate() + OperationResponse.VALSEPARATOR)) {
                    _checkResponse._firstActivation = new TimeStamp(content[2].Substring(CheckResponse.ActivationDate().Length + 1)).AsDate();
                }
                return _checkResponse;
            }
            if (fields[0].Equals(ActivationResponse.Hash())) {
                _activatedResponse = new ActivationResponse();
                if (content.Length > 1) {
                    string[] contentParts = content[1].Split(OperationResponse.VALSEPARATOR);
                    // Only a second section that starts with the date label carries a first
                    // activation date; the label and its separator are stripped and the rest
                    // parsed as a TimeStamp.
                    if (contentParts[0].Equals(ActivationResponse.DateLabel())) {
                        content[1] = content[1].Replace(ActivationResponse.DateLabel() + OperationResponse.VALSEPARATOR, "");
                        _activatedResponse.FirstActivation = new TimeStamp(content[1]).AsDate();
                    }
                }
                return _activatedResponse;
            }
            if (fields[0].Equals(ReturnResponse.Hash())) {
                return new ReturnResponse();
            }
            if (fields[0].Equals(FindResponse.Hash())) {
                _findResponse = new FindResponse();
                // Each field of the second section becomes one found code; a missing or empty
                // section leaves the list empty.
                if (content.Length > 1 && !UI_String.IsEmpty(content[1])) {
                    string[] contentList = content[1].Split(OperationResponse.VALSEPARATOR);
                    foreach (string s in contentList) {
                        _findResponse.Codes.Add(s);
                    }
                }
                return _findResponse;
            }
            if (fields[0].Equals(LockResponse.Hash())) {
                return new LockResponse();
            }

            // Kinds not recognized above get NullResponse.
            return new NullResponse();

        }

        /// <summary>
        /// Matches the exact, case-sensitive enum name; any other text, including "Unknown",
        /// returns Unknown.
        /// </summary>
        static DBStates encodeState(string txt) {
            if (txt.Equals(DBStates.Free.ToString())) return DBStates.Free;
            if (txt.Equals(DBStates.Activated.ToString())) return DBStates.Activated;
            if (txt.Equals(DBStates.Locked.ToString())) return DBStates.Locked;
            if (txt.Equals(DBStates.Updated.ToString())) return DBStates.Updated;
            if (txt.Equals(DBStates.Expired.ToString())) return DBStates.Expired;
            return DBStates.Unknown;
        }
    }
}

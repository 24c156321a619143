/*
 * Request to return a license code, optionally for a given PCID, identified by the kind code R
 * from GetHash.
 */
namespace License {
    public class ReturnRequest : OperationRequest {

        public ReturnRequest() {
        }

        public ReturnRequest(string code):
            base (code) {
        }

        public ReturnRequest(string code, string PCID):
            base (code, PCID) {
        }

        public override string GetHash() {
            return "R";
        }
    }
}

/*
 * Checks the semicolon-separated text that requests and responses produce through ToString, and
 * that OperationRequestFactory.Create and OperationResponseFactory.Create parse it back into the
 * same types and values. The tests also pin what unknown, short or malformed text becomes:
 * NullRequest, NullResponse or a mapped exception.
 */
using System;
using License;
using Xunit;

namespace Tests
{
    public class WireTests
    {
        [Fact]
        public void RequestsGoOutAndComeBack()
        {
            ActivationRequest activation = new ActivationRequest("CODE", "PC") { host = "host" };
            // A request is a type letter followed by the code, the PC and the host, each ended by
            // a semicolon.
            Assert.Equal("A;CODE;PC;host;", activation.ToString());
            ActivationRequest a = Assert.IsType<ActivationRequest>(OperationRequestFactory.Create(activation.ToString()));
            Assert.Equal("CODE", a.code.ToString());
            Assert.Equal("PC", a.PC);
            Assert.Equal("host", a.host);

            // With no PC or host, those fields stay empty, yet the factory still parses the text
            // back.
            Assert.Equal("C;CODE;;", new CheckRequest("CODE").ToString());
            Assert.Equal("CODE", Assert.IsType<CheckRequest>(OperationRequestFactory.Create("C;CODE;;")).code.ToString());
            Assert.Equal("PC", Assert.IsType<LockRequest>(OperationRequestFactory.Create(new LockRequest("CODE", "PC").ToString())).PC);
            Assert.Equal("PC", Assert.IsType<ReturnRequest>(OperationRequestFactory.Create(new ReturnRequest("CODE", "PC").ToString())).PC);
        }

        [Fact]
        public void UnknownOrShortRequestsAreNull()
        {
            Assert.IsType<NullRequest>(OperationRequestFactory.Create(""));
            // Text with too few fields, or with an unknown leading letter such as F, yields
            // NullRequest rather than an exception.
            Assert.IsType<NullRequest>(OperationRequestFactory.Create("A;CODE"));
            Assert.IsType<NullRequest>(OperationRequestFactory.Create("F;CODE;PC;"));
        }

        [Fact]
        public void ResponsesGoOutAndComeBack()
        {
            CheckResponse check = new CheckResponse { _state = DBStates.Activated };
            // Without a first-activation date, the AD field is left out entirely.
            Assert.Equal("Check;State:Activated", check.ToString());
            Assert.Equal(DBStates.Activated, Assert.IsType<CheckResponse>(OperationResponseFactory.Create(check.ToString()))._state);
            DateTime date = new DateTime(2026, 1, 2, 13, 4, 5);
            check._firstActivation = date;
            // Dates are written as yyyy-MM-dd HH:mm:ss, so 13:04:05 on 2 January 2026 reads back
            // equal to the original value.
            Assert.Equal("Check;State:Activated;AD:2026-01-02 13:04:05", check.ToString());
            Assert.Equal(date, ((CheckResponse)OperationResponseFactory.Create(check.ToString()))._firstActivation);

            ActivationResponse activation = new ActivationResponse { FirstActivation = date };
            Assert.Equal("Activate;Date:2026-01-02 13:04:05;", activation.ToString());
            Assert.Equal(date, Assert.IsType<ActivationResponse>(OperationResponseFactory.Create(activation.ToString())).FirstActivation);

            Assert.IsType<ReturnResponse>(OperationResponseFactory.Create(new ReturnResponse().ToString()));
            Assert.IsType<LockResponse>(OperationResponseFactory.Create(new LockResponse().ToString()));

            FindResponse find = new FindResponse();
            find.Codes.Add("A");
            find.Codes.Add("B");
            // Codes are joined with colons, and "Find;" with nothing after it parses to an empty
            // list.
            Assert.Equal("Find;A:B", find.ToString());
            Assert.Equal(new[] { "A", "B" }, Assert.IsType<FindResponse>(OperationResponseFactory.Create(find.ToString())).Codes);
            Assert.Empty(Assert.IsType<FindResponse>(OperationResponseFactory.Create("Find;")).Codes);
        }

        [Fact]
        public void CheckStatesAreReadByExactName()
        {
            foreach (DBStates state in Enum.GetValues(typeof(DBStates)))
            {
                // Each enum name round-trips, but matching is case-sensitive: lowercase
                // "activated" falls back to DBStates.Unknown.
                Assert.Equal(state, ((CheckResponse)OperationResponseFactory.Create("Check;State:" + state))._state);
            }
            Assert.Equal(DBStates.Unknown, ((CheckResponse)OperationResponseFactory.Create("Check;State:activated"))._state);
        }

        [Fact]
        public void ErrorRepliesNameTheirException()
        {
            ErrorResponse error = new ErrorResponse(new CodeUnknownError());
            // An error is sent as ERR: followed by the exception's full type name. Setting es on
            // another response, such as FindResponse, produces the same text.
            Assert.Equal("ERR:License.CodeUnknownError", error.ToString());
            Assert.IsType<CodeUnknownError>(Assert.IsType<ErrorResponse>(OperationResponseFactory.Create(error.ToString())).es);
            Assert.Equal("ERR:License.CodeUnknownError", new FindResponse { es = new CodeUnknownError() }.ToString());

            // Some foreign exception names are mapped to license errors: a MySQL exception becomes
            // DBIsNotRuningError and a missing file becomes ConectionError, while a plain
            // System.Exception makes Create throw InvalidCastException.
            Assert.IsType<DBIsNotRuningError>(OperationResponseFactory.Create("ERR:MySql.Data.MySqlClient.MySqlException").es);
            Assert.IsType<ConectionError>(OperationResponseFactory.Create("ERR:System.IO.FileNotFoundException").es);
            Assert.Throws<InvalidCastException>(() => OperationResponseFactory.Create("ERR:System.Exception"));
        }

        [Fact]
        public void EmptyAndUnknownRepliesAreNull()
        {
            Assert.IsType<NullResponse>(OperationResponseFactory.Create(""));
            Assert.IsType<NullResponse>(OperationResponseFactory.Create("Hello;"));
            // Unlike FindResponse, a CheckResponse holding an error throws that error from
            // ToString instead of writing ERR text.
            Assert.Throws<CodeUnknownError>(() => new CheckResponse { es = new CodeUnknownError() }.ToString());
        }
    }
}

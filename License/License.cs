/*
 * Models licence codes and the messages exchanged to activate, check, lock, return or find them. A
 * code string is normalised by Code, then split on '-' by CodeExploded into typed AppComponent
 * pieces (time limit, licence type, application, version, optional module) and checked against a
 * recomputed last part. Requests turn into ';'-separated text or an XML file, and
 * OperationRequestFactory or OperationRequestToXML.Read rebuild them. Responses turn into text
 * through ToString, and for offline use OperationResponseToXML writes them to XML with
 * UI_MD5.GetMD5 hashes that its Read verifies. Failures are signalled by a tree of exception
 * types, and ErrorResponse puts the runtime type name of such an exception into its text.
 */
using System;
using System.Xml;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Library;

namespace License
{
    #region code

    /// <summary>
    /// These are marker exceptions that carry no data, so callers tell failures apart only by type;
    /// catching CodeError covers all four.
    /// </summary>
    public class CodeError : Exception { }
    public class CodeForNoneOfApplicationError : CodeError { }
    public class CodeChecksummError : CodeError { }
    public class CodeTypeError : CodeError { }

    #endregion

    #region Operation Request
    /// <summary>
    /// Base for every request. It holds the normalised Code and the raw PC identifier and turns
    /// into the text hash;code;PC;, where the leading hash is a one-letter type tag supplied by a
    /// subclass. OperationRequestFactory and OperationRequestToXML.Read rely on these tags to
    /// rebuild the right subclass, so each tag must stay unique among the types they recognise.
    /// </summary>
    public class OperationRequest
    {
        /// <summary>
        /// This is a mutable static, so reassigning it changes both the ToString output and the
        /// split in OperationRequestFactory.Create; the sending and reading sides need the same
        /// value.
        /// </summary>
        public static string SEPARATOR = ";";
        protected Code _code;
        protected string _PCID;

        /// <summary>
        /// The code passes through Code's constructor, which strips spaces and tabs, while PCID is
        /// kept exactly as given.
        /// </summary>
        public OperationRequest(string code, string PCID)
        {
            _code = new Code(code);
            _PCID = PCID;
        }

        public OperationRequest(string code)
        {
            _code = new Code(code);
            _PCID = "";
        }

        public OperationRequest()
        {
            _code = new Code("");
            _PCID = "";
        }

        public Code code { get { return _code; } }
        public string PC { get { return _PCID; } }

        /// <summary>
        /// The base tag is empty, so a NullRequest turns into ';code;PC;' and matches no branch in
        /// OperationRequestFactory.Create.
        /// </summary>
        public virtual string GetHash()
        {
            return "";
        }

        public override string ToString()
        {
            // For example, new CheckRequest("AB-CD", "PC1").ToString() gives "C;AB-CD;PC1;". The
            // trailing separator makes Split yield an extra empty element, which the factory
            // tolerates.
            return GetHash() + SEPARATOR + _code.ToString() + SEPARATOR + _PCID + SEPARATOR;
        }

    }

    /// <summary>
    /// This request is tagged "C". When OperationRequestFactory rebuilds it, only the code is kept
    /// and the PC field is dropped.
    /// </summary>
    public class CheckRequest : OperationRequest
    {
        public CheckRequest()
        {            
            _code = new Code("");
            _PCID = "";
        }

        public CheckRequest(string code)
        {
            _code = new Code(code);
            _PCID = "";
        }
        public CheckRequest(string code, string PCID)
        {
            _code = new Code(code);
            _PCID = PCID;
        }

        public override string GetHash()
        {
            return "C";
        }
    }
    #endregion

    #region UpdateError

    /// <summary>
    /// These are marker exceptions for update failures; they carry no message and are told apart
    /// only by type.
    /// </summary>
    public class UpdateError : Exception { }
    public class SelectTheCodeToInsertInDB : UpdateError { }
    public class FailedToUpdate1LicenseWith2Licences : UpdateError { }
    public class FailedToUpdateByEmptyCode : UpdateError { }
    public class FailedToUpdateByInvalidCode : UpdateError { }
    public class FailedToUpdateInvalidLicense : UpdateError { }
    #endregion

    #region ActivationError

    /// <summary>
    /// Base of the activation, connection, database, response and save failures.
    /// ErrorResponse.ToString writes the runtime type name of such an exception, so renaming any
    /// subclass or moving it to another namespace changes the text sent in error responses.
    /// </summary>
    public class ActivationError : Exception { }
    public class EmptyCodeError : ActivationError { }
    public class InvalidCodeError : ActivationError { }

   
    public class ConectionError : ActivationError { }
    public class ConectionTimeOutError : ActivationError { }
    public class ConnectionHaveBeenBroken : ActivationError { }
 
    public class ElevatedPermisionsRequiredError : ActivationError { }
    public class ApplicationNotInstalledError : ActivationError { }
    #endregion

    #region DB Error

    public class CodeHaveBeedActivatedBefore : ActivationError { }
    public class CodeHasBeedUpdated : ActivationError { }
    public class BeforeActivationReturnOldDocError : ActivationError { }
    public class CodeHasBeedLocked : ActivationError { }
    public class UnhandeledRequest : ActivationError { }
    public class LicenseExpiredError : ActivationError { }
    public class CodeUnknownError : ActivationError { }
    public class InvalidPCError : ActivationError { }
    public class DBIsNotRuningError : ActivationError { }
    public class DBOperationError : ActivationError { }
    #endregion
  
    #region Response error

    public class NullResponseError : ActivationError { }

    #endregion

    #region FailedToSaveLicense
    public class FailedToSaveLicense : ActivationError { }
    
    #endregion

    /// <summary>
    /// Common data for responses. es holds a failure to report in place of a result.
    /// OperationResponseToXML.Read fills code and PCID with the hashed values stored in the file,
    /// not the plain ones. RESPSEPARATOR divides sections, and VALSEPARATOR divides a label from
    /// its value or one list item from the next.
    /// </summary>
    public class OperationResponse
    {
        /// <summary>
        /// status exposes this field read-only; OperationResponseToXML writes its text form and
        /// includes it in the checksum.
        /// </summary>
        DBOperationStatus _status;
        public Exception es;
        public string code { get; set; }
        public string PCID { get; set; }
        public DBOperationStatus status { get { return _status; } }
        public const char RESPSEPARATOR = ';';
        public const char VALSEPARATOR = ':';
    }


    /// <summary>
    /// Turns into "Lock;" with no values.
    /// </summary>
    public class LockResponse : OperationResponse
    {
        public override string ToString()
        {
            return Hash() + LockResponse.RESPSEPARATOR;
        }

        public static string Hash()
        {
            return "Lock";
        }
    }
    #region Code Exploder

    /// <summary>
    /// This extension lets any Code yield its application. The string is copied into a new
    /// CodeExploded and parsed from scratch on each call.
    /// </summary>
    public static class CodeExploder
    {
        public static Apka GetApp(this Code code)
        {
            return new CodeExploded( code ).GetApp();
        }
    }
    /// <summary>
    /// Holds a licence code with all spaces and tabs removed; its parts are separated by SEPARATOR.
    /// </summary>
    public class Code
    {
        protected string _code;
        public static string SEPARATOR = "-";
        
        public Code()
        {
            _code = "";
        }
        public Code(Code code)
        {
            _code = code._code;
        }
        /// <summary>
        /// Spaces and tabs are removed anywhere in the string, so "AB CD-EF" becomes "ABCD-EF". A
        /// null argument throws NullReferenceException at the first Replace.
        /// </summary>
        public Code(string code)
        {
            _code = code;
            _code = _code.Replace(" ", "");
            _code = _code.Replace("\t", "");
        }

        public override string ToString()
        {
            return _code;
        }

        /// <summary>
        /// This is only a shape check: the code must be non-empty and split on SEPARATOR into at
        /// least four parts. "A-B-C" fails, while "A-B-C-D" and "A-B-C-D-E" pass; the content is
        /// checked by CodeExploded.IsValid.
        /// </summary>
        public virtual bool IsValid()
        {
            if (_code.Length == 0)
                return false;

            string[] x = _code.Split(SEPARATOR.ToCharArray());

            if (x.Length < 4)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Splits a code into typed components using the layout part0-part1-part2-part3. part1 is the
    /// time limit, part2 packs the licence type, application, version and an optional module, and
    /// part3 is the checksum compared in IsValid.
    /// </summary>
    public class CodeExploded : Code
    {
        public CodeExploded(string theCode) : base(theCode) {}
        
        public CodeExploded(Code theCode): base(theCode) { }

        /// <summary>
        /// Parses lazily on first use and reuses _elems afterwards; it falls back to LicUnknown
        /// when no licence-type component is present.
        /// </summary>
        public LicTypes GetLicType()
        {
            if (_elems == null)
            {
                explode();
            }

            foreach (AppComponent comp in _elems)
            {
                if (comp is LicTypes)
                {
                    return (LicTypes)comp;
                }
            }
            return new LicUnknown();
        }

        /// <summary>
        /// Uses the same lazy parse as GetLicType and defaults to UnlimitedLic when no time
        /// component is present.
        /// </summary>
        public TimeLicComponent GetTime()
        {
            if( _elems == null )
                explode();

            foreach( AppComponent comp in _elems )
            {
                if (comp is TimeLicComponent)
                {
                    return (TimeLicComponent)comp;
                }
            }
            return new UnlimitedLic(); 
        }

        #region Explode string

        /// <summary>
        /// Rebuilds _elems from scratch in a fixed order: index 0 holds part0, 1 the time, 2 the
        /// licence type, 3 the application and 4 the version. Index 5 holds the module when part2
        /// is longer than four characters, and the checksum comes last; GetApp depends on these
        /// indices. For example, part2 "KxVVLG" yields LicCommercial for 'K', the application for
        /// 'x', the version for "VV" and ZWTextileLadiesGrids for "LG". Fewer than four parts, or a
        /// part2 shorter than four characters, makes the indexing throw.
        /// </summary>
        void explode()
        {
            _elems = new List<AppComponent>();

            string[] hashes = _code.Split(SEPARATOR.ToCharArray());
            if (hashes.Length == 0)
            {
                return;
            }

            _elems.Add( new FixedValueAppComponent( hashes[0] ) ); //hash
            _elems.Add( encodeTimeLicense( hashes[1] ) ); //time component

            string appLicHash = hashes[2];
            _elems.Add( explodeLicType( appLicHash[0].ToString() ) ); 
            _elems.Add( explodeApplication( appLicHash[1].ToString() ) ); 
            // The version is the two characters at offsets 2 and 3. Everything from offset 4 on is
            // treated as a single module hash, so modules of one or two letters both fit.
            _elems.Add( explodeVersion( appLicHash.Substring(2, 2) ) ); 
            if( appLicHash.Length > 4 )
                _elems.Add(explodeModule(appLicHash.Substring(4)));

            _elems.Add(new FixedValueAppComponent(hashes[3])); //checksumm
        }

        /// <summary>
        /// Stays null until explode runs. GetLicType and GetTime test it so they parse only once,
        /// while GetApp reparses on every call.
        /// </summary>
        List<AppComponent> _elems;

        /// <summary>
        /// Reparses, then requires an AppName at index 3 and an AppVer at index 4.
        /// explodeApplication and explodeVersion return FixedValueAppComponent for unknown hashes,
        /// which fails these checks and throws a plain Exception.
        /// </summary>
        public Apka GetApp()
        {
            explode();

            if( _elems.Count < 5 )
            {
                throw new Exception("invalid code"); 
            }

            if( !(_elems[3] is AppName) )
            {
                throw new Exception("invalid code"); 
            }

            AppName appname = (AppName)_elems[3];
            
            if( !(_elems[4] is AppVer) )
            {
                throw new Exception("invalid code"); 
            }

            AppVer ver = (AppVer)_elems[4];

            Apka theapp = new Apka( appname, ver);

            // Index 5 is a ModuleComponent only when part2 carried a recognised module. Otherwise
            // it holds the checksum or an unmatched module wrapped in FixedValueAppComponent, and
            // the Apka keeps its default FullModule.
            if( _elems.Count() > 5 )
            {
                if( _elems[5] is ModuleComponent )
                {
                    theapp.SetModule( _elems[5] );                        
                }
            }

            return theapp ;
        }

        #region explode components

        /// <summary>
        /// A lead character accepted by IsDigit means no time limit. Otherwise the characters after
        /// it go to UIMath.HexToDec, and the result becomes the period in days of a TimeBoxedLic.
        /// The matching writer is TimeBoxedLic.GetHash, which uses format X3, so a 365-day period
        /// appears as "16D" after the lead character.
        /// </summary>
        public TimeLicComponent encodeTimeLicense( string hash )
        {
            // UNLIMITED
            if ( IsDigit( hash[0] ) )
            {
                return new UnlimitedLic();
            }

            string timeHash = hash.Substring(1);
            int hexLicense = (int)UIMath.HexToDec(timeHash);

            TimeBoxedLic timelic = new TimeBoxedLic(hexLicense);

            return timelic;
        }

        /// <summary>
        /// The comparisons are strict on both ends, so only '1' to '8' count. This is the same span
        /// UnlimitedLic.GetHash draws from with Next(1, 9).
        /// </summary>
        private bool IsDigit(char sign)
        {
            if (sign > '0' && sign < '9')
                return true;

            return false;
        }

        /// <summary>
        /// Matches the single licence-type letter against each type's GetHash: K gives
        /// LicCommercial, E LicEdu, R LicReseller, T LicTest and C LicTime. Any other letter, such
        /// as 'X', gives LicUnknown.
        /// </summary>
        AppComponent explodeLicType( string hash )
        {
            if( hash.Equals( new LicCommercial().GetHash()))
               return new LicCommercial();
            if( hash.Equals( new LicEdu().GetHash()))
               return new LicEdu();
            if( hash.Equals( new LicReseller().GetHash()))
               return new LicReseller();
            if( hash.Equals( new LicTest().GetHash()))
               return new LicTest();
            if( hash.Equals( new LicTime().GetHash()))
               return new LicTime();
            
            return new LicUnknown();
        }

        /// <summary>
        /// Compares against each application class's own hash. An unmatched letter returns an empty
        /// FixedValueAppComponent, which GetApp rejects because it is not an AppName.
        /// </summary>
        AppComponent explodeApplication( string hash )
        {
            if( hash.Equals( new ZWTraffic().GetHash()))
               return new ZWTraffic();
            if( hash.Equals( new ZWTextile().GetHash()))
               return new ZWTextile();
            if( hash.Equals( new ZWNesting().GetHash()))
               return new ZWNesting();
            if( hash.Equals( new ZWToolbox().GetHash()))
               return new ZWToolbox();
            if( hash.Equals( new ZWMetric().GetHash()))
               return new ZWMetric();
            if( hash.Equals( new ZWGeo().GetHash()))
               return new ZWGeo();
            if( hash.Equals( new ZWDraft().GetHash()))
               return new ZWDraft();
            if( hash.Equals( new ZWDrill().GetHash()))
               return new ZWDrill();
            if( hash.Equals( new ZWBlocks().GetHash()))
               return new ZWBlocks();
            if (hash.Equals(new ZWGroupManager().GetHash()))
                return new ZWGroupManager();
            if (hash.Equals(new ZWBlockManager().GetHash()))
                return new ZWBlockManager();

            return new FixedValueAppComponent();
        }

        /// <summary>
        /// Looks up the two-character version. An unknown value is kept as raw text in a
        /// FixedValueAppComponent, which GetApp rejects because it is not an AppVer.
        /// </summary>
        AppComponent explodeVersion( string hash )
        {
            if( hash.Equals( new Ver2018().GetHash()))
               return new Ver2018();
            
            if( hash.Equals( new Ver2019().GetHash()))
               return new Ver2019();

            if (hash.Equals(new Ver2020().GetHash()))
                return new Ver2020();

            if (hash.Equals(new Ver2021().GetHash()))
                return new Ver2021();
            return new FixedValueAppComponent( hash );
        }

        /// <summary>
        /// Looks up the module among LT, C, P, LG and I, and the first match wins. An unknown hash
        /// is kept raw in a FixedValueAppComponent, so GetApp leaves the module as FullModule.
        /// </summary>
        AppComponent explodeModule( string hash )
        {
            if( hash.Equals( new ZWTrafficLT().GetHash()))
               return new ZWTrafficLT();

            if( hash.Equals( new ZWTextileBase().GetHash()))
               return new ZWTextileBase();
            
            if( hash.Equals( new ZWTextilePlot().GetHash()))
               return new ZWTextilePlot();

            if( hash.Equals( new ZWTextileLadiesGrids().GetHash()))
               return new ZWTextileLadiesGrids();

            if( hash.Equals( new ZWTextileImport().GetHash()))
               return new ZWTextileImport();

            return new FixedValueAppComponent( hash );
        }

        #endregion

        /// <summary>
        /// After the shape check, HashPartCalculator recomputes a value from the whole code, which
        /// must equal the last '-'-separated part. With more than four parts, the compared part is
        /// the final one, not part3.
        /// </summary>
        public override bool IsValid()
        {
            if (!base.IsValid()) return false;

            HashPartCalculator x = new HashPartCalculator(_code);

            string[] tab = _code.Split( SEPARATOR.ToCharArray());

            if (x.GetHash() != tab.Last())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Emptiness is tested before validity so that callers can tell a missing code
        /// (EmptyCodeError) from a malformed or mismatching one (InvalidCodeError).
        /// </summary>
        public void Validate()
        {
            if (_code.Length == 0)
                throw new EmptyCodeError();

            if (!this.IsValid())
                throw new InvalidCodeError();
        }

        #endregion
    }
  
    #endregion

    /// <summary>
    /// This request is tagged "A" and also carries a host, appended as a fourth field:
    /// "A;code;PC;host;". A null host is written as nothing, because string concatenation treats
    /// null as empty.
    /// </summary>
    public class ActivationRequest : OperationRequest
    {
        public string host { get; set; }
        public ActivationRequest( string code, string PCID ) : base( code, PCID ) { }

        public ActivationRequest() : base() { }
       
        public override string GetHash()
        {
            return "A";
        }

        public override string ToString()
        {
            return base.ToString( ) + host + OperationRequest.SEPARATOR;
        }
    }

    #region Apka components - hash components

    /// <summary>
    /// Base of every piece parsed from a code. GetHash returns the text that identifies the piece
    /// inside a code and is empty by default; LicUnknown, ModuleComponent and FullModule inherit
    /// that empty value.
    /// </summary>
    public abstract class AppComponent
    {
        public virtual string GetHash( ) { return ""; }
    }

    public class ZWTrafficLT : ModuleComponent
    {
        public override string ToString()
        {
            return "LT";
        }
        public override string GetHash()
        {
            return "LT";
        }
    }

    #endregion

    #region Operation Request

    /// <summary>
    /// Rebuilds a request from the text produced by OperationRequest.ToString.
    /// </summary>
    public class OperationRequestFactory
    {
        /// <summary>
        /// The text needs at least three ';'-separated fields, or a NullRequest is returned. The
        /// first field picks the type by comparison with a fresh instance's GetHash. For example,
        /// "A;CODE;PC;h;" splits into five fields, so host becomes "h", and "C;CODE;PC;" becomes a
        /// CheckRequest without the PC. Tags with no branch here, such as F or S, also give
        /// NullRequest.
        /// </summary>
        public static OperationRequest Create(string val)
        {
            if (val.Length == 0)
            {
                return new NullRequest(); 
            }

            string[] x = val.Split(OperationRequest.SEPARATOR.ToCharArray());

            if (x.Length < 3)
            {
                return new NullRequest();
            }

            if(x[0].Equals( new ActivationRequest().GetHash() ))
            {
                ActivationRequest ret = new ActivationRequest( x[1], x[2] );
                if (x.Length > 3)
                    ret.host = x[3];

                return ret;
            }

            if(x[0].Equals( new CheckRequest().GetHash() ))
            {
                CheckRequest ret = new CheckRequest( x[1] );
                return ret;
            }

            if(x[0].Equals( new LockRequest().GetHash() ))
            {
                LockRequest ret = new LockRequest( x[1], x[2] );
                return ret;
            }

            if(x[0].Equals( new ReturnRequest().GetHash() ))
            {
                ReturnRequest ret = new ReturnRequest( x[1], x[2] );
                return ret;
            }
            return new NullRequest();
        }

    }
    #endregion

    /// <summary>
    /// Marker base class: GetApp attaches index 5 as the module only when it derives from this
    /// class.
    /// </summary>
    public class ModuleComponent : AppComponent
    {
       
    }

    public class ZWTextileBase : ModuleComponent
    {
        public override string ToString()
        {
            return "Base";
        }
        public override string GetHash()
        {
            return "C";
        }
    }
    public class ZWTextilePlot : ModuleComponent
    {
        public override string ToString()
        {
            return "Plot";
        }
        public override string GetHash()
        {
            return "P";
        }
    }
    public class ZWTextileLadiesGrids : ModuleComponent
    {
        public override string ToString()
        {
            return "LadiesGrids";
        }
        public override string GetHash()
        {
            return "LG";
        }
    }
    public class ZWTextileImport : ModuleComponent
    {
        public override string ToString()
        {
            return "Import";
        }
        public override string GetHash()
        {
            return "I";
        }
    }

    #region Return 

    /// <summary>
    /// Turns into "Return;". OperationResponseToXML.Read accepts it alongside ActivationResponse.
    /// </summary>
    public class ReturnResponse : OperationResponse
    {
        public override string ToString()
        {
            return Hash() + ReturnResponse.RESPSEPARATOR;
        }

        public static string Hash()
        {
            return "Return";
        }


    }
    #endregion

    #region Offline Operations

    /// <summary>
    /// Errors raised while reading or checking offline files: a missing element or field, a
    /// checksum mismatch, or code or PC hashes that do not match.
    /// </summary>
    public class OfflineOperationError : Exception
    {
    }
    public class InvalidOfflineOperationFile : OfflineOperationError
    {
    }
    public class IncompatibleCodeError : OfflineOperationError
    {
    }
    public class IncompatiblePCIDError : OfflineOperationError
    {
    }
    public class CorruptedOfflineOperationFile : OfflineOperationError
    {
    }
    #endregion

    #region Null Response
    /// <summary>
    /// Returned when text or a file does not map to a known request; its empty tag matches nothing.
    /// </summary>
    public class NullRequest : OperationRequest
    {

    }
    #endregion

    #region Lock operation
    /// <summary>
    /// This request is tagged "L", and the factory keeps both its code and its PC.
    /// </summary>
    public class LockRequest : OperationRequest
    {
        public LockRequest() : base() { }
        public LockRequest(string code, string PCID) : base(code, PCID) {}
        public override string GetHash()
        {
            return "L";
        }
    }

    #endregion

    #region Licence Types

    public abstract class LicTypes : AppComponent
    {
    }

    public class LicCommercial : LicTypes
    {
        public override string GetHash()
        {
            return "K";
        }
    }
    public class LicReseller : LicTypes
    {
        public override string GetHash()
        {
            return "R";
        }
    }
    public class LicEdu : LicTypes
    {
        public override string GetHash()
        {
            return "E";
        }
    }

    /// <summary>
    /// Shares the tag "C" with ZWTextileBase, but the two are looked up by separate functions at
    /// different character positions, so they do not clash.
    /// </summary>
    public class LicTime : LicTypes
    {
        int _licPeriod;
        public LicTime()
        {
            _licPeriod = 0;
        }
        public LicTime(int licPeriod)
        {
            _licPeriod = licPeriod;
        }
        public override string GetHash()
        {
            return "C";
        }
    }

    public class LicTest : LicTypes
    {
        public override string GetHash()
        {
            return "T";
        }
    }

    public class LicUnknown : LicTypes
    {
    }

    #endregion

    #region Reset license operation

    /// <summary>
    /// Tagged "S"; it is built from a code only, and its PC stays empty.
    /// </summary>
    public class ResetRequest : OperationRequest
    {
        public ResetRequest(string code) : base(code) { }
        public override string GetHash()
        {
            return "S";
        }
    }
    #endregion

    #region License State

    /// <summary>
    /// ExpiringState inherits true from ActiveState, so an expiring licence still counts as active.
    /// </summary>
    public abstract class LicenseStateComponent : AppComponent 
    {
        public abstract bool IsActive();
    }


    public class UnKnownState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return false;
        }
    }
    public class ExpiredState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return false;
        }
    }
    public class ActiveState : LicenseStateComponent
    {
        public override bool IsActive()
        {
            return true;
        }
    }
    public class ExpiringState : ActiveState
    {

    }


    #endregion

    #region Activation Response Validator

    /// <summary>
    /// Extension checks on a response read from an offline file, whose code and PCID hold the
    /// hashes written by OperationResponseToXML. The plain values passed in are hashed with the
    /// same UI_MD5.GetMD5 before comparison.
    /// </summary>
    public static class ActivationResponseValidator
    {
        /// <summary>
        /// After the code hash matches, a time-boxed code has expired when FirstActivation plus its
        /// period lies before DateTime.Now. With a 30-day period and a first activation 40 days
        /// ago, the sum falls 10 days in the past, so LicenseExpiredError is thrown. Unlimited
        /// codes skip the date test.
        /// </summary>
        public static void ValidateTheCode( this ActivationResponse response, string code )
        {
            string codeHash = UI_MD5.GetMD5( code );

            if( !response.code.Equals(codeHash))
            {
                throw new IncompatibleCodeError();
            }

            CodeExploded codeExploded = new CodeExploded( code );
            TimeLicComponent tlic = codeExploded.GetTime();

            if( tlic is TimeBoxedLic )
            {
                TimeBoxedLic x = (TimeBoxedLic)tlic;

                TimeSpan licPeriod = x.getLicensePeriod();

                if ( response.FirstActivation + licPeriod < DateTime.Now )
                {
                    throw new LicenseExpiredError();
                }
            }

        }
        public static void ValidatePCID( this ActivationResponse response, string PCID ) 
        {
            if(!response.PCID.Equals( UI_MD5.GetMD5(PCID) ))
            {
                throw new IncompatiblePCIDError();
            }       
        }
    }
    #endregion

    #region TimeLicComponent

    public abstract class TimeLicComponent : AppComponent
    {
        
    }

    /// <summary>
    /// A licence limited to _licPeriod days counted from _installDate. _installDate keeps the
    /// default DateTime until SetInstalationDate is called, so ExpirationDate and ToString need
    /// that call first.
    /// </summary>
    public class TimeBoxedLic : TimeLicComponent
    {
        int _licPeriod;
        DateTime _installDate;
        public TimeBoxedLic()
        {
            _licPeriod = 0;
        }
        public TimeBoxedLic( int licPeriod )
        {
            _licPeriod = licPeriod;
        }

        /// <summary>
        /// Formats the expiry date as day-month-year joined by dashes.
        /// </summary>
        public override string ToString()
        {
            return ExpirationDate().ToString("dd-MM-yyyy");
        }

        public DateTime ExpirationDate()
        {
            DateTime expirationDate = _installDate + new TimeSpan( _licPeriod, 0, 0, 0 );
            return expirationDate;
        }

        /// <summary>
        /// The lead value is a random number from 10 to 15, since Next's upper bound is exclusive,
        /// written by UIMath.DecToHex. It is followed by the period in at least three uppercase hex
        /// digits: 365 gives "16D", and 4096 gives four digits, "1000". Successive calls can differ
        /// in the lead character.
        /// </summary>
        public override string GetHash()
        {
            Random rand = new Random();

            int intHash = rand.Next(10, 16);
            string hash = UIMath.DecToHex(intHash, 1);

            hash += _licPeriod.ToString("X3");
            return hash;
        }

        public TimeSpan getLicensePeriod()
        {
            return new TimeSpan(_licPeriod, 0, 0, 0);
        }

        public void SetInstalationDate( DateTime dt )
        {
            _installDate = dt;
        }
    }

    public class UnlimitedLic : TimeLicComponent
    {
        /// <summary>
        /// The lead value is a random number from 1 to 8, the span IsDigit treats as unlimited,
        /// followed by Randomize.calHex(0xFFF), so the result varies between calls.
        /// </summary>
        public override string GetHash()
        {
            Random rand = new Random();

            int intHash = rand.Next(1, 9);
            string hash = UIMath.DecToHex(intHash, 1);

            hash += Randomize.calHex( 0xFFF );
            return hash;
        }
        /// <summary>
        /// Shows "---" where a time-boxed licence would show its expiry date.
        /// </summary>
        public override string ToString()
        {            
            return "---";
        }
    }
    #endregion

    #region FindResponse

    public class FindResponse : OperationResponse
    {
        public List<string> Codes;

        public FindResponse()
        {
            Codes = new List<string>();
        }
        /// <summary>
        /// Without an error, the result is "Find;" followed by the codes joined with ':' and the
        /// trailing ':' trimmed. ["a", "b"] gives "Find;a:b", and an empty list gives "Find;". When
        /// es is set, the ErrorResponse text is returned instead.
        /// </summary>
        public override string ToString()
        {
            string ret;
            if (es == null)
            {
                ret = Hash() + OperationResponse.RESPSEPARATOR;
                foreach (string s in Codes)
                {
                    ret += s + OperationResponse.VALSEPARATOR;
                }
                ret = ret.TrimEnd(OperationResponse.VALSEPARATOR);
            }
            else
            {
                ret = new ErrorResponse(es).ToString();
            }
            return ret;
        }

        public static string Hash()
        {
            return "Find";
        }
    }
    #endregion

    #region Find operation

    /// <summary>
    /// This request is tagged "F".
    /// </summary>
    public class FindRequest : OperationRequest
    {
        public FindRequest()
        {            
            _code = new Code("");
            _PCID = "";
        }
        public FindRequest(string code)
        {
            _code = new Code(code);
            _PCID = "";
        }
        public FindRequest(string code, string PCID)
        {
            _code = new Code(code);
            _PCID = PCID;
        }
        public override string GetHash()
        {
            return "F";
        }
    }
    #endregion

    #region ActivationResponse file

    /// <summary>
    /// Carries the first activation time that ValidateTheCode adds the licence period to.
    /// </summary>
    public class ActivationResponse : OperationResponse
    {
        DateTime _firstActivation;

        public DateTime FirstActivation
        {
            get
            {
                return _firstActivation;
            }
            set
            {
                _firstActivation = value;
            }
        }
        /// <summary>
        /// Produces "Activate;Date:" followed by TimeStamp's text for _firstActivation and a
        /// closing ';'.
        /// </summary>
        public override string ToString()
        {
            return
               Hash() + RESPSEPARATOR +
                    DateLabel() + VALSEPARATOR + new TimeStamp(_firstActivation).ToString() + RESPSEPARATOR;
        } 

        public static string Hash()
        {
            return "Activate";
        }
        public static string DateLabel()
        {
            return "Date";
        }
    }


    #endregion

    #region Offline attached XML 

    /// <summary>
    /// Writes a response as an offline XML file and reads it back. The file holds the response
    /// text, its status, an optional error, hashes of the request's code and PC, and a checksum
    /// over the response text and status that Read recomputes.
    /// </summary>
    public class OperationResponseToXML
    {
        public OperationResponseToXML( OperationResponse response, OperationRequest request, string path )
        {
            _request = request;
            _path = path;
            _response = response;
        }

        OperationRequest _request;
        string _path;

        static string LabResponse() { return "Response"; }
        static string responseLab() { return "val"; }
        static string statusLab() { return "status"; }
        static string CodeLab() { return "CH"; }
        static string PCLab() { return "PH"; }
        static string CheckSummLab() { return "OH"; }
        static string eLab() { return "ES"; }

        /// <summary>
        /// This root element is created by header, and the other writers append to it, so header
        /// must run first.
        /// </summary>
        XmlNode RequestNode;
        OperationResponse _response;

        /// <summary>
        /// Each instance builds a single document that SaveAsXML appends to, so each instance
        /// should be saved only once.
        /// </summary>
        XmlDocument doc = new XmlDocument();

        /// <summary>
        /// The order matters: header creates the root that the next four steps append to, and save
        /// writes last. The result is a Response element containing val, status, an optional ES,
        /// then CH, PH and OH.
        /// </summary>
        public void SaveAsXML( )
        {
            header();
            response(); 
            status();
            err();
            checkSumm();
            save();
        }

        private void response()
        {
            XmlNode theRequest = doc.CreateElement(responseLab());
            // val stores the response's own ToString text, the same string GetOPHash covers.
            theRequest.AppendChild(doc.CreateTextNode(_response.ToString()));
            RequestNode.AppendChild(theRequest);
        }   
        private void status()
        {
            XmlNode theRequest = doc.CreateElement(statusLab());
            theRequest.AppendChild(doc.CreateTextNode( _response.status.ToString() ) );
            RequestNode.AppendChild(theRequest);
        }  
        /// <summary>
        /// ES is written only when an error exists, and Read never looks at it.
        /// </summary>
        private void err()
        {
            XmlNode theRequest = doc.CreateElement(eLab());
            if(_response.es != null )
            {
                theRequest.AppendChild(doc.CreateTextNode(_response.es.ToString()));               
                RequestNode.AppendChild(theRequest);
            }
        }
        /// <summary>
        /// CH and PH are hashes of the request's code text and PC rather than the values
        /// themselves. Read passes these hashes on, and ActivationResponseValidator hashes the
        /// plain values to compare.
        /// </summary>
        private void checkSumm()
        {
            string CHash = UI_MD5.GetMD5(_request.code.ToString() );
            XmlNode theCode = doc.CreateElement(CodeLab());
            theCode.AppendChild(doc.CreateTextNode(CHash));
            RequestNode.AppendChild(theCode);

            string PHash = UI_MD5.GetMD5(_request.PC );
            XmlNode thePC = doc.CreateElement(PCLab());
            thePC.AppendChild(doc.CreateTextNode(PHash));
            RequestNode.AppendChild(thePC);

            string OHash = GetOPHash(_response.ToString(), _response.status.ToString());
            XmlNode theCheckSumm = doc.CreateElement(CheckSummLab());
            theCheckSumm.AppendChild(doc.CreateTextNode(OHash));
            RequestNode.AppendChild(theCheckSumm);
        }

        /// <summary>
        /// The labels are part of the hashed text, so changing them changes every checksum, and
        /// files written with the old labels fail the check in Read.
        /// </summary>
        private static string GetOPHash(string response, string status)
        {
            return UI_MD5.GetMD5(">>response: " + response + ">>status: " + status);
        }

        private void save()
        {
            doc.Save(_path);
        }

        public void header()
        {
            XmlNode hdr = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(hdr);
            RequestNode = doc.CreateElement(LabResponse());
            doc.AppendChild(RequestNode);
        }

        /// <summary>
        /// Walks the direct children of the first Response element; when a name repeats, the last
        /// one wins. All five required fields must be non-empty, while ES is ignored. The response
        /// text goes through OperationResponseFactory. An ErrorResponse is rethrown as its stored
        /// exception. Activation and Return responses receive the CH and PH hashes and must pass
        /// the OH check. Any other type raises NullResponseError.
        /// </summary>
        public static OperationResponse Read( string path )
        {
            XmlDocument file = new XmlDocument();
            file.Load(path);

            XmlNodeList requestNode = file.GetElementsByTagName(LabResponse());
            if (requestNode.Count == 0) throw new InvalidOfflineOperationFile();

            XmlNode adressees = requestNode[0];
            if (adressees.HasChildNodes == false) throw new InvalidOfflineOperationFile();

            XmlNode Node = adressees.FirstChild;
            
            string response = "";
            string code = ""; 
            string status = ""; 
            string PCID = ""; 
            string CheckSumm = "";

            while (Node != null)
            {
                string name = Node.Name;
                string val = Node.InnerText;
                if (name.Equals(responseLab()))
                {
                    response = val;
                }
                else if (name.Equals(CodeLab()))
                {
                    code = val;
                }
                else if (name.Equals(PCLab()))
                {
                    PCID = val;
                }
                else if (name.Equals(statusLab()))
                {
                    status = val;
                }
                else if (name.Equals(CheckSummLab()))
                {
                    CheckSumm = val;
                }          

                Node = Node.NextSibling;
            }

            if (response.Length == 0) throw new InvalidOfflineOperationFile();
            if (status.Length == 0) throw new InvalidOfflineOperationFile();
            if (code.Length == 0) throw new InvalidOfflineOperationFile();
            if (PCID.Length == 0) throw new InvalidOfflineOperationFile();
            if (CheckSumm.Length == 0) throw new InvalidOfflineOperationFile();

            OperationResponse ret = OperationResponseFactory.Create(response);

            if (ret is ErrorResponse)
            { 
                throw ret.es;            
            }

            if (ret is ActivationResponse)
            {
                ActivationResponse x =  (ActivationResponse)ret;

                // These are the CH and PH hashes, which ValidateTheCode and ValidatePCID compare
                // against.
                x.code = code;
                x.PCID = PCID;

                string chash = GetOPHash(response, status);

                if (chash.Equals(CheckSumm) == false)
                {
                    throw new CorruptedOfflineOperationFile();
                }

                return x;
            }           

            if (ret is ReturnResponse)
            {
                ReturnResponse x = (ReturnResponse)ret;

                x.code = code;
                x.PCID = PCID;

                string chash = GetOPHash(response, status);

                if (chash.Equals(CheckSumm) == false)
                {
                    throw new CorruptedOfflineOperationFile();
                }

                return x;
            }                
            
            throw new NullResponseError();
        }
    }

    public static class OperationResponseAsXML
    {
        public static void SaveAsXML(this OperationResponse response,  OperationRequest request, string path )
        {
            new OperationResponseToXML( response, request, path ).SaveAsXML();
        }
    }
    #endregion

    #region OperationRequestToXML
    /// <summary>
    /// Stores a request as a Request element with type, code and id, plus host for activations, and
    /// reads it back.
    /// </summary>
    public static class OperationRequestToXML
    {
        static string LabRequest() { return "Request"; }
        static string LabType() { return "type"; }
        static string LabCode() { return "code"; }
        static string LabID() { return "id"; }
        static string LabHost() { return "host"; }

        public static void SaveAsXML(this OperationRequest request, string path)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode docNode = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(docNode);
            
            XmlNode RequestNode = doc.CreateElement(LabRequest());
            doc.AppendChild(RequestNode);

            XmlNode Type = doc.CreateElement(LabType());            
            Type.AppendChild(doc.CreateTextNode(request.GetHash()));            
            RequestNode.AppendChild(Type);

            XmlNode Lic = doc.CreateElement(LabCode());            
            Lic.AppendChild(doc.CreateTextNode( request.code.ToString() ));            
            RequestNode.AppendChild(Lic);
            
            XmlNode UID = doc.CreateElement(LabID());            
            UID.AppendChild(doc.CreateTextNode(request.PC));            
            RequestNode.AppendChild(UID);

            if (request is ActivationRequest)
            {
                ActivationRequest actReq = (ActivationRequest)request;

                XmlNode host = doc.CreateElement(LabHost());
                host.AppendChild(doc.CreateTextNode(actReq.host));
                RequestNode.AppendChild(host);
            }

            doc.Save(path);
        }

        /// <summary>
        /// type, code and id are required, while a missing host stays empty. Only the activation
        /// tag and ReturnRequest's tag map to requests; check, lock and any other tags give
        /// NullRequest.
        /// </summary>
        public static OperationRequest Read( string path )
        {
            XmlDocument file = new XmlDocument();
            file.Load(path);

            XmlNodeList adr = file.GetElementsByTagName(LabRequest());
            if (adr.Count == 0) throw new InvalidOfflineOperationFile();

            XmlNode adressees = adr[0];
            if (adressees.HasChildNodes == false) throw new InvalidOfflineOperationFile();

            XmlNode Node = adressees.FirstChild;
            
            string type = "";
            string code = ""; 
            string PCID = ""; 
            string host  = "";

            while (Node != null)
            {
                string name = Node.Name;
                string val = Node.InnerText;
                if (name.Equals(LabType()))
                {
                    type = val;
                }
                else if (name.Equals(LabCode()))
                {
                    code = val;
                }
                else if (name.Equals(LabID()))
                {
                    PCID = val;
                }
                else if (name.Equals(LabHost()))
                {
                    host = val;
                }

                Node = Node.NextSibling;
            }

            if (type.Length == 0) throw new InvalidOfflineOperationFile();
            if (code.Length == 0) throw new InvalidOfflineOperationFile();
            if (PCID.Length == 0) throw new InvalidOfflineOperationFile();

            if (type.Equals(new ActivationRequest().GetHash()))
            {
                ActivationRequest ret = new ActivationRequest(code, PCID);
                ret.host = host;
                return ret;
            }

            if (type.Equals(new ReturnRequest().GetHash()))
            {
                return new ReturnRequest(code, PCID);
            }

            return new NullRequest();
        }
    }
    #endregion
}


#region Fixxed value
namespace License
{
    /// <summary>
    /// Wraps text that is kept as-is, such as the first part, the checksum, or an unrecognised
    /// version or module. GetHash returns it unchanged, so the text survives parsing.
    /// </summary>
    public class FixedValueAppComponent : AppComponent  
    {
        string _val;

        public FixedValueAppComponent()
        {
            _val = "";
        }
        public FixedValueAppComponent( string val)
        {
            _val = val;
        }

        public override string GetHash()
        {
            return _val;
        }

    }

    /// <summary>
    /// The default module of an Apka when the code names none; it prints as an empty string.
    /// </summary>
    public class FullModule : ModuleComponent
    {
        public override string ToString()
        {
            return "";
        }
    }
}
#endregion

namespace License
{

    /// <summary>
    /// The result of CodeExploded.GetApp: application, version and module. The copy constructor
    /// shares the component objects rather than cloning them.
    /// </summary>
    public class Apka
    {
        protected AppName _app;
        protected AppVer _ver ;
        protected AppComponent _module;

        public Apka(Apka app)
        {
            _app = app._app;
            _ver = app._ver;
            _module = app._module;
        }
        public Apka(AppName app, AppVer ver)
        {
            _app = app;
            _ver = ver;
            _module = new FullModule();
        }

         public Apka( AppName app, AppVer ver, AppComponent module )
         {
             _app = app;
             _ver = ver;
             _module = module;
         }
         public AppName GetApp()
         {
             return _app;
         }

         public AppVer GetVersion()
         {
             return _ver;
         }

         public AppComponent GetModule()
         {
             return _module;
         }


         /// <summary>
         /// Called by CodeExploded.GetApp to replace the default FullModule with a parsed module.
         /// </summary>
         internal void SetModule(AppComponent appComponent)
         {
             _module = appComponent;
         }
    }

    /// <summary>
    /// Sets es to a bare Exception, so es is non-null for this response.
    /// </summary>
    public class NullResponse : OperationResponse
    {
        public NullResponse()
        {
            es = new Exception();
        }
    }
    public class ErrorResponse : OperationResponse
    {
        public ErrorResponse( Exception error )
        {
            es = error;
        }

        public static string Hash()
        {
            return "ERR";
        }

        /// <summary>
        /// For example, new ErrorResponse(new InvalidCodeError()).ToString() gives
        /// "ERR:License.InvalidCodeError", the namespace-qualified type name. A null error throws
        /// NullReferenceException here.
        /// </summary>
        public override string ToString()
        {
            return Hash() + VALSEPARATOR + es.GetType().ToString();
        }

    }

    public class CheckResponse : OperationResponse
    {
        public DBStates _state;
        /// <summary>
        /// When es is set, it throws es instead of formatting. Otherwise it returns "Check;State:"
        /// and the state, plus ";AD:" and the timestamp only when _firstActivation differs from the
        /// default DateTime, so an unset activation time is left out.
        /// </summary>
        public override string ToString()
        {
            string state = _state.ToString();

            if (es != null)
            {
                throw (es);
            }
            string ret;
            ret = Hash() + RESPSEPARATOR + Label() + VALSEPARATOR + state;            

            if ( ! _firstActivation.Equals( new DateTime() ) )
            {
                ret = ret + RESPSEPARATOR + ActivationDate() + VALSEPARATOR + new TimeStamp(_firstActivation).ToString();
            }

            return ret;
        }
        public DateTime _firstActivation;
        public string Host { get; set; }
        public string HostHash { get; set; }

        public static string Hash()
        {
            return "Check";
        }
        public static string Label()
        {
            return "State";
        }

        public static string ActivationDate()
        {
            return "AD";
        }
    }

    /// <summary>
    /// Defines only the tag "Reset"; ToString is inherited from object.
    /// </summary>
    public class ResetResponse : OperationResponse
    {
        public static string Hash()
        {
            return "Reset";
        }
    }


}

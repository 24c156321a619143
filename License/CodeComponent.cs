/*
 * Wraps a license code string in a CodeExploded and exposes its license type, time part and text;
 * a parameterless instance holds an empty code.
 */
using Library;

namespace License {
    public class CodeComponent : AppComponent {
        private CodeExploded _code;

        public CodeComponent() {
            _code = new CodeExploded("");
        }

        public CodeComponent(string theCode) {
            _code = new CodeExploded(theCode);
        }

        /// <summary>
        /// Checks validity first so an invalid or empty code yields LicUnknown.
        /// </summary>
        public LicTypes GetLicType() {
            if (!_code.IsValid()) return new LicUnknown();
            return _code.GetLicType();
        }

        /// <summary>
        /// Delegates without the validity check that GetLicType makes.
        /// </summary>
        public TimeLicComponent GetTime() {
            return _code.GetTime();
        }

        public override string ToString() {
            return _code.ToString();
        }
    }
}

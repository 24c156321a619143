/*
 * Defines the product names and product versions as small classes deriving from AppComponent, each
 * giving a display name through ToString and a short code through GetHash. AppName and AppVer
 * group them so code can accept any product or any version. HashPartCalculator builds its values
 * from GetHash results of AppComponent items, so changing a code changes any value built from it.
 */
namespace License {

    /// <summary>
    /// Base for the product classes; it adds nothing to AppComponent and only lets a product be
    /// typed apart from a version.
    /// </summary>
    public class AppName : AppComponent {

        public AppName() {
        }
    }

    public class ZWTraffic : AppName {

        public override string ToString() {
            return "ZWTraffic";
        }

        /// <summary>
        /// Each product code is one letter, distinct from every other product code here, and not
        /// derived from the name (ZWTraffic gives D).
        /// </summary>
        public override string GetHash() {
            return "D";
        }

    }

    public class ZWNesting : AppName {

        public override string ToString() {
            return "ZWNesting";
        }

        public override string GetHash() {
            return "N";
        }

    }

    public class ZWTextile : AppName {

        public override string ToString() {
            return "ZWTextile";
        }

        public override string GetHash() {
            return "L";
        }

    }

    public class ZWToolbox : AppName {

        public override string ToString() {
            return "ZWToolbox";
        }

        public override string GetHash() {
            return "T";
        }
    }

    public class ZWMetric : AppName {

        public override string ToString() {
            return "ZWMetric";
        }

        public override string GetHash() {
            return "P";
        }

    }

    public class ZWBlocks : AppName {

        public override string ToString() {
            return "ZWBlocks";
        }

        public override string GetHash() {
            return "B";
        }
    }


    public class ZWGeo : AppName {

        public override string ToString() {
            return "ZWGeo";
        }

        public override string GetHash() {
            return "E";
        }
    }

    public class ZWDrill : AppName {

        public override string ToString() {
            return "ZWDrill";
        }

        public override string GetHash() {
            return "K";
        }
    }

    public class ZWDraft : AppName {

        public override string ToString() {
            return "ZWDraft";
        }

        public override string GetHash() {
            return "W";
        }
    }

    public class ZWGroupManager : AppName {

        public override string ToString() {
            // Unlike the other products, the display name drops the class prefix and contains a
            // space.
            return "Group Manager";
        }

        public override string GetHash() {
            return "R";
        }
    }

    public class ZWBlockManager : AppName {

        public override string ToString() {
            return "Block Manager";
        }

        public override string GetHash() {
            return "M";
        }
    }

    /// <summary>
    /// Base for the version classes, parallel to AppName, so a version can be typed apart from a
    /// product.
    /// </summary>
    public class AppVer : AppComponent {

        public AppVer() {
        }
    }

    public class Ver2018 : AppVer {

        public override string ToString() {
            return "2018";
        }

        /// <summary>
        /// Version codes are the last two digits of the year, so 2018 gives 18.
        /// </summary>
        public override string GetHash() {
            return "18";
        }
    }

    public class Ver2019 : AppVer {

        public override string ToString() {
            return "2019";
        }

        public override string GetHash() {
            return "19";
        }
    }

    public class Ver2020 : AppVer {

        public override string ToString() {
            return "2020";
        }

        public override string GetHash() {
            return "20";
        }
    }

    public class Ver2021 : AppVer {

        public override string ToString() {
            return "2021";
        }

        public override string GetHash() {
            return "21";
        }
    }

}

/*
 * Wraps a DateTime, built directly or parsed from text, and renders it as a yyyy-MM-dd date, a
 * 24-hour HH:mm:ss time, or both joined by a space.
 */
using System;

namespace Library {
    public class TimeStamp {
        DateTime _dt;

        public TimeStamp(DateTime dt) {
            _dt = dt;
        }
        public TimeStamp(string dateStamp) {
            // Parsing follows the current culture, and unparseable text throws FormatException.
            _dt = Convert.ToDateTime(dateStamp);
        }

        
        public override string ToString() {
            return Date() + " " + Hour();
        }

        public string Hour() {
            return _dt.ToString("HH:mm:ss");
        }

        public string Date() {
            return _dt.ToString("yyyy-MM-dd");
        }

        public DateTime AsDate() {
            return _dt;   
        }
    }
}

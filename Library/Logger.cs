/*
 * Abstract Logger defines a single Print sink: one subclass writes messages into a WinForms
 * TextBox, the other appends timestamped lines to a text file, so callers can switch destinations
 * without changing their calls.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Library
{
    public abstract class Logger
    {
        public abstract void Print(string message);
    }

    public class Logger_TextBox : Logger
    {
        TextBox _tb;
        public Logger_TextBox(TextBox tb)
        {
            _tb = tb;
        }
        public override void Print(string message)
        {
            // The line break goes before each message, so entries stay one per line.
            _tb.AppendText(Environment.NewLine);
            _tb.AppendText(message);
        }
    }

    public class Logger_TxtFile : Logger
    {
        string _path;
        public Logger_TxtFile(string path)
        {
            _path = path;
        }
        public override void Print(string message)
        {
            try
            {
                // Creates the file if it is missing; the timestamp prefix uses the current
                // culture's date format.
                File.AppendAllText(_path, System.DateTime.Now.ToString() + ": " + message + Environment.NewLine);
            }
            catch (Exception e) {
                MessageBox.Show(e.ToString());
            }
            
            
        }
    }
}

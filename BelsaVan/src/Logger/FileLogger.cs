/*
 * Writes log messages to a text file: the constructor stores the file name and opens the file
 * through Init, each message becomes one line, and Terminate closes the writer, so it must be the
 * last call.
 */
using System.IO;

namespace Logger
{
    class FileLogger :
        ILogger
    {
        //
        // properties
        //
        string mFileName;
        public string FileName { get { return mFileName; } }
        StreamWriter mLogFile;

        //
        // constructor
        //
        public FileLogger(string fileName)
        {
            mFileName = fileName;
            Init();
        }

        //
        // public members
        //

        public void Init()
        {
            mLogFile = new StreamWriter(mFileName);
        }

        public void Terminate()
        {
            mLogFile.Close();
        }

        public void ProcessLogMessage(string logMessage)
        {
            mLogFile.WriteLine(logMessage);
            // Flushing after every line puts each message in the file at once rather than only
            // when the writer closes.
            mLogFile.Flush();
        }
    }
}

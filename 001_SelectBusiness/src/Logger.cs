using System.IO;

namespace SelectBusiness
{
    public static class Logger
    {
        /// <summary>
        /// Writes an item to the log.
        /// </summary>
        /// <param name="note">The note.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="logPath">The log path.</param>
        public static void WriteItem(string note, string timestamp, string logPath)
        {
            // AppendText creates the file if it is missing. Each entry is the timestamp, three
            // tabs, then the note and a newline.
            using (StreamWriter writer = File.AppendText(logPath))
            {
                writer.Write(timestamp);
                writer.Write("\t\t\t");
                writer.WriteLine(note);
                writer.Close();
                writer.Dispose();
            }
        }
    }
}

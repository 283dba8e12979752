/*
 * Appends a JSON serialization of any object, bound through dynamic to its runtime type, as one
 * line to a debug text file named from today's year, month and day.
 */
using System;
using System.IO;

namespace SelectBusiness.Concrete
{
public static class DebugDumper
         {
             public static void DebugDump(this object dataObject)
             {
                 using (var log = System.IO.File.AppendText($@"{DateTime.Today.Year}{DateTime.Today.Month}{DateTime.Today.Day}_debug.txt"))
                 {
                     var jsonSerializer = new JsonSerializer();
                     string content = jsonSerializer.Serialize((dynamic)dataObject);
                     log.WriteLine(content);
                 }
             }
         }
}

/*
 * Reads and writes XmlSerializer objects to and from files and strings. The readers switch off
 * external resolution and return default(T) for a missing file or a null result. File errors are
 * logged and rethrown, while string errors are only logged. File writes go to a temporary path
 * that is then moved over the target, with up to five attempts. SerializeCETDevFile can first move
 * the old file aside and moves it back if the save fails.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Mitavan.Utils
{
    public class XmlTools
    {
        /// <summary>
        /// Default namespace for the CETDev methods; SerializeToString always binds it to the empty
        /// prefix.
        /// </summary>
        public const string NamespaceCETDeveloper = "http://www.mitavan.com/CETDeveloper";
        /// <summary>
        /// Custom pattern: year, month, day, then 24-hour time to the second.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";


        /// <summary>
        /// With no namespaces (for standalone XML files)
        /// </summary>
        public static T DeserializeNoNamespace<T>(string xmlPath)
        {
            // An empty namespace matches root elements that have no namespace.
            return Deserialize<T>(xmlPath, "");
        }

        /// <summary>
        /// With default CET developer namespaces
        /// </summary>
        public static T DeserializeCETDevFile<T>(string xmlPath)
        {
            return Deserialize<T>(xmlPath, NamespaceCETDeveloper);
        }

        public static T Deserialize<T>(string xmlPath, string ns)
        {
            // A null or empty path, or a file that doesn't exist, gives default(T) without
            // logging.
            if (!string.IsNullOrEmpty(xmlPath) && File.Exists(xmlPath))
            {
                try
                {
                    using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(xmlPath))
                    {
                        // A null XmlResolver keeps the reader from fetching external DTDs or
                        // entities.
                        reader.XmlResolver = null;
                        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T), ns);
                        var result = (T)serializer.Deserialize(reader);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorLogger.Instance.AddError("Error deserializing object from file: " + xmlPath, ex.ToString());
                    // Logs first and then rethrows, so callers get both the log entry and the
                    // exception.
                    throw ex;
                }
            }
            // Also reached when deserializing yields null.
            return default(T);
        }


        public static T DeserializeFromString<T>(string xmlData, string ns)
        {
            // A null xmlData throws from the StringReader constructor, outside the try.
            using (StringReader reader = new StringReader(xmlData))
            {
                using (System.Xml.XmlTextReader xmlReader = new System.Xml.XmlTextReader(reader))
                {
                    xmlReader.XmlResolver = null;
                    try
                    {
                        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T), ns);
                        var result = (T)serializer.Deserialize(xmlReader);
                        if (result != null)
                        {
                            return result;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike Deserialize, failures are only logged, so callers get default(T)
                        // and must check for it. The whole input is written to the log.
                        ErrorLogger.Instance.AddError("Error deserializing object from string: " + xmlData, ex.ToString());
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Serialize XML to string with CET namespace.
        /// </summary>
        public static string SerializeToString(object obj, string ns)
        {
            // Writes no declaration and no indentation. The empty prefix always maps to
            // NamespaceCETDeveloper, whatever ns is. On failure it returns null rather than
            // throwing.
            try
            {
                StringBuilder sb = new StringBuilder();
                var settings = new System.Xml.XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.Indent = false;

                System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                namespaces.Add("", NamespaceCETDeveloper);
                using (System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sb, settings))
                {
                    // The runtime type of obj drives serialization; a null obj throws here and is
                    // caught, giving null.
                    var serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType(), ns);
                    serializer.Serialize(xw, obj, namespaces);
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Serialize XML to file with CET namespace
        /// This method rethrows any error (after attempting to restoring a backup if any)
        /// </summary>
        public static void SerializeCETDevFile(object obj, string xmlPath, bool backupExistingFile = false)
        {
            bool backupFileExists = false;
            // The backup sits beside the target, so data.xml becomes data.xml.backup.
            string backupPath = xmlPath + ".backup";
            Exception lastException = null;
            if (backupExistingFile)
            {
                try
                {
                    if (File.Exists(xmlPath))
                    {
                        // File.Move won't overwrite, so an older backup is deleted first.
                        if (File.Exists(backupPath))
                            File.Delete(backupPath);
                        File.Move(xmlPath, backupPath);
                        backupFileExists = true;
                    }
                }
                catch (Exception ex)
                {
                    // A failed backup doesn't stop the save. backupFileExists stays false, so no
                    // restore is tried later.
                    lastException = ex;
                }
            }
            
            try
            {
                // Goes through Serialize with UTF-8 and the CET namespace, including its retries.
                Serialize(obj, xmlPath, Encoding.UTF8, NamespaceCETDeveloper, false);
            }
            catch (Exception ex)
            {
                lastException = ex;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Error saving file '" + xmlPath + "':");
                sb.AppendLine(lastException.Message);

                //Try restore backup file
                if (backupFileExists)
                {
                    try
                    {
                        if (File.Exists(backupPath))
                        {
                            // If xmlPath exists again, File.Move throws; that error is added to
                            // the message instead of being thrown.
                            File.Move(backupPath, xmlPath);
                        }
                    }
                    catch (Exception ex2)
                    {
                        sb.AppendLine();
                        sb.AppendLine("Also failed restoring backup file: " + ex2.Message);
                    }
                }
                // Callers get one exception whose message holds the save error and any restore
                // error.
                throw new Exception(sb.ToString());
            }
        }

        public static void Serialize(object obj, string xmlPath, Encoding encoding, string ns, bool omitNamespaces)
        {
            // A null encoding falls back to UTF-8.
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            int maxRetryCount = 5;
            // Up to five attempts, 100 ms apart, so a briefly locked file can clear; only the last
            // failure reaches the caller.
            for (int i = 1; i <= maxRetryCount; i++)
            {
                try
                {
                    if (!string.IsNullOrEmpty(xmlPath))
                    {
                        var dir = Path.GetDirectoryName(xmlPath);
                        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                        {
                            // A bare file name has no directory part and skips this step.
                            Directory.CreateDirectory(dir);
                        }
                    }

                    // Save to a temp fle, and then rename it once completed, to avoid data corruption if
                    //the application crashed the exact moment a file save was in progress
                    string xmlTempPath = RobustFile.GetTempFilePath();
                    // A leftover file at the temporary path is removed before writing.
                    if (File.Exists(xmlTempPath))
                    {
                        RobustFile.TryDeleteFile(xmlTempPath);
                    }

                    using (System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(xmlTempPath, encoding))
                    {
                        // Output is indented, unlike SerializeToString.
                        writer.Formatting = System.Xml.Formatting.Indented;
                        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(obj.GetType(), ns);
                        if (omitNamespaces)
                        {
                            System.Xml.Serialization.XmlSerializerNamespaces namespaces = new System.Xml.Serialization.XmlSerializerNamespaces();
                            // Mapping the empty prefix to the empty namespace leaves out the xsi
                            // and xsd declarations XmlSerializer adds by default.
                            namespaces.Add("", "");
                            serializer.Serialize(writer, obj, namespaces);
                        }
                        else
                        {
                            serializer.Serialize(writer, obj);
                        }
                    }
                    // File.Move won't overwrite, so the target is deleted first; between the
                    // delete and the move, no file exists at xmlPath.
                    if (File.Exists(xmlPath))
                    {
                        RobustFile.TryDeleteFile(xmlPath);
                    }


                    File.Move(xmlTempPath, xmlPath);
                    // Ends the retries once the move succeeds.
                    break;
                }
                catch (Exception ex)
                {
                    if (i == maxRetryCount)
                    {
                        Console.WriteLine("Error serializing object to file: " + xmlPath);
                        Console.WriteLine(ex.ToString());
                        // On the fifth failure, the error is written to the console and rethrown.
                        throw ex;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
        }
    }
}

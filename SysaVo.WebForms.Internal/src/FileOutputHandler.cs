/*
 * Stores state blobs and generated output files in a Temp folder under the application's physical
 * path, and serves them back over HTTP. SaveState and CreateOutputStream open a file named after
 * an id. When the caller gives no id, one is built from the clock plus a random byte. While
 * Authenticate is on, the current user's name is appended to the file name. LoadState and
 * RemoveEntry find files by the same id. CreateOutputStream also returns a URL to the nested
 * GetTempFile.axd handler, which rebuilds the file name for the requesting user and streams the
 * bytes. From time to time it queues a background sweep of aged files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;

namespace SysaVo.WebForms.Internal
{
    /// <summary>
    /// Each keyed instance carries its own temp folder, authentication flag and cleanup timings;
    /// the nested handler finds the right instance again through the prodkey taken from
    /// MultitonKey.
    /// </summary>
    public class FileOutputHandler : Multiton<FileOutputHandler>, IStateAndOutputHandler
    {
        /// <summary>
        /// Extension used for state files written by SaveState and read by LoadState; output files
        /// take the caller's extension instead.
        /// </summary>
        private const string DefaultFileExtension = "chs";

        private string m_tempFolderRealPath;
        /// <summary>
        /// When true, file names embed the authenticated user, so the same id maps to a different
        /// file for each user. It can be switched off through the Authenticate config entry.
        /// </summary>
        private bool authenticate = true;
        private TimeSpan deleteFilesInterval;
        private TimeSpan diskSlidingTime;
        /// <summary>
        /// MinValue makes the first RemoveOldFilesIfNeeded call always trigger a sweep.
        /// </summary>
        private DateTime lastDeleteFilesTime;
        private string productFolder;

        public FileOutputHandler()
        {
            deleteFilesInterval = new TimeSpan(0, 30, 0);   // 0.5 hour
            diskSlidingTime = new TimeSpan(12, 0, 0);       // 12 hours
            lastDeleteFilesTime = DateTime.MinValue;

            // Every construction calls Register, which hands the handler singleton to the
            // dispatcher under GetTempFile.axd so the URLs from GetOutputUrl resolve.
            SecureFileHttpHandler.Register();   
        }

        /// <summary>
        /// Subfolder under RootPath that holds Temp. It must be set before TempFolder is first
        /// read, because the combined path is cached.
        /// </summary>
        public string ProductFolder
        {
            get
            {
                return productFolder;
            }
            set
            {
                productFolder = value;
            }
        }

        /// <summary>
        /// Leaves timeSpan at its default when the entry is absent or unparsable; the unparsable
        /// case is logged. For example, "01:00:00" parses to one hour, while "abc" keeps the
        /// default and traces a warning.
        /// </summary>
        private void GetConfigTime(IPersistReader settings, string entryName, ref TimeSpan timeSpan)
        {
            string timeSpanString = null;
            if(!settings.Read(entryName, ref timeSpanString))
                return;     // Not found - use default value

            TimeSpan parsed;
            if(!TimeSpan.TryParse(timeSpanString, out parsed))
            {
                TraceManager.TraceEvent(TraceEventType.Warning, "FileOutput: Invalid value ({0}) for {1} in config file. The value must be a TimeSpan.", timeSpanString, entryName);
            }
            else
                timeSpan = parsed;
        }

        protected virtual string RootPath
        {
            get
            {
                return HostingEnvironment.ApplicationPhysicalPath;
            }
        }

        protected string TempFolder
        {
            get
            {
                // The path is computed and created once. A path read in Initialize makes this
                // non-null, so it is returned as is, without the CreateDirectory call.
                if(m_tempFolderRealPath == null)
                {
                    m_tempFolderRealPath = Path.Combine(Path.Combine(RootPath, ProductFolder), "Temp");
                    Directory.CreateDirectory(m_tempFolderRealPath);
                }
                return m_tempFolderRealPath;
            }
        }

        /// <summary>
        /// ChangeExtension on a bare id appends the extension, e.g. "0412_0315221F4A3" with "pdf"
        /// gives "0412_0315221F4A3.pdf". The URL carries only this name, not the user suffix.
        /// </summary>
        protected virtual string GetOutputUrl(string fileName, string fileExtension, string mimeType)
        {
            fileName = Path.ChangeExtension(fileName, fileExtension);
            return Singleton<SecureFileHttpHandler>.Instance.BuildUrl(fileName, mimeType, MultitonKey);
        }

        /// <summary>
        /// Maps every character that Path.GetInvalidFileNameChars rejects to '_'. For example,
        /// "DOMAIN\bob" becomes "DOMAIN_bob" on Windows, so a user name can sit inside a file name.
        /// </summary>
        private static string CleanFileName(string fileName)
        {
            StringBuilder retVal = new StringBuilder();
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            char[] fileNameCharsArray = fileName.ToCharArray();

            for(int i = 0; i < fileNameCharsArray.Length; ++i)
            {
                char fileNameChar = fileNameCharsArray[i];
                char newFileNameChar = fileNameChar;

                foreach(char invalidChar in invalidFileNameChars)
                {
                    if(fileNameChar == invalidChar)
                    {
                        // Replace an invalid char with a safe char
                        newFileNameChar = '_';
                        break;
                    }
                }

                retVal.Append(newFileNameChar);
            }

            return retVal.ToString();
        }

        /// <summary>
        /// With authentication on, id "X" and extension "pdf" for user "bob" yield "X_(bob).pdf",
        /// and an empty user yields "X_(anonymous).pdf". With it off the result is "X.pdf". The
        /// handler calls this again at request time, so the file read is the one stored under the
        /// requester's name.
        /// </summary>
        protected virtual string GetFileNameFromId(string id, string fileExtension)
        {
            string userName = null;

            if(authenticate)
            {
                userName = CleanFileName(ServerUtils.GetAutenticatedUser());
                if(string.IsNullOrEmpty(userName))
                {
                    userName = "anonymous";
                }

                id = string.Format(CultureInfo.InvariantCulture, "{0}_({1})", id, userName);
            }
            return string.Format("{0}.{1}", id, fileExtension);
        }

        private void RemoveAllWithId(string id)
        {
            // Matches every file whose name starts with the id followed by an underscore, across
            // users and extensions. Delete failures are swallowed so one locked file does not stop
            // the rest.
            string[] fileNames = Directory.GetFiles(TempFolder, id + "_*.*");
            foreach(string fileName in fileNames)
            {
                try
                {
                    File.Delete(fileName);
                }
                // Just ignore errors
                catch
                {
                }
            }
        }

        /// <summary>
        /// The interval check runs on the caller's thread. The deletion runs on the thread pool, so
        /// CreateOutputStream does not wait for it. The timestamp is updated at once, so later
        /// calls inside the interval skip the sweep.
        /// </summary>
        protected virtual void RemoveOldFilesIfNeeded(string stateId, string fileExtension)
        {
            DateTime now = DateTime.Now;
            if(now - lastDeleteFilesTime >= deleteFilesInterval)
            {
                ThreadPool.QueueUserWorkItem(delegate(object unused)
                {
                    RemoveOldFiles(DateTime.Now - diskSlidingTime);
                });

                lastDeleteFilesTime = now;
            }
        }

        /// <summary>
        /// Deletes files created at or before olderTime. With the 12-hour default, a sweep at 14:00
        /// removes files created by 02:00.
        /// </summary>
        private void RemoveOldFiles(DateTime olderTime)
        {
            try
            {
                string[] fileNames;
                if(authenticate)
                {
                    // The mask fits generated ids, 4 date characters, an underscore, then 11
                    // characters. Those are six time digits, three hex millisecond digits and two
                    // hex random digits, followed by the "_(user)" suffix.
                    string allUserFilesFilter = "????_???????????_(*).*";
                    fileNames = Directory.GetFiles(TempFolder, allUserFilesFilter, SearchOption.TopDirectoryOnly);
                }
                else
                {
                    string allFilesWithIdFilter = "????_???????????.*";
                    fileNames = Directory.GetFiles(TempFolder, allFilesWithIdFilter, SearchOption.TopDirectoryOnly);
                }


                // The try encloses the whole loop, so the first failing delete ends the current
                // pass; the next sweep picks up what is left.
                foreach(string file in fileNames)
                {
                    if(File.GetCreationTime(file) <= olderTime)
                        File.Delete(file);
                }
            }
            // Just ignore errors
            catch
            {
            }
        }

        private string GetFilePath(string id)
        {
            return Path.Combine(TempFolder, GetFileNameFromId(id, DefaultFileExtension));
        }

        #region IStateAndOutputHandler Members

        [CLSCompliant(false)]
        public void Initialize(IPersistReader configSettings)
        {
            // Entries missing from the FileOutput element leave the constructor defaults in place.
            if(configSettings != null && configSettings.OpenElement("FileOutput"))
            {
                configSettings.Read("TempFolderPath", ref m_tempFolderRealPath);
                configSettings.Read("Authenticate", ref authenticate);
                GetConfigTime(configSettings, "DeleteFilesInterval", ref deleteFilesInterval);
                GetConfigTime(configSettings, "DiskSlidingTime", ref diskSlidingTime);

                configSettings.CloseElement();
            }
        }

        [CLSCompliant(false)]
        public IStateAndOutputHandler GetInstance()
        {
            // Stateless
            return this;
        }

        /// <summary>
        /// Delayed output is never offered: the URL is always null and the result always false.
        /// </summary>
        public bool GetDelayedOutput(string id, string writerType, string mimeType, out string contentUrl)
        {
            contentUrl = null;
            return false;
        }

        private Stream OpenTempFile(string tempFolder, string fileExtension, out string id)
        {
            // Create a unique id: MMdd_hhmmss followed by the milliseconds and a random part, in hex

            // Cache this once for perf reasons.
            CultureInfo culture = CultureInfo.InvariantCulture;
            DateTime now = DateTime.Now;

            // The date part is fixed for the call, so retries differ only in randomPart. Because
            // "hh" is a 12-hour clock, ids do not record morning versus afternoon.
            string datePart = now.ToString("MMdd_hhmmss", culture);
            
            Random rnd = new Random();
            int randomPart = rnd.Next(256);

            // Find a file name that does not already exist
            Stream outputStream;
            
            string filePath;

            do
            {
                // Produces ids such as "0412_0315221F4A3": a 3-digit hex millisecond and a 2-digit
                // hex random byte.
                id = string.Format(culture, "{0}{1:X3}{2:X2}", datePart, now.Millisecond, randomPart);
                filePath = Path.Combine(tempFolder, GetFileNameFromId(id, fileExtension));
                try
                {
                    // CreateNew fails if the name exists, which is how a collision is detected
                    // without a separate existence check racing another request.
                    outputStream = File.Open(filePath, FileMode.CreateNew);
                    break;
                }
                catch(IOException)
                {
                    // Change random part and try again.
                    randomPart = ((randomPart + 1) % 256);

                    // If the file does not exist
                    if(!File.Exists(filePath))
                    {
                        // Something wrong. Report actual error.
                        throw;
                    }
                }
            }
            while(true);

            return outputStream;
        }

        /// <summary>
        /// An empty id gets a freshly generated one; a given id overwrites its file, since Create
        /// truncates. A null state leaves an empty file. Open failures are wrapped in
        /// FileOutputHandlerException. The returned id is what LoadState and RemoveEntry need.
        /// </summary>
        public string SaveState(string id, byte[] state, int length, DelayedOutputAttributes delayedOutputAttibutes)
        {
            Stream output;
            try
            {
                if(string.IsNullOrEmpty(id))
                {
                    output = OpenTempFile(TempFolder, DefaultFileExtension, out id);
                }
                else
                {
                    output = File.Open(GetFilePath(id), FileMode.Create);
                }
            }
            catch(IOException ex)
            {
                throw new FileOutputHandlerException(ex);
            }

            using(output)
            {
                if(state != null)
                {
                    output.Write(state, 0, length);
                }
            }
            return id;
        }

        /// <summary>
        /// Rebuilds the path the same way SaveState did, so it only finds the file if the
        /// authenticated user matches the one that saved it.
        /// </summary>
        public byte[] LoadState(string id)
        {
            return File.ReadAllBytes(GetFilePath(id));
        }

        /// <summary>
        /// The caller owns and must dispose the returned stream. On return, id holds the generated
        /// id when none was passed, and contentUrl points at the handler for this file.
        /// </summary>
        public Stream CreateOutputStream(ref string id, string writerType, string mimeType, string fileExtension, out string contentUrl)
        {
            Stream outputStream = null;
            try
            {
                if(string.IsNullOrEmpty(id))
                    outputStream = OpenTempFile(TempFolder, fileExtension, out id);
                else
                {
                    string fileName = GetFileNameFromId(id, fileExtension);
                    outputStream = File.Open(Path.Combine(TempFolder, fileName), FileMode.Create);
                }
            }
            catch(IOException ex)
            {
                throw new FileOutputHandlerException(ex);
            }

            contentUrl = GetOutputUrl(id, fileExtension, mimeType);

            RemoveOldFilesIfNeeded(id, fileExtension);

            return outputStream;
        }

        public void RemoveEntry(string stateId)
        {
            RemoveAllWithId(stateId);
        }

        #endregion


        /// <summary>
        /// Serves files written by CreateOutputStream. Reads the file, prodkey and protected mime
        /// parameters, then answers with the bytes or with status 400 on any failure.
        /// </summary>
        sealed private class SecureFileHttpHandler : Singleton<SecureFileHttpHandler>, IHttpHandler
        {
            private const string Method = "GetTempFile.axd";
            private const string MimePurpose = "FileOutputHandler.MimeType";
            private long m_counter;

            private static string ProtectMimeType(string mimeType)
            {
                if(mimeType == null)
                    return null;
                // MachineKey.Protect encrypts and signs the mime type under a purpose string, so a
                // URL cannot set an arbitrary Content-Type. Unprotect throws on altered input,
                // which ProcessRequest turns into 400.
                return HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(mimeType), MimePurpose));
            }

            private static string UnprotectMimeType(string protectedMimeType)
            {
                if(protectedMimeType == null)
                    return null;
                return Encoding.UTF8.GetString(MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(protectedMimeType), MimePurpose));
            }

            public static void Register()
            {
                DispatcherHttpHandler.RegisterHandler(Method, Instance);
            }

            #region IHttpHandler Members

            public void ProcessRequest(HttpContext context)
            {
                // In more modern versions of .Net (at least after v2.0 SP2), the HttpContext is lost when calling AsyncFlush()
                // Getting it in advance is required
                HttpRequest request = context.Request;
                HttpResponse response = context.Response;

                string fileParam = request.QueryString["file"];
                string prodkeyParam = request.QueryString["prodkey"];
                string mimeParam = request.QueryString["mime"];

                try
                {
                    byte[] attachmentArray;
                    string id = prodkeyParam;

                    mimeParam = UnprotectMimeType(mimeParam);

                    FileOutputHandler handler = Multiton<FileOutputHandler>.GetInstance(id);

                    string filename = Path.GetFileNameWithoutExtension(fileParam);
                    // A file parameter without an extension makes GetExtension return an empty
                    // string, so Substring(1) throws and the request ends with 400.
                    string ext = Path.GetExtension(fileParam).Substring(1);

                    // Only the base name and extension from the URL are kept; the user suffix
                    // comes from the current request's identity.
                    fileParam = handler.GetFileNameFromId(filename, ext);

                    string fullfilename = Path.Combine(handler.TempFolder, fileParam);
                    // A missing file throws FileNotFoundException, which lands in the catch below
                    // as a 400.
                    attachmentArray = File.ReadAllBytes(fullfilename);

                    if(attachmentArray == null)
                    {
                        response.StatusCode = 404;
                        return;
                    }

                    // NoCache keeps browsers from reusing an earlier response for a temp file that
                    // may have been overwritten under the same name.
                    response.Cache.SetCacheability(HttpCacheability.NoCache);
                    response.ContentType = mimeParam;

                    if(attachmentArray.Length > 0)
                    {
                        response.BinaryWrite(attachmentArray);
                    }
                }
                catch(Exception ex)
                {
                    TraceManager.TraceEvent(TraceEventType.Error, "Error retrieving temporary file: {0}", ex.Message);

                    response.StatusCode = 400;
                }
            }

            public bool IsReusable
            {
                get
                {
                    return true;
                }
            }

            #endregion

            public string BuildUrl(string fileName, string mimeType, string prodKey)
            {
                return DispatcherHttpHandler.BuildUrl(Method, new KeyValuePair<string, string>[] {
                    new KeyValuePair<string, string>("file", HttpUtility.UrlEncode(fileName)),
                    new KeyValuePair<string, string>("mime", HttpUtility.UrlEncode(ProtectMimeType(mimeType))),
                    new KeyValuePair<string, string>("prodkey", prodKey),

                    // This parameter is to avoid browser caching. It is not strictly needed, but help to workaround a caching issue
                    // in Opera, or publish/print preview in Xara Web
                    new KeyValuePair<string, string>("c", (m_counter++).ToString()) });
            }
        }
    }
}

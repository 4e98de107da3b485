/*
 * Performs the network side of an update: a reachability check, a JSON POST asking for updates, an
 * installer download into the temp folder with a progress window, an MD5 request and a discard
 * notice. One CookieContainer is shared by the POST and every cookie-aware client. As a result,
 * cookies set by the update request accompany the later installer, MD5 and discard requests. The
 * download reports back through the manager's endProcedure, either from the completion handler or
 * at once with a null path if starting it fails.
 */
using System;
using System.Linq;
using System.Security;
using System.Diagnostics;
using System.Windows;
using System.Net;
using System.IO;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.ComponentModel;

namespace Updater
{
    public class Updater
    {
        private String serverUrl;
        private String requireUpdate;
        private String requireInstaller;
        private String deleteInstaller;
        private String requireMD5;
        /// <summary>
        /// Besides choosing the installer arguments in UpdateManager, this flag is appended as text
        /// to the MD5 address.
        /// </summary>
        public Boolean debug = false;
        /// <summary>
        /// Set once the download has been started and handed to endProcedure when it completes.
        /// </summary>
        private String pathFile;
        private UpdateManager caller;
        /// <summary>
        /// Shared by every request that uses it, so cookies from the update request carry over to
        /// later calls.
        /// </summary>
        private CookieContainer cookie = new CookieContainer();

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        public UpdaterProgress progressForm;

        /// <summary>
        /// Lets the completion handler run CloseBar on the progress form's own thread through
        /// Control.Invoke.
        /// </summary>
        public delegate void CloseProgressBarCallBack();
        public delegate void UpdateProgressBarCallBack(int percentage);

        public Updater(UpdateManager caller, ServerInfo serverInfo)
        {
            this.serverUrl = serverInfo.serverUrl;
            this.requireUpdate = serverInfo.requireUpdate;
            this.requireInstaller = serverInfo.requireInstaller;
            this.deleteInstaller = serverInfo.deleteInstaller;
            this.requireMD5 = serverInfo.requireMD5;
            // Created here so the field is never null; AskForInstaller replaces it before each
            // download.
            this.progressForm = new UpdaterProgress();
            this.caller = caller;
        }

        /// <summary>
        /// Returns null when the request fails, the server sends nothing, or JSON conversion
        /// throws.
        /// </summary>
        public InstallerData AskForUpdates(UpdateData data)
        {
            InstallerData updatePresence = null;
            try
            {
                logger.Debug("Serializing UpdateData json...");
                string dataJson = JsonConvert.SerializeObject(data, Newtonsoft.Json.Formatting.Indented);
                logger.Info("Asking for eventual updates");
                string result = AskInfo(dataJson, serverUrl + requireUpdate);
                if (result != null)
                {
                    logger.Debug("Deserializing InstallerData json...");
                    updatePresence = JsonConvert.DeserializeObject<InstallerData>(result);
                }

            }
            catch (JsonException e)
            {
                logger.Debug("Error while serializing/deserialing update_presence json: {0}", e.Message);
            }
            
            return updatePresence;
        }

        public void AskForInstaller(InstallerData data)
        {
            try
            {
                // Repeats the manager's temp-folder check, so this method on its own never writes
                // outside the temp folder.
                if (!IsInTempPath(data.file))
                    throw new ArgumentException("Installer file name must stay inside the temporary folder");

                // A closed Windows Form is disposed and cannot be shown again, so each download
                // needs a fresh window.
                progressForm = new UpdaterProgress(); //need to be reinitialized

                progressForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                progressForm.TopMost = true;
                // Showing the form through the dispatcher creates its window on the UI thread.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                {
                    progressForm.Show();
                }));

                WebClient myWebClient = new CookieAwareWebClient(this.cookie);
                // The cancel button stops this particular client and ends the session straight
                // away.
                progressForm.button1.Click += (sender, e) => cancel_download(sender, e, myWebClient);

                logger.Info("Asking for installer download");

                myWebClient.DownloadFileCompleted += DownloadCompleted;
                myWebClient.DownloadProgressChanged += ProgressChanged;

                // Starting the download on the UI thread makes WebClient raise its progress and
                // completion events through that thread's synchronization context.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new Action(() =>
                {
                    myWebClient.DownloadFileAsync(new Uri(serverUrl + requireInstaller),
                                                                Path.GetTempPath() + data.file);
                }));

                logger.Debug("Received installer: download complete");
                // Reached once the download has been started; its completion is handled in
                // DownloadCompleted.
                pathFile = Path.GetTempPath() + data.file;
            }
            catch (Exception e)
            {
                // Any failure to start, including a rejected file name, reports a null path so
                // endProcedure ends the session.
                logger.Debug("Error downloading installer: {0}", e.Message);
                pathFile = null;
                caller.endProcedure(pathFile);
            }
        }

        private static Boolean IsInTempPath(String fileName)
        {
            if (String.IsNullOrEmpty(fileName))
                return true;
            try
            {
                String baseDir = Path.GetFullPath(Path.GetTempPath());
                String full = Path.GetFullPath(Path.GetTempPath() + fileName);
                return full.Length > baseDir.Length && full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void ProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The whole-number percentage from WebClient is copied straight into the bar.
            progressForm.progressBar1.Value = e.ProgressPercentage;
        }

        private void cancel_download(object sender, EventArgs e, WebClient w)
        {
            // CancelAsync still leads to DownloadFileCompleted being raised, so DownloadCompleted
            // runs after a cancel as well.
            w.CancelAsync();
            caller.OnEndUpdating(null);
            return;
        }

        private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Closing goes through the form's own Invoke so it runs on the thread that owns the
            // form.
            progressForm.Invoke(new CloseProgressBarCallBack(CloseBar));
            // endProcedure runs only while the form's stopped flag is false.
            if (!progressForm.stopped)
            {
                // A failed download passes no file, so endProcedure reports it and ends the update.
                caller.endProcedure(e.Error == null ? pathFile : null);
            }
        }

        private void CloseBar()
        {
            progressForm.Close();
        }

        public string AskForMD5() //get an optional md5 from server
        {
            string serverMD5 = null;
            try
            {
                WebClient cookieAwareWebClient = new CookieAwareWebClient(this.cookie);
                logger.Info("Asking for MD5");
                // Concatenating the Boolean appends its text, True or False, to the address; any
                // failure leaves the result null, which endProcedure treats as a missing checksum.
                serverMD5 = cookieAwareWebClient.DownloadString(serverUrl + requireMD5 + debug);
                logger.Debug("Received MD5");
            }catch(Exception e)
            {
                logger.Debug("Error receiving MD5: {0}", e.Message);
            }
            return serverMD5;
        }

        public void DiscardInstaller()
        {
            try
            {
                WebClient cookieAwareWebClient = new CookieAwareWebClient(this.cookie);
                logger.Info("Ending client-server comunication");
                // The upload runs asynchronously and its result is not awaited, so the catch only
                // sees errors raised while starting it.
                cookieAwareWebClient.UploadStringAsync(new Uri(serverUrl + deleteInstaller), @"discard");
            }catch (Exception e)
            {
                logger.Debug("Error sending discard request: {0}", e.Message);
            }
        }

        public Boolean CheckServerConnection()
        {
            try
            {
                // Uses a plain WebClient without the shared cookies; opening the base address and
                // disposing the stream unread is enough to show the server answers.
                using (var client = new WebClient())
                using (var stream = client.OpenRead(serverUrl))
                {
                    return true;
                }
            }
            catch
            {
                // Any exception, from a name lookup failure to an HTTP error status, counts as
                // unreachable.
                return false;
            }
        }

        //Do a connection to a page which return a JSON string containing false/true infos
        private String AskInfo(String data, String url)
        {
            String responseFromServer = null;
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // Attaching the shared container keeps cookies from this reply for the later
                // download, MD5 and discard requests.
                httpWebRequest.CookieContainer = this.cookie;
                httpWebRequest.KeepAlive = true;
                httpWebRequest.ContentType = "application/json; charset=utf-8";
                httpWebRequest.Accept = "application/json";
                httpWebRequest.Method = "POST"; //sending is always a POST request  

                // With null data no body is written and the POST is sent empty.
                if (data != null)
                {
                    using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                    {
                        streamWriter.Write(data);
                        streamWriter.Flush();
                        streamWriter.Close();
                    }
                }
                var httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();

                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    responseFromServer = streamReader.ReadToEnd();
                }
            }catch(Exception e)
            {
                logger.Debug("Error while asking infos from server: {0}", e.Message);
            }
            // Null when any step fails, otherwise the raw response text.
            return responseFromServer;
        }

    }
}

/*
 * Drives one update session and the user dialogs around it. Update checks that the server answers,
 * posts the client data and validates the reply, then asks the user to confirm and hands off to
 * Updater for an asynchronous installer download. When that download finishes, Updater calls back
 * into endProcedure. It compares the file's MD5 with the one the server reports, and then either
 * launches the installer and ends the process or offers a retry that reruns Update. Each path that
 * stops without launching raises EndUpdating.
 */
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Threading;
namespace Updater
{
    public class UpdateManager
    {
        public static Logger logger = LogManager.GetCurrentClassLogger();
        public event EventHandler EndUpdating;

        /// <summary>
        /// Compared against retryNumber in retry; with retryMax 3 the installer is fetched at most
        /// three times in total, and a value of 1 or less allows no retry at all.
        /// </summary>
        private int retryMax;
        /// <summary>
        /// Counts the retries already made; zero marks the first attempt, the only one on which the
        /// user is asked to confirm. Only the constructor resets it.
        /// </summary>
        private int retryNumber;
        private int id;
        private string member;
        private string pwd;
        private string installDir;
        private string appdataDir;
        private string[] datafilesNames;
        private FileVersion[] versions;
        private Updater updater;
        /// <summary>
        /// Latest server reply, kept in a field because endProcedure runs later from the download
        /// callback and still needs its file name.
        /// </summary>
        private InstallerData response;

        public UpdateManager(ServerInfo serverInfo, int id, string member, string pwd, FileVersion[] versions, string[] datafilesNames, string installDir, string appdataDir, int retryMax)
        {
            this.retryNumber = 0;
            // The Updater gets this manager as its caller so that download completion can reach
            // endProcedure.
            this.updater = new Updater(this, serverInfo);
            this.id = id;
            this.member = member;
            this.pwd = pwd;
            this.versions = versions;
            this.datafilesNames = datafilesNames;
            this.retryMax = retryMax;
            this.installDir = installDir;
            this.appdataDir = appdataDir;
        }

        /// <summary>
        /// needResponse only decides whether an up-to-date result is announced to the user; retry
        /// calls this with the default false.
        /// </summary>
        public void Update(Boolean needResponse = false)
        {
            logger.Info("=================================Start session: logging \"Updater\"=================================");

            UpdateData data = new UpdateData(id, member, pwd, versions, datafilesNames, installDir, appdataDir);
            logger.Info("Built Update data");

            //should check before trying to download
            if (!updater.CheckServerConnection())
            {
                logger.Debug("No internet connection: closing...");
                // Dialogs go through the application dispatcher; Invoke blocks until the box is
                // closed, so the session ends only after the message has been dismissed.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1154") + ": " + Helper.Helper.getWords("1156"), Helper.Helper.getWords("1157"));
                }));

                OnEndUpdating(null);
                return;
            }

            // A null reply covers both a failed request and a response that could not be read as
            // JSON.
            response = updater.AskForUpdates(data);

            if (response == null)
            {
                logger.Debug("Update failed: cannot receive data from server");
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1154") + ": " + Helper.Helper.getWords("1155"), Helper.Helper.getWords("1151"));
                }));

                OnEndUpdating(null);
                return;
            }

            // Rejects names that would resolve outside the temp folder before the name is used to
            // build a path for deletion.
            if (!IsInTempPath(response.file))
            {
                logger.Debug("Update failed: invalid installer file name received from server");
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1154") + ": " + Helper.Helper.getWords("1155"), Helper.Helper.getWords("1151"));
                }));

                OnEndUpdating(null);
                return;
            }

            //Remove previous file
            String file = Path.GetTempPath() + response.file;
            // Clears a leftover installer from an earlier run; with an empty name the path is the
            // temp folder itself, which File.Exists reports as absent.
            if (File.Exists(file))
                File.Delete(file);

            if (!response.enabled)
            {
                logger.Debug("Update failed: cannot authenticate from server. ID: {0}", id);
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1162") + ": " + Helper.Helper.getWords("1158"), Helper.Helper.getWords("1151"));
                }));

                OnEndUpdating(null);
                return;
            }
            // Not updatable means no newer version exists, which ends the session as a normal
            // outcome rather than an error.
            if (!response.updatable)
            {
                logger.Info("The program is up to date");
                if (needResponse)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        MessageBox.Show(Helper.Helper.getWords("1160"), Helper.Helper.getWords("1159"));
                    }));
                }
                OnEndUpdating(null);
                return;
            }


            /****This way the client has the choice to discard the installer or not. */
            logger.Info("The program is uploadable");

            //if in manual check
            if (retryNumber == 0)
            {
                // Starts as No so the update is declined unless the dialog returns Yes.
                MessageBoxResult result = MessageBoxResult.No;
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    result = MessageBox.Show(Helper.Helper.getWords("1161"), Helper.Helper.getWords("1171"), MessageBoxButton.YesNo);
                }));
                if (result == MessageBoxResult.No)
                {
                    // Declining tells the server to discard the prepared installer before the
                    // session ends.
                    updater.DiscardInstaller();
                    logger.Info("Closing");
                    OnEndUpdating(null);
                    return;
                }
            }

            // Returns as soon as the download is started; the flow continues in endProcedure,
            // called from the completion handler or directly from AskForInstaller if starting
            // fails.
            updater.AskForInstaller(response); //On success calls endProcedure member

        }

        /*This procedure terminates the update process, checking the installer and launching it*/
        public void endProcedure(string pathFile)
        {
            // A null path means the download failed or could not be started.
            if (pathFile == null)
            {
                logger.Debug("Update failed: cannot download installer from server");
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1162") + ": " + Helper.Helper.getWords("1163"), Helper.Helper.getWords("1151"));
                }));
                
                OnEndUpdating(null);
                return;
            }
            /*-----Check MD5 (optional) of .exe-----*/
            string serverMD5 = updater.AskForMD5(); // get from server

            // Without a server MD5 the file size picks the message: a zero-byte file means the
            // installer never arrived, any other size means only the checksum is missing. The file
            // is deleted either way.
            if (String.IsNullOrEmpty(serverMD5))
            {
                Int64 length = new FileInfo(pathFile).Length;
                if (length > 0) //ERROR WITH MD5
                {
                    logger.Debug("Update failed: cannot receive MD5 from server");
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        MessageBox.Show(Helper.Helper.getWords("1162") + ": " + Helper.Helper.getWords("1164"), Helper.Helper.getWords("1151"));
                    }));
                }
                else //ERROR (FILE 0 BYTE!)
                {
                    logger.Debug("Update failed: cannot receive installer.exe from server");
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        MessageBox.Show(Helper.Helper.getWords("1162") + ": " + Helper.Helper.getWords("1165"), Helper.Helper.getWords("1151"));
                    }));
                }
                File.Delete(pathFile);
                OnEndUpdating(null);
                return;
            }


            // GetMd5 yields 32 lowercase hex digits and the comparison below is case-sensitive, so
            // the server value must be lowercase too.
            String clientMD5 = GetMd5(pathFile);

            logger.Info("Checking MD5");
            if (serverMD5.Equals(clientMD5))
            {
                // On a match the installer starts and this process ends, so EndUpdating is not
                // raised on success.
                LaunchAndDie(pathFile, response.file, updater.debug);
            }
            else
            {
                MessageBoxResult result = MessageBoxResult.No;
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    result = MessageBox.Show(Helper.Helper.getWords("1166"), Helper.Helper.getWords("1151"), MessageBoxButton.YesNo);
                }));
                // Yes goes through retry, which reruns the whole Update sequence, including the
                // server request and the download.
                if (result == MessageBoxResult.Yes)
                {
                    logger.Debug("Error with md5 check... -> Restarting");
                    retry(retryNumber);
                }
                else
                {
                    logger.Debug("Error with md5 check... -> Closing");
                    OnEndUpdating(null); //close
                }
            }
        }

        /// <summary>
        /// Every call shown passes null as the event arguments; handlers receive this manager as
        /// sender.
        /// </summary>
        public virtual void OnEndUpdating(EventArgs e)
        {
            if (EndUpdating != null) EndUpdating(this, e);
        }

        /*----Unit Procedure----*/

        private static Boolean IsInTempPath(String fileName)
        {
            // An empty name is accepted, so the check only constrains names that are present.
            if (String.IsNullOrEmpty(fileName))
                return true;
            try
            {
                // Resolving both paths normalizes segments such as ..; for example setup.exe
                // resolves inside the temp folder and passes, while ..\setup.exe resolves to its
                // parent and fails the prefix test.
                String baseDir = Path.GetFullPath(Path.GetTempPath());
                String full = Path.GetFullPath(Path.GetTempPath() + fileName);
                // Requiring a longer path also rejects a name that resolves to the temp folder
                // itself, such as a single dot.
                return full.Length > baseDir.Length && full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // Names that GetFullPath cannot resolve, such as ones with invalid characters,
                // count as outside.
                return false;
            }
        }

        private String GetMd5(String pathFile)
        {
            using (MD5 md5 = MD5.Create())
            {
                using (FileStream stream = File.OpenRead(pathFile))
                {
                    // BitConverter gives text like 9E-10-7D; dropping the dashes and lowering the
                    // case gives the form compared with the server value.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", String.Empty).ToLower();
                }
            }
        }

        private void LaunchAndDie(String pathFile, String fileName, Boolean debug)
        {
            logger.Info("Launch installer and exit");
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // Outside debug mode the installer is started with the /S argument; in debug mode
                // it gets no arguments.
                if (!debug)
                    startInfo.Arguments = " /S";
                startInfo.FileName = pathFile;
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1168") + ": " + e.Message, Helper.Helper.getWords("1167"));
                }));

                logger.Debug("Failed to start installer: {0}", e.Message);
                OnEndUpdating(null);
                return;
            }

            // Killing the process ends the updater at once without raising EndUpdating, leaving
            // the installer running on its own.
            Process.GetCurrentProcess().Kill(); //killing updater
        }

        private void retry(int retry)
        {
            // Incremented before the limit test, so the rerun Update sees a non-zero count and
            // skips the confirmation dialog.
            retryNumber++;
            if (retryNumber < retryMax)
                Update();
            else
            {
                // After the last allowed attempt the user is shown the retry limit and the session
                // ends.
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Helper.Helper.getWords("1171") + ". " + Helper.Helper.getWords("1169") + ": " + retryMax, Helper.Helper.getWords("1162"));
                }));
                OnEndUpdating(null);
            }
        }
    }
}

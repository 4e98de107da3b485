/*
 * Holds the server base address and four path suffixes. Updater appends each suffix directly to
 * the base address without adding any separator, so the base and each suffix must join into a
 * complete address as they stand.
 */
using System;

namespace Updater
{
    public class ServerInfo
    {
        public String serverUrl;
        public String requireUpdate;
        public String requireInstaller;
        public String deleteInstaller;
        public String requireMD5;


        public ServerInfo(String serverUrl, String requireUpdate, String requireInstaller, String deleteInstaller, String requireMD5)
        {
            this.serverUrl = serverUrl;
            this.requireUpdate = requireUpdate;
            this.requireInstaller = requireInstaller;
            this.deleteInstaller = deleteInstaller;
            this.requireMD5 = requireMD5;
        }
    }
}

/*
 * Carries the client's identity, installed file versions, data file names and folders, and is
 * serialized to indented JSON as the body of the update request. The full constructor also records
 * the running process name as callerName. The empty constructor leaves every property at its
 * default, so callerName is null and ID is zero.
 */
using System;
using System.Security;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json;
using System.Security.Cryptography;

namespace Updater
{
    public class UpdateData 
    {
        public int ID { get; set; }
        public String member { get; set; }
        public String password { get; set; }
        public FileVersion[] versions { get; set; }
        public String[] datafiles { get; set; }
        public String callerName { get; set; }
        public String installDir { get; set; }
        public String appdataDir { get; set; }

        public UpdateData() { }

        public UpdateData(int id, String member, String password, FileVersion[] versions, String[] datafiles, String installDir, String appdataDir)
        {
            this.ID = id;
            this.member = member;
            this.password = password;
            this.datafiles = datafiles;
            this.versions = versions;
            this.callerName = Process.GetCurrentProcess().ProcessName;
            this.installDir = installDir;
            this.appdataDir = appdataDir;
        }
    }
}

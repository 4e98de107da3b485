/*
 * Server reply read from JSON: an access flag, an update flag and the installer file name.
 */
using System;

namespace Updater
{
    public class InstallerData
    {
        public bool enabled { get; set; }
        public bool updatable { get; set; }
        public String file { get; set; }

        public InstallerData() { }
    }
}

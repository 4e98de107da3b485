/*
 * Pairs a name with a version string; an instance can be created empty and filled through its
 * properties afterwards.
 */
using System;

namespace Updater
{
    public class FileVersion
    {
        public String name { get; set; }
        public String version { get; set; }
        
        public FileVersion() { }

        public FileVersion(String name, String version)
        {
            this.name = name;
            this.version = version;
        }
    }
}

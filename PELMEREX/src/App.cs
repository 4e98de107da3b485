using System;
using System.Windows;

namespace PELMEREX
{
    /// <summary>
    /// Starts PELMEREX as the suite's launcher calls it: PELMEREX.exe userID unpackDirectory.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main(string[] args)
        {
            new App().Run(new MainWindow(int.Parse(args[0]), args[1]));
        }
    }
}

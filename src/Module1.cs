/*
 * Replaces SoilMate.exe in the application directory with a newer download and starts it. It reads
 * an XML feed from the UpdateURL app setting and takes the download url from the root element's
 * version element. The current executable is renamed to a backup before downloading into its
 * place. If the download throws, the backup is renamed back and the exception is rethrown.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Microsoft.VisualBasic;
using smupdate.My;

namespace smupdate
{
    internal static class Module1
    {
        [STAThread]
        public static void Main()
        {
            Console.WriteLine("Checking latest version....");
            var startPointURL = new Uri(ConfigurationManager.AppSettings["UpdateURL"]);
            var doc = XDocument.Load(startPointURL.AbsoluteUri);
            // The query is lazy, so ElementAtOrDefault(0) projects only the first descendant,
            // which is the root element.
            var updaterList = doc.Descendants().Select(updater => new
            {
                corever = updater.Element("version").Element("corever").Value,
                soundver = updater.Element("version").Element("soundver").Value,
                url = updater.Element("version").Element("url").Value
            });
            var downloader = new WebClient();
            var latest = updaterList.ElementAtOrDefault(0);
            var uniqueID = default(Guid);
            uniqueID = Guid.NewGuid();
            Console.WriteLine("Creating backup of current application....");
            string origFileName = MyProject.Application.Info.DirectoryPath + @"\SoilMate.exe";
            // The new GUID gives each backup a distinct name, so repeated runs don't collide with
            // earlier backups.
            string backupFileName = MyProject.Application.Info.DirectoryPath + @"\" + uniqueID.ToString() + @"_SoilMate.exe";
            if (File.Exists(origFileName))
                FileSystem.Rename(origFileName, backupFileName);
            Console.WriteLine("Downloading latest version....");
            try
            {
                downloader.DownloadFile(latest.url, origFileName);
            }
            catch
            {
                // The check covers the case where no original existed, so no backup was made.
                if (File.Exists(backupFileName))
                    FileSystem.Rename(backupFileName, origFileName);
                throw;
            }
            Console.WriteLine("Launching application....");
            Process.Start(origFileName);
        }
    }
}

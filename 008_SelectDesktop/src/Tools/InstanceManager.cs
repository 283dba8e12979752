/*
 * Detects whether the application is already running by looking for processes with the entry
 * assembly's executable name whose main window title is a fixed prefix followed by the build
 * configuration. The second method also requires the same Windows session.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using SelectConfiguration;

namespace SelectDesktop.Tools
{
    public class InstanceManager
    {
        public static bool IsOtherInstanceRunning()
        {
            string currentPath = Assembly.GetEntryAssembly()?.Location;
            // With no entry assembly location there is nothing to match by name, so both checks
            // answer no.
            if (currentPath == null) 
                return false;
            int processCount = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(currentPath)).ToList()
                .Where(p => p.MainWindowTitle.Equals("Select 8 " + Config.BuildConfiguration.ToString()))
                .Count();
            return processCount > 0;
        }

        public static bool IsOtherInstanceRunningForCurrentUser()
        {
            string currentPath = Assembly.GetEntryAssembly()?.Location;
            if (currentPath == null)
                return false;
            // Comparing SessionId with the current process ignores matching instances running in
            // other logged-on sessions.
            int currentSessionID = Process.GetCurrentProcess().SessionId;
            int processCount = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(currentPath)).ToList()
                .Where(p => p.MainWindowTitle.Equals("Select 8 " + Config.BuildConfiguration.ToString()))
                .Where(p => p.SessionId == currentSessionID)
                .Count();
            return processCount > 0;
        }
    }
}

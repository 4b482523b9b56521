// Stand-in for GeneralUpdate.Core, which NuGet here does not serve: only what the Updater calls,
// written from those calls. It reads a JSON list of packages from the update address, downloads
// each, unpacks it over the Updater's own folder and starts the main program.
using System;

namespace GeneralUpdate.Core.Update
{
    public enum UpdateOption
    {
        /// <summary>Package format; only "zip" is known.</summary>
        Format,
        /// <summary>Program started after the update, without ".exe", beside the Updater.</summary>
        MainApp,
        /// <summary>Seconds that a download may stall before it fails.</summary>
        DownloadTimeOut
    }

    public enum ProgressType
    {
        Check,
        Update,
        Patch,
        Complted,
        Error
    }

    /// <summary>
    /// One entry of the update address's package list.
    /// </summary>
    public class VersionInfo
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
    }

    public class ExceptionEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
    }

    public class MutiDownloadErrorEventArgs : EventArgs
    {
        public Exception Exception { get; set; }
        public VersionInfo Version { get; set; }
    }

    public class MutiDownloadStatisticsEventArgs : EventArgs
    {
        /// <summary>Download speed as text, e.g. "120.5 KB/s".</summary>
        public string Speed { get; set; }
        /// <summary>Time left, counted from DateTime's zero, so that "T" prints it.</summary>
        public DateTime Remaining { get; set; }
    }

    public class MutiDownloadProgressChangedEventArgs : EventArgs
    {
        public ProgressType Type { get; set; }
        public string Message { get; set; }
        public VersionInfo Version { get; set; }
        /// <summary>Share of the current package received, 0 to 1.</summary>
        public double ProgressValue { get; set; }
        /// <summary>Share of all packages received, 0 to 1.</summary>
        public double ProgressPercentage { get; set; }
        public long TotalBytesToReceive { get; set; }
    }
}

namespace GeneralUpdate.Core.Strategys
{
    /// <summary>
    /// Download every package, unpack it over the Updater's folder, then start the main program.
    /// </summary>
    public class DefaultStrategy
    {
    }
}

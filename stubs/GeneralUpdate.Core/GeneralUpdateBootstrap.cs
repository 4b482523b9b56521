// Stand-in for GeneralUpdate.Core's bootstrap (see Update.cs): the update runs for real, off the
// caller's thread, and reports through the four events.
using GeneralUpdate.Core.Strategys;
using GeneralUpdate.Core.Update;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GeneralUpdate.Core
{
    public class GeneralUpdateBootstrap
    {
        private readonly Dictionary<UpdateOption, object> _options = new Dictionary<UpdateOption, object>();
        private string _address;

        public event EventHandler<ExceptionEventArgs> Exception;
        public event EventHandler<MutiDownloadErrorEventArgs> MutiDownloadError;
        public event EventHandler<MutiDownloadProgressChangedEventArgs> MutiDownloadProgressChanged;
        public event EventHandler<MutiDownloadStatisticsEventArgs> MutiDownloadStatistics;

        /// <summary>
        /// DefaultStrategy is the only way of updating here, so there is nothing to choose.
        /// </summary>
        public GeneralUpdateBootstrap Strategy<T>() where T : DefaultStrategy, new()
        {
            return this;
        }

        public GeneralUpdateBootstrap Option(UpdateOption option, object value)
        {
            _options[option] = value;
            return this;
        }

        /// <summary>
        /// The update address (an http or file URL), Base64-encoded as UTF-8.
        /// </summary>
        public GeneralUpdateBootstrap RemoteAddressBase64(string base64)
        {
            _address = Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            return this;
        }

        public Task LaunchAsync()
        {
            return Task.Run(() => Launch());
        }

        private void Launch()
        {
            try
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                string format = Convert.ToString(_options[UpdateOption.Format]);
                int timeout = Convert.ToInt32(_options[UpdateOption.DownloadTimeOut]) * 1000;
                // This stub accepts only zip packages, whereas GeneralUpdate.Core also takes 7z
                // packages.
                if (format != "zip")
                {
                    throw new NotSupportedException("Unknown package format: " + format);
                }

                List<VersionInfo> versions;
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    versions = JsonConvert.DeserializeObject<List<VersionInfo>>(client.DownloadString(new Uri(_address)));
                }
                Progress(ProgressType.Check, null, 0, 0, 0, $"{versions.Count} package(s) to update");

                for (int i = 0; i < versions.Count; i++)
                {
                    string file = Path.GetTempFileName();
                    try
                    {
                        Download(versions[i], file, timeout, i, versions.Count);
                    }
                    catch (Exception ex)
                    {
                        MutiDownloadError?.Invoke(this, new MutiDownloadErrorEventArgs { Exception = ex, Version = versions[i] });
                        throw;
                    }
                    Progress(ProgressType.Patch, versions[i], 1, (i + 1.0) / versions.Count, 0, null);
                    using (ZipArchive archive = ZipFile.OpenRead(file))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            string target = Path.Combine(folder, entry.FullName);
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            if (entry.Name.Length > 0)
                            {
                                entry.ExtractToFile(target, true);
                            }
                        }
                    }
                    File.Delete(file);
                }

                Progress(ProgressType.Complted, null, 1, 1, 0, null);
                Process.Start(Path.Combine(folder, _options[UpdateOption.MainApp] + ".exe"));
            }
            catch (Exception ex)
            {
                Progress(ProgressType.Error, null, 0, 0, 0, ex.Message);
                Exception?.Invoke(this, new ExceptionEventArgs { Exception = ex });
            }
        }

        /// <summary>
        /// Fails when the server does not answer, or the data stops coming, within timeout ms.
        /// </summary>
        private void Download(VersionInfo version, string file, int timeout, int index, int count)
        {
            WebRequest request = WebRequest.Create(version.Url);
            request.Timeout = timeout;
            if (request is HttpWebRequest http)
            {
                http.ReadWriteTimeout = timeout;
            }
            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (Stream output = File.Create(file))
            {
                long total = response.ContentLength;
                long received = 0;
                var started = DateTime.Now;
                var reported = DateTime.MinValue;
                var buffer = new byte[81920];
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    received += read;
                    double share = total > 0 ? (double)received / total : 0;
                    Progress(ProgressType.Update, version, share, (index + share) / count, total, null);
                    if ((DateTime.Now - reported).TotalMilliseconds >= 500 || received == total)
                    {
                        reported = DateTime.Now;
                        double seconds = Math.Max((reported - started).TotalSeconds, 0.001);
                        double speed = received / seconds;
                        double left = total > received ? (total - received) / speed : 0;
                        MutiDownloadStatistics?.Invoke(this, new MutiDownloadStatisticsEventArgs
                        {
                            Speed = $"{speed / 1024:0.0} KB/s",
                            Remaining = new DateTime(TimeSpan.FromSeconds(left).Ticks)
                        });
                    }
                }
            }
        }

        private void Progress(ProgressType type, VersionInfo version, double value, double percentage, long total, string message)
        {
            MutiDownloadProgressChanged?.Invoke(this, new MutiDownloadProgressChangedEventArgs
            {
                Type = type,
                Version = version,
                ProgressValue = value,
                ProgressPercentage = percentage,
                TotalBytesToReceive = total,
                Message = message
            });
        }
    }
}

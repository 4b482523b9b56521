/*
 * Drives a self-update from a WPF window. The constructor takes the first command-line argument as
 * a base64 remote address, then configures and starts the update bootstrap. From then on, the
 * bootstrap's events feed the window. Progress and statistics handlers move onto the UI thread
 * before touching controls, while error events are rethrown from their handlers.
 */
using GeneralUpdate.Core;
using GeneralUpdate.Core.Strategys;
using GeneralUpdate.Core.Update;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ExceptionEventArgs = GeneralUpdate.Core.Update.ExceptionEventArgs;

namespace Updater
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(string[] args)
        {
            InitializeComponent();

            CurrentVersion.Text = Application.ResourceAssembly.GetName().Version.ToString();

            // The first argument is required; with an empty args array this indexing throws before
            // any update starts.
            var resultBase64 = args[0];

            Update(resultBase64);
        }

        private void Update(string resultBase64)
        {
            var bootstrap = new GeneralUpdateBootstrap();

            // Handlers are attached before LaunchAsync so that no event raised during the run is
            // missed.
            bootstrap.Exception += OnException;
            bootstrap.MutiDownloadError += OnMutiDownloadError;
            bootstrap.MutiDownloadProgressChanged += OnMutiDownloadProgressChanged;
            bootstrap.MutiDownloadStatistics += OnMutiDownloadStatistics;

            // Sets the default strategy to expect zip packages, names the main app Starter, sets
            // the download timeout to 60 and hands over the base64 address.
            bootstrap.Strategy<DefaultStrategy>().Option(UpdateOption.Format, "zip")
                                                 .Option(UpdateOption.MainApp, "Starter")
                                                 .Option(UpdateOption.DownloadTimeOut, 60)
                                                 .RemoteAddressBase64(resultBase64);
            // The returned task is not awaited, so the constructor returns and the window can show
            // while the update proceeds through the handlers above.
            bootstrap.LaunchAsync();
        }

        private void OnMutiDownloadStatistics(object sender, MutiDownloadStatisticsEventArgs e)
        {
            // Dispatcher.Invoke runs the assignments on the window's thread and blocks the raising
            // thread until they finish, since WPF controls accept changes only from their owning
            // thread.
            Dispatcher.Invoke(() =>
            {
                Speed.Text = e.Speed;
                RemindTime.Text = e.Remaining.ToString("T");
            });
        }

        private void OnException(object sender, ExceptionEventArgs e)
        {
            // Throwing here sends the exception back to whatever code raised the event.
            throw e.Exception;
        }

        private void OnMutiDownloadProgressChanged(object sender, MutiDownloadProgressChangedEventArgs e)
        {
            Action<MutiDownloadProgressChangedEventArgs> action = UpdateUI;
            Dispatcher.Invoke(action, e);
        }

        private void OnMutiDownloadError(object sender, MutiDownloadErrorEventArgs e)
        {
            throw e.Exception;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Process process = Process.GetCurrentProcess();
            // Kill ends the process at once, skipping normal application shutdown.
            process.Kill();
        }

        private void UpdateUI(MutiDownloadProgressChangedEventArgs e)
        {
            // Each case changes only the stage label, except Error, which also turns the bar red;
            // later events do not reset that colour.
            switch (e.Type)
            {
                case ProgressType.Check:
                    Console.WriteLine(e.Message);
                    Title.Text = "检查更新...";
                    break;

                case ProgressType.Update:
                    Console.WriteLine($"{e.Version.Name},{e.ProgressValue},{e.ProgressPercentage},{e.TotalBytesToReceive}");
                    Title.Text = "下载更新...";
                    UpdateVersion.Text = e.Version.Version;
                    break;

                case ProgressType.Patch:
                    Title.Text = "更新文件...";
                    break;

                case ProgressType.Complted:
                    Title.Text = "更新完成";
                    break;

                case ProgressType.Error:
                    Console.WriteLine(e.Message);
                    Title.Text = "更新失败";
                    Progress.Foreground = new SolidColorBrush(Colors.Red);
                    break;
            }

            // Both values are scaled by 100: a ProgressValue of 0.25 puts the bar at 25, and a
            // ProgressPercentage of 0.4567 shows as 45.67%.
            Progress.Value = e.ProgressValue * 100;
            DownLoaded.Text = $"{e.ProgressPercentage * 100:0.00}%";
        }
    }
}

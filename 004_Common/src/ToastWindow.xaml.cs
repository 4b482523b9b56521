/*
 * Shows a topmost window with a tip text and closes it after the given number of seconds. The
 * constructor starts a DispatcherTimer and then shows the window. The first tick stops the timer,
 * unhooks the handler and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace Common 
{
    public partial class ToastWindow : Window
    {
        public ToastWindow(string aTip, double time)
        {
            InitializeComponent();
            this.Topmost = true;

            Tip.Content = aTip;

            StartCloseTimer(time);
            Show();
        }

        void StartCloseTimer(double time)
        {
            DispatcherTimer t = new DispatcherTimer();
            // Fractional values are allowed; 1.5 closes the window after one and a half seconds.
            t.Interval = TimeSpan.FromSeconds(time);
            t.Tick += TimerTick;
            t.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            DispatcherTimer t = (DispatcherTimer)sender;
            t.Stop();
            t.Tick -= TimerTick;
            Close();
        }
    }
}

/*
 * Shows the login form and fills it from saved LoginSettingModel settings. Login posts the
 * workstation, account and password to the server on a BackgroundWorker. On success it saves the
 * settings, copies the returned account, permission and workstation id plus the password into the
 * shared runtime environment, and closes the window. The window is its own DataContext, so its
 * IsLoading and checkbox flags can be bound directly.
 */
using System;
using System.ComponentModel;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Security.Cryptography;
using System.Text;

using NLog;
using Common;
using Common.Utils;
using Common.Models;

using Newtonsoft.Json;


namespace OperationCenter.View.Personal
{
    /// <summary>
    /// Holds the settings kept between runs through SerializeUtils. The constructor reads them, and
    /// a successful login writes them back.
    /// </summary>
    [Serializable()]
    public class LoginSettingModel
    {
        public string WorkStation { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Holds the DPAPI-protected password in Base64 when remembering is on; a successful login
        /// without remembering stores null.
        /// </summary>
        public string Password { get; set; }
        public bool IsRememberPassword { get; set; }
        public bool IsAutoLogin { get; set; }
    }

    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : Window
    {
        private NLog.Logger Logger { get; } = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Each of these three flags defaults to false and is read through the wrapper properties
        /// below.
        /// </summary>
        public static readonly DependencyProperty IsRememberPasswordProperty =
            DependencyProperty.Register("IsRememberPassword", typeof(bool), typeof(LoginWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsAutoLoginProperty =
            DependencyProperty.Register("IsAutoLogin", typeof(bool), typeof(LoginWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(LoginWindow), new PropertyMetadata(false));

        public LoginWindow()
        {
            InitializeComponent();

            // Fills the form from the saved settings. The password box is filled only when
            // remembering was on, using UnprotectPassword to reverse ProtectPassword.
            var model = SerializeUtils.Get<LoginSettingModel>();
            txtWorkStation.Text = model.WorkStation;
            txtAccount.Text = model.Account;

            IsRememberPassword = model.IsRememberPassword;
            IsAutoLogin = model.IsAutoLogin;

            if (IsRememberPassword)
            {
                txtPassword.Password = UnprotectPassword(model.Password);
            }

            this.DataContext = this;
        }

        /// <summary>
        /// Encodes the password as UTF-8, encrypts it with DPAPI for the current Windows user and
        /// returns the result in Base64. Null or empty input comes back unchanged.
        /// </summary>
        private static string ProtectPassword(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                return password;
            }

            byte[] data = Encoding.UTF8.GetBytes(password);
            return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
        }

        private static string UnprotectPassword(string stored)
        {
            if (string.IsNullOrEmpty(stored))
            {
                return stored;
            }

            // If the stored text is not valid Base64, or DPAPI cannot decrypt it for the current
            // user, it is returned unchanged and used as the password text itself.
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Login ignores its sender and event arguments, so null is passed for both.
            if (IsAutoLogin)
            {
                Login(null, null);
            }
        }

        public bool IsRememberPassword
        {
            get { return (bool)GetValue(IsRememberPasswordProperty); }
            set { SetValue(IsRememberPasswordProperty, value); }
        }

        public bool IsAutoLogin
        {
            get { return (bool)GetValue(IsAutoLoginProperty); }
            set { SetValue(IsAutoLoginProperty, value); }
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        private void Login(object sender, RoutedEventArgs e)
        {
            string workStation = txtWorkStation.Text;
            string account = txtAccount.Text;
            string password = txtPassword.Password;

            // All three fields must be non-blank. The first blank one shows the same toast and
            // stops the login.
            if (string.IsNullOrWhiteSpace(workStation))
            {
                Toast.Show(LanguageResource.Get("提示-请填写完整"));
                return;
            }

            if (string.IsNullOrWhiteSpace(account))
            {
                Toast.Show(LanguageResource.Get("提示-请填写完整"));
                return;
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                Toast.Show(LanguageResource.Get("提示-请填写完整"));
                return;
            }


            // Dependency properties can only be read on the window's thread. Their values are
            // copied into locals here because DoWork runs on a worker thread.
            bool isRememberPassword = IsRememberPassword;
            bool isAutoLogin = IsAutoLogin;
            var worker = new BackgroundWorker();
            worker.DoWork += (s, ev) =>
            {
                // IsLoading is set through the dispatcher for the same thread reason;
                // RunWorkerCompleted clears it again.
                this.Dispatcher.Invoke( new Action(() => { IsLoading = true; }) );

                var loginData = new { workStation = workStation, account = account, password = password };
                string parameters = JsonConvert.SerializeObject(loginData);
                // Posts the JSON body with a timeout argument of 60000 and expects a dictionary as
                // the response data.
                var result = DataRequest.Post<Dictionary<string, object>>("/dms-operation-center/user/login", parameters, 60000);
                if (result.Status == "success")
                {
                    var model = SerializeUtils.Get<LoginSettingModel>();
                    model.WorkStation = workStation;
                    model.Account = account;
                    // Turning remembering off saves null here, which drops any password stored by
                    // an earlier login.
                    model.Password = isRememberPassword ? ProtectPassword(password) : null;
                    model.IsRememberPassword = isRememberPassword;
                    model.IsAutoLogin = isAutoLogin;
                    SerializeUtils.Save<LoginSettingModel>();

                    Dictionary<string, object> data = result.Data;
                    // If the returned data lacks a key, the indexer throws; that ends DoWork and
                    // reaches RunWorkerCompleted as ev.Error. A value that is not a string is
                    // stored as null.
                    if (data != null && data.Count > 0)
                    {
                        ((Dictionary<string, object>)Common.ApplicationRuntime.Environment)["DataRequest.Key"] = data["account"] as string;
                        ((Dictionary<string, object>)Common.ApplicationRuntime.Environment)["DataRequest.Secret"] = password;
                        ((Dictionary<string, object>)Common.ApplicationRuntime.Environment)["Permission"] = data["permission"] as string;
                        ((Dictionary<string, object>)Common.ApplicationRuntime.Environment)["WorkStationId"] = data["workStationId"] as string;
                    }

                    // The window is hidden first and then closed, and each step is dispatched to
                    // the UI thread.
                    this.Dispatcher.Invoke(new Action(() => {
                        this.Visibility = Visibility.Collapsed;
                    }));

                    this.Dispatcher.Invoke(new Action(() => {
                        Close();
                    }));
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() => {
                        MessageBox.Show($"{LanguageResource.Get("登录失败")} {result.Message}");
                    }));
                }
            };
            worker.RunWorkerCompleted += (s, ev) =>
            {
                // RunWorkerCompleted runs on the thread that started the worker, here the UI
                // thread, so this message box needs no dispatcher. IsLoading is cleared after
                // success, failure and exceptions alike.
                if (ev.Error != null)
                {
                    MessageBox.Show($"{LanguageResource.Get("登录失败")} {ev.Error.Message}");
                }

                this.Dispatcher.Invoke(new Action(() => { IsLoading = false; }));
            };
            worker.RunWorkerAsync();
        }
    }
}

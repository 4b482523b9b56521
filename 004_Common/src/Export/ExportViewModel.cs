/*
 * Backs an export dialog whose fields bind to notifying properties and whose buttons run the
 * commands. SetCommand and CheckedChangedCommand build a default path from the fixed download
 * folder, Name, today's date and the chosen extension. BrowseCommand lets the user pick the path
 * instead. Save takes the DataSouce rows whose IsSelected column is true, or every row after
 * confirmation, and writes them with Columns through ExcelGrid.ToExcel. It then optionally closes
 * the window and opens the file. ToExcel writes whichever format box is checked; the boxes only
 * choose the extension.
 */
using System.Data;
using System.Collections.Generic;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Commands;
using System.Windows;
using System;
using System.IO;
using Common.Ext.Models;

namespace Common.Export
{
    public class ExportViewModel : NotificationObject
    {
        /// <summary>
        /// These fields are public; assigning them directly skips change notification, while the
        /// properties below raise it.
        /// </summary>
        public DataTable _dataSouce;
        public List<ExcelGridTextColumn> _columns;
        public string _name;
        public string _localDirectory;
        public string _speedOfProgress = LanguageResource.Get("Lang.NotStarted");
        public bool _csvCheck = false;
        public bool _close = true;
        public bool _open = true;
        public bool _excelCheck = true;
        public DelegateCommand CheckedChangedCommand { private set; get; }
        public DelegateCommand SetCommand { private set; get; }
        public DelegateCommand BrowseCommand { private set; get; }
        /// <summary>
        /// Save and Cancel receive the dialog Window as command parameter so they can close it.
        /// </summary>
        public DelegateCommand<Window> SaveCommand { set; get; }
        public DelegateCommand<Window> CancelCommand { set; get; }
        public DataTable DataSouce
        {
            get => _dataSouce;
            set
            {
                _dataSouce = value;
                RaisePropertyChanged(nameof(DataSouce));
            }
        }
        public List<ExcelGridTextColumn> Columns
        {
            get => _columns;
            set
            {
                _columns = value;
                RaisePropertyChanged(nameof(Columns));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }
        public string LocalDirectory
        {
            get => _localDirectory;
            set
            {
                _localDirectory = value;
                RaisePropertyChanged(nameof(LocalDirectory));
            }
        }
        public string SpeedOfProgress
        {
            get => _speedOfProgress;
            set
            {
                _speedOfProgress = value;
                RaisePropertyChanged(nameof(SpeedOfProgress));
            }
        }
        public bool CsvCheck
        {
            get => _csvCheck;
            set
            {
                _csvCheck = value;
                RaisePropertyChanged(nameof(CsvCheck));
            }
        }
        public bool Close
        {
            get => _close;
            set
            {
                _close = value;
                RaisePropertyChanged(nameof(Close));
            }
        }
        public bool Open
        {
            get => _open;
            set
            {
                _open = value;
                RaisePropertyChanged(nameof(Open));
            }
        }
        public bool ExcelCheck
        {
            get => _excelCheck;
            set
            {
                _excelCheck = value;
                RaisePropertyChanged(nameof(ExcelCheck));
            }
        }
        public ExportViewModel()
        {
            CheckedChangedCommand = new DelegateCommand(CheckedChanged);
            SetCommand = new DelegateCommand(SetLocalDirectory);
            BrowseCommand = new DelegateCommand(Browse);
            SaveCommand = new DelegateCommand<Window>(Save);
            CancelCommand = new DelegateCommand<Window>(Cancel);
        }
        /// <summary>
        /// With Name "Orders" the path becomes C:\DownloadFile\Orders-yyyyMMdd.xlsx, with today's
        /// date in that format. CSV wins when both boxes are checked because it is tested last.
        /// With neither box checked there is no extension. If the folder cannot be created, a
        /// message is shown and LocalDirectory is left unchanged.
        /// </summary>
        public void SetLocalDirectory()
        {
            try
            {
                string localDirectory = @"C:\DownloadFile\";
                string type = null;
                if (!Directory.Exists(localDirectory))
                {
                    Directory.CreateDirectory(localDirectory);
                }
                if (ExcelCheck)
                {
                    type = ".xlsx";
                }
                if (CsvCheck)
                {
                    type = ".csv";
                }
                //默认保存地址
                LocalDirectory =  localDirectory + Name + "-" + DateTime.Now.ToString("yyyyMMdd") + type;
            }
            catch
            {
                MessageBox.Show(LanguageResource.Get("Lang.SetPower"));
            }            
        }
        /// <summary>
        /// Builds the same default path as SetLocalDirectory but neither creates the folder nor
        /// catches exceptions; ToExcel creates the folder when the file is saved.
        /// </summary>
        public void CheckedChanged()  //下载格式
        {
            string localDirectory = @"C:\DownloadFile\";
            string type = null;
            //默认保存地址
            if (ExcelCheck)
            {
                type = ".xlsx";
            }
            if (CsvCheck)
            {
                type = ".csv";
            }
            LocalDirectory =  localDirectory + Name + "-" + DateTime.Now.ToString("yyyyMMdd") + type;
        }
        #region
        public void Save(Window win)
        {
            if(DataSouce == null || DataSouce.Rows.Count == 0)
            {
                MessageBox.Show(LanguageResource.Get("Lang.NoDataSelected"));
                return;
            }
            try
            {
                // DataSouce must have an IsSelected column. If it does not, Select throws and the
                // catch shows the failure in SpeedOfProgress.
                DataRow[] seldata = DataSouce.Select("IsSelected = True");
                ExcelGrid dg = new ExcelGrid();
                // A null Columns list makes AddRange throw, which also ends in the catch.
                dg.Columns.AddRange(Columns);
                //如果没有选中任何行 询问导出所有
                if (seldata.Length == 0)
                {
                    var m = MessageBox.Show(LanguageResource.Get("Lang.ConfirmExportAll"), LanguageResource.Get("Lang.Title.Alert"), MessageBoxButton.OKCancel, MessageBoxImage.Question);
                    if (m == MessageBoxResult.OK)
                    {
                        SpeedOfProgress = LanguageResource.Get("Lang.ExportingPleaseWait");
                        dg.ItemSource = this.DataSouce;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Clone copies only the schema; CopyToDataTable then adds the selected rows,
                    // so only those are exported.
                    dg.ItemSource = this.DataSouce.Clone();
                    seldata.CopyToDataTable(dg.ItemSource, LoadOption.OverwriteChanges);
                }
                // The path is checked only after the export-all prompt, so an empty path still
                // asks first.
                if (!string.IsNullOrWhiteSpace(LocalDirectory))
                {
                    SpeedOfProgress = LanguageResource.Get("Lang.ExportingPleaseWait");
                    // No progress callback is passed, so SpeedOfProgress changes only before and
                    // after the whole write.
                    dg.ToExcel(LocalDirectory);
                    SpeedOfProgress = LanguageResource.Get("Lang.ExportSucces");
                    if (Close)
                    {
                        win.Close();
                    }
                    if (Open)
                    {
                        // Starting a process with a file path opens the file in the application
                        // the shell associates with it.
                        System.Diagnostics.Process.Start(LocalDirectory);
                    }
                }
                else
                {
                    MessageBox.Show(LanguageResource.Get("Lang.PleaseSaveSelected"));
                    return;
                }
            }
            catch(Exception ex)
            {
                // A failure is reported through the progress text rather than a dialog, and the
                // window stays open.
                var msg = ex.Message;
                SpeedOfProgress = LanguageResource.Get("Lang.ExportFailure") + ":" + msg;
            }
        }
        #endregion
        public void Browse()
        {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
            // Only ExcelCheck is tested here; any other state offers the CSV filter.
            if (ExcelCheck)
            {
                sfd.Filter = "excel|*.xlsx";
                sfd.DefaultExt = "xlsx";
            }
            else
            {
                sfd.Filter = "CSV|*.csv";
                sfd.DefaultExt = "csv";
            }

            // Without a Name, the suggested file name is just the date.
            string excelname = DateTime.Now.ToString("yyyyMMdd");
            if (!string.IsNullOrWhiteSpace(Name))
            {
                excelname = Name + "-" + DateTime.Now.ToString("yyyyMMdd");
            }
            sfd.FileName = excelname;
            // If the dialog is cancelled, LocalDirectory keeps its previous value.
            if (sfd.ShowDialog() == true)
            {
                LocalDirectory = sfd.FileName;
            }
        }
        public void Cancel(Window win)
        {
            win.Close();
        }
    }
}

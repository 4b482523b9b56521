/*
 * Drives the delivery-station list screen: search filters, a paged query, and the add, edit and
 * delete actions. Query sends the filters on a BackgroundWorker thread, then posts the row copying
 * to the WPF dispatcher, which replaces StationDataTable; IsLoading is set while the worker runs.
 * Add and Update open modal windows, passing the selected id and operation type into the edit view
 * model first, and run a fresh query when the dialog returns true. Delete posts the selected row's
 * id and also reloads from the first page. Offset and Limit carry state from one "load more" query
 * to the next.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Common;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using OperationCenter.Models;
using OperationCenter.View;
using System.ComponentModel;

namespace OperationCenter.ViewModel
{
    public class DeliveryStationListViewModel : NotificationObject
    {
        #region 业务类
        #region  Command
        /// <summary>
        /// 添加
        /// </summary>
        public DelegateCommand AddBrancheCommand { get; private set; }
        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand<string> QueryCommand { get; private set; }
        /// <summary>
        /// 编辑
        /// </summary>
        public DelegateCommand<string> UpdateCommand { get; private set; }
        /// <summary>
        /// 删除
        /// </summary>
        public DelegateCommand DeleteBrancheCommand { get; private set; }
        #endregion

        #region  Properties
        /// <summary>
        /// Paging is 1-based: the first page starts at record 1.
        /// </summary>
        int _offset = 1;//分页从第几条记录开始
        int _limit = 50;//每页显示多少条记录
        /// <summary>
        /// Nullable to suit the binding. Query sets it true while the worker runs and false once it
        /// completes.
        /// </summary>
        bool? _isLoading = false;

        private string _deliveryStationNumber;
        /// <summary>
        /// 网点编码
        /// </summary>
        public string DeliveryStationNumber
        {
            get { return _deliveryStationNumber; }
            set { _deliveryStationNumber = value; this.RaisePropertyChanged("DeliveryStationNumber"); }
        }

        private string _deliveryStationName;
        /// <summary>
        /// 网点名称
        /// </summary>
        public string DeliveryStationName
        {
            get { return _deliveryStationName; }
            set { _deliveryStationName = value; this.RaisePropertyChanged("DeliveryStationName"); }
        }
        private string _deliveryStationCity;
        /// <summary>
        /// 网点城市
        /// </summary>
        public string DeliveryStationCity
        {
            get { return _deliveryStationCity; }
            set { _deliveryStationCity = value; this.RaisePropertyChanged("DeliveryStationCity"); }
        }
        private string _deliveryStationPostCode;
        /// <summary>
        /// 网点邮编
        /// </summary>
        public string DeliveryStationPostCode
        {
            get { return _deliveryStationPostCode; }
            set { _deliveryStationPostCode = value; this.RaisePropertyChanged("DeliveryStationPostCode"); }
        }

        private string _contactPhone;
        /// <summary>
        /// 联系电话
        /// </summary>
        public string ContactPhone
        {
            get { return _contactPhone; }
            set { _contactPhone = value; this.RaisePropertyChanged("ContactPhone"); }
        }

        private string _contactEmail;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string ContactEmail
        {
            get { return _contactEmail; }
            set { _contactEmail = value; this.RaisePropertyChanged("ContactEmail"); }
        }

        /// <summary>
        /// Sent as it stands, including null, unlike the other text filters, which become "" when
        /// unset.
        /// </summary>
        private string _deliveryStationStatus;
        /// <summary>
        /// 状态
        /// </summary>
        public string DeliveryStationStatus
        {
            get { return _deliveryStationStatus; }
            set { _deliveryStationStatus = value; this.RaisePropertyChanged("DeliveryStationStatus"); }
        }

        /// <summary>
        /// Sent as "yyyy-MM-dd", or "" when no date is chosen. The same applies to PickUpEndTime.
        /// </summary>
        private DateTime? _pickUpBeginTime;
        /// <summary>
        /// 取件开始日期
        /// </summary>
        public DateTime? PickUpBeginTime
        {
            get { return _pickUpBeginTime; }
            set { _pickUpBeginTime = value; this.RaisePropertyChanged("PickUpBeginTime"); }
        }
        private DateTime? _pickUpEndTime;
        /// <summary>
        /// 取件结束日期
        /// </summary>
        public DateTime? PickUpEndTime
        {
            get { return _pickUpEndTime; }
            set { _pickUpEndTime = value; this.RaisePropertyChanged("PickUpEndTime"); }
        }

        /// <summary>
        /// Replaced with a new collection on every query, never appended to. Row Status holds
        /// display text rather than the server's status word.
        /// </summary>
        private ObservableCollection<DeliveryStation> _stationDataTable;
        /// <summary>
        /// 列表
        /// </summary>
        public ObservableCollection<DeliveryStation> StationDataTable
        {
            get { return _stationDataTable; }
            set { _stationDataTable = value; this.RaisePropertyChanged("StationDataTable"); }
        }
        /// <summary>
        /// The row that Update and Delete act on. A null row, or a row without an Id, makes both do
        /// nothing.
        /// </summary>
        private DeliveryStation _selectStationRow;
        public DeliveryStation SelectStationRow
        {
            get { return _selectStationRow; }
            set { _selectStationRow = value; this.RaisePropertyChanged("SelectStationRow"); }
        }

        /// <summary>
        /// 分页从第几条记录开始
        /// </summary>
        public int Offset
        {
            // Changed only by Query. It raises no change notification.
            get { return _offset; }
            set { _offset = value; }
        }
        /// <summary>
        /// 每页显示多少条记录
        /// </summary>
        public int Limit
        {
            get { return _limit; }
            set { _limit = value; this.RaisePropertyChanged("Limit"); }
        }
        /// <summary>
        ///  正在加载loading图标
        /// </summary>
        public bool? IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; this.RaisePropertyChanged("IsLoading"); }
        }
        #endregion

        /// <summary>
        /// Commands are bound once here. Query and Update take a string parameter from the view.
        /// </summary>
        public DeliveryStationListViewModel()
        {
            this.AddBrancheCommand = new DelegateCommand(AddDeliveryStation);
            this.QueryCommand = new DelegateCommand<string>(Query);
            this.UpdateCommand = new DelegateCommand<string>(Update);
            this.DeleteBrancheCommand = new DelegateCommand(DeleteDeliveryStation);
        }
        /// <summary>
        /// The window's DataContext must be a DeliveryStationAddViewModel: `as` yields null for any
        /// other type, and the assignment below then throws. A null StationID is passed in.
        /// </summary>
        private void AddDeliveryStation()
        {
            var _userview = new DeliveryStationAddWindow();

            (_userview.DataContext as DeliveryStationAddViewModel).StationID = null;
            var result = _userview.ShowDialog();
            if (result == true)
            {
                // "1" resets paging, so the list reloads from record 1 with the current filters.
                Query("1");
            }
        }
        /// <summary>
        /// type becomes the edit view model's OperationType. "Check" opens the dialog read-only by
        /// hiding its edit button.
        /// </summary>
        private void Update(string type)
        {
            // With no row selected there is nothing to open.
            if (SelectStationRow?.Id == null)
            {
                return;
            }

            // StationID and OperationType are set before ShowDialog because the edit view model's
            // Query reads them and they raise no notification.
            var _userview = new DeliveryStationEditWindow();
            (_userview.DataContext as DeliveryStationEditViewModel).StationID = SelectStationRow.Id;
            (_userview.DataContext as DeliveryStationEditViewModel).OperationType = type;
            var result = _userview.ShowDialog();
            if (result == true)
            {
                Query("1");
            }
        }
        /// <summary>
        /// Posts the selected id at once and, on success, reloads from the first page. Errors show
        /// the stack trace.
        /// </summary>
        private void DeleteDeliveryStation()
        {
            try
            {
                if (SelectStationRow?.Id == null)
                {
                    return;
                }
                object delete = new { id = SelectStationRow.Id };
                string delete_json = JsonConvert.SerializeObject(delete);
                Result<int?> result = DataRequest.Post<int?>("/dms-operation-center/delivery-station/delete", delete_json);
                if (result.Status == "success")
                {
                    Common.Utils.Toast.Show(LanguageResource.Get("删除成功"));
                    Query("1");
                }
                else
                {
                    MessageBox.Show(LanguageResource.Get("删除失败") + ":" + result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.StackTrace);
            }

        }

        /// <summary>
        /// type "1" runs a fresh query for the first 50 rows and resets Offset and Limit; any other
        /// value moves Offset past the rows last asked for and doubles Limit, e.g. 1/50 becomes
        /// 51/100.
        /// </summary>
        private void Query(string type)
        {
            try
            {
                // A new worker is created per call, so overlapping queries can run at once and
                // each replaces StationDataTable when it finishes.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    // Set from the worker thread inside DoWork, and cleared in RunWorkerCompleted.
                    this.IsLoading = true;

                    object query = new object();
                    if (type == "1")
                    {
                        this.Offset = 1;
                        this.Limit = 50;
                        // This object and the one in the other branch differ only in offset and
                        // limit. Null text filters become "", while status may stay null.
                        query = new
                        {
                            code = DeliveryStationNumber == null ? "" : DeliveryStationNumber,
                            name = DeliveryStationName == null ? "" : DeliveryStationName,
                            city = DeliveryStationCity == null ? "" : DeliveryStationCity,
                            postcode = DeliveryStationPostCode == null ? "" : DeliveryStationPostCode,
                            contactNumber = ContactPhone == null ? "" : ContactPhone,
                            contactEmail = ContactEmail == null ? "" : ContactEmail,
                            status = DeliveryStationStatus,
                            startTime = PickUpBeginTime == null ? "" : PickUpBeginTime.Value.ToString("yyyy-MM-dd"),
                            endTime = PickUpEndTime == null ? "" : PickUpEndTime.Value.ToString("yyyy-MM-dd"),
                            offset = 1,
                            limit = 50
                        };
                    }
                    else
                    {
                        // Continuing the example, a further call turns 51/100 into 151/200: Offset
                        // adds the current Limit, and Limit then doubles.
                        this.Offset += this.Limit;
                        this.Limit += this.Limit;
                        query = new
                        {
                            code = DeliveryStationNumber == null ? "" : DeliveryStationNumber,
                            name = DeliveryStationName == null ? "" : DeliveryStationName,
                            city = DeliveryStationCity == null ? "" : DeliveryStationCity,
                            postcode = DeliveryStationPostCode == null ? "" : DeliveryStationPostCode,
                            contactNumber = ContactPhone == null ? "" : ContactPhone,
                            contactEmail = ContactEmail == null ? "" : ContactEmail,
                            status = DeliveryStationStatus,
                            startTime = PickUpBeginTime == null ? "" : PickUpBeginTime.Value.ToString("yyyy-MM-dd"),
                            endTime = PickUpEndTime == null ? "" : PickUpEndTime.Value.ToString("yyyy-MM-dd"),
                            offset = this.Offset,
                            limit = this.Limit,
                        };
                    }

                    string query_json = JsonConvert.SerializeObject(query);

                    // The request runs on the worker thread, so the UI stays responsive during the
                    // call.
                    Result<List<DeliveryStation>> jsonResult = DataRequest.Query<List<DeliveryStation>>("/dms-operation-center/delivery-station/query", query_json);
                    if (jsonResult.Status == "success")
                    {
                        // Rows are copied on the UI thread by way of a thread-pool hop that
                        // installs a dispatcher context and posts the work back. The post is
                        // asynchronous, so RunWorkerCompleted may clear IsLoading before the rows
                        // appear.
                        ThreadPool.QueueUserWorkItem((p) =>
                        {
                            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(System.Windows.Application.Current.Dispatcher));
                            SynchronizationContext.Current.Post((p1) =>
                            {
                                // A new collection per result, so a "load more" call shows only
                                // the newly requested range, such as records 51 to 150.
                                this.StationDataTable = new ObservableCollection<DeliveryStation>();
                                var dataTable = jsonResult.Data;
                                if (dataTable != null)
                                {
                                    for (int i = 0; i < dataTable.Count; i++)
                                    {
                                        DeliveryStation station = new DeliveryStation();
                                        station.Id = dataTable[i].Id;
                                        station.Code = dataTable[i].Code;
                                        station.Name = dataTable[i].Name;
                                        station.StoreSize = dataTable[i].StoreSize;
                                        station.Memo2 = dataTable[i].Memo2;
                                        station.Country = dataTable[i].Country;
                                        station.Province = dataTable[i].Province;
                                        station.City = dataTable[i].City;
                                        station.Addr = dataTable[i].Addr;
                                        station.Coordinate = dataTable[i].Coordinate;
                                        station.Postcode = dataTable[i].Postcode;
                                        station.ContactPerson = dataTable[i].ContactPerson;
                                        station.ContactNumber = dataTable[i].ContactNumber;
                                        station.ContactEmail = dataTable[i].ContactEmail;
                                        station.BankAccount = dataTable[i].BankAccount;
                                        station.Time = dataTable[i].Time;
                                        // Translates the status for display: "Enable" shows as 启用,
                                        // and anything else, including null, shows as 停用.
                                        station.Status = dataTable[i].Status == "Enable" ? "启用" : "停用";
                                        station.Memo1 = dataTable[i].Memo1;
                                        this.StationDataTable.Add(station);
                                    }
                                }
                            }, null);
                        });
                    }
                    else
                    {
                        // A non-success status empties the list without any message. This
                        // assignment runs on the worker thread.
                        this.StationDataTable = new ObservableCollection<DeliveryStation>();
                    }
                };
                // Runs after DoWork returns, whether it succeeded or threw.
                worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    this.IsLoading = false;
                    if (e.Error != null)
                        MessageBox.Show(e.Error.Message);
                };

                // Returns at once, and the query continues in the background.
                worker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // Only catches errors from setting up the worker; exceptions inside DoWork reach
                // RunWorkerCompleted instead, which shows them.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion 执行方法
    }
}

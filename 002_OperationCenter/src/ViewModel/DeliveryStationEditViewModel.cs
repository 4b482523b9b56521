/*
 * Backs the dialog that shows or edits one delivery station. The constructor preloads the
 * working-day list and the province list from WorkingDayData and StationAreaData. The list view
 * model sets StationID and OperationType before showing the window; QueryCommand then fetches that
 * station from the delivery-station query endpoint, copies its fields into the bindable
 * properties, ticks its working days and fills the city list for its province.
 * DeliveryStationAreaChangeCommand refreshes that city list whenever the province name changes.
 * UpdateDeliveryStationCommand validates the form, rebuilds the working-day and postcode values,
 * posts the whole record to the update endpoint and closes the window on success.
 */
using Common;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Newtonsoft.Json;
using OperationCenter.Data;
using OperationCenter.Models;
using OperationCenter.Models.Platform;
using OperationCenter.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace OperationCenter.ViewModel
{
    /// <summary>
    /// StationID and OperationType must be assigned before QueryCommand runs, because Query reads
    /// both and neither raises change notification.
    /// </summary>
    public class DeliveryStationEditViewModel : NotificationObject
    {
        
        #region 业务类
        // Const Define
        private const string EmailReg = @"^([A-Za-z0-9_\-\.一-龥])+\@([A-Za-z0-9_\-\.])+\.([A-Za-z]{2,8})$";
        /// <summary>
        /// Accepts H:MM:SS or HH:MM:SS on a 24-hour clock. For example, "9:05:00" and "23:59:59"
        /// match, while "24:00:00" and "9:5:00" do not, because minutes and seconds need two
        /// digits.
        /// </summary>
        private const string TimeReg = @"^([0-9]|0[0-9]|1[0-9]|2[0-3]):[0-5][0-9]:[0-5][0-9]$";

        #region  Command
        /// <summary>
        /// 查询
        /// </summary>
        public DelegateCommand QueryCommand { get; private set; }
        /// <summary>
        /// 省份修改
        /// </summary>
        public DelegateCommand DeliveryStationAreaChangeCommand { get; private set; }
        /// <summary>
        /// 更新
        /// </summary>
        public DelegateCommand<Window> UpdateDeliveryStationCommand { get; private set; }

        #endregion
        #region  Properties
        // Define Properties
        private Nullable<long> _stationID;
        /// <summary>
        /// Set by the list view model before the dialog opens, and sent back as id on update. It
        /// raises no change notification, so bound controls do not see later changes.
        /// </summary>
        public Nullable<long> StationID
        {
            get { return _stationID; }
            set { _stationID = value; }
        }
        private string _operationType;
        /// <summary>
        /// When the value is "Check", Query sets CheckOrEdit to "Collapsed" to hide the edit
        /// button. Any other value, including null, sets it to "Visible".
        /// </summary>
        public string OperationType
        {
            get { return _operationType; }
            set { _operationType = value; }
        }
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

        /// <summary>
        /// Kept as text. It is loaded from StoreSize and posted back unparsed as storeSize.
        /// </summary>
        private string _inventorySize;
        /// <summary>
        /// 库存数量
        /// </summary>
        public string InventorySize
        {
            get { return _inventorySize; }
            set { _inventorySize = value; this.RaisePropertyChanged("InventorySize"); }
        }

        /// <summary>
        /// Filled once in the constructor. SelectDeliveryStation searches it by name to turn
        /// DeliveryStationArea into a province id.
        /// </summary>
        private ObservableCollection<StationProvince> _deliveryStationProvince;
        /// <summary>
        /// 省份
        /// </summary>
        public ObservableCollection<StationProvince> DeliveryStationProvince
        {
            get { return _deliveryStationProvince; }
            set { _deliveryStationProvince = value; this.RaisePropertyChanged("DeliveryStationProvince"); }
        }
        /// <summary>
        /// Holds the province name, not its id. It is sent as province on update, and
        /// SelectDeliveryStation looks its id up in DeliveryStationProvince.
        /// </summary>
        private string _deliveryStationArea;
        /// <summary>
        /// 网点区域
        /// </summary>
        public string DeliveryStationArea
        {
            get { return _deliveryStationArea; }
            set { _deliveryStationArea = value; this.RaisePropertyChanged("DeliveryStationArea"); }
        }
        /// <summary>
        /// Set only when a province name matches. If nothing matches, it keeps its earlier value,
        /// which is null on a fresh instance, and the city query then uses that value as pid.
        /// </summary>
        private System.Nullable<int> _selectedProvinceId;
        /// <summary>
        /// 所选省份ID
        /// </summary>
        public Nullable<int> SelectedProvinceID
        {
            get { return _selectedProvinceId; }
            set { _selectedProvinceId = value; }
        }

        /// <summary>
        /// Replaced with a new collection on every province lookup. On a non-success status it is
        /// left empty.
        /// </summary>
        private ObservableCollection<StationProvince> _deliveryStationCityFromProvince;
        /// <summary>
        /// 市
        /// </summary>
        public ObservableCollection<StationProvince> DeliveryStationCityFromProvince
        {
            get { return _deliveryStationCityFromProvince; }
            set { _deliveryStationCityFromProvince = value; this.RaisePropertyChanged("DeliveryStationCityFromProvince"); }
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


        private string _deliveryStationAddress;
        /// <summary>
        /// 网点地址
        /// </summary>
        public string DeliveryStationAddress
        {
            get { return _deliveryStationAddress; }
            set { _deliveryStationAddress = value; this.RaisePropertyChanged("DeliveryStationAddress"); }
        }

        /// <summary>
        /// Joined with Latitude as "longitude,latitude" in the update payload. Two empty values
        /// post ",".
        /// </summary>
        private string _longitude;
        /// <summary>
        /// 经度
        /// </summary>
        public string Longitude
        {
            get { return _longitude; }
            set { _longitude = value; this.RaisePropertyChanged("Longitude"); }
        }
        private string _latitude;
        /// <summary>
        /// 纬度
        /// </summary>
        public string Latitude
        {
            get { return _latitude; }
            set { _latitude = value; this.RaisePropertyChanged("Latitude"); }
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

        private string _contactPerson;
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string ContactPerson
        {
            get { return _contactPerson; }
            set { _contactPerson = value; this.RaisePropertyChanged("ContactPerson"); }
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

        private string _collectingBank;
        /// <summary>
        /// 收款银行
        /// </summary>
        public string CollectingBank
        {
            get { return _collectingBank; }
            set { _collectingBank = value; this.RaisePropertyChanged("CollectingBank"); }
        }

        private string _bankAccount;
        /// <summary>
        /// 银行账号
        /// </summary>
        public string BankAccount
        {
            get { return _bankAccount; }
            set { _bankAccount = value; this.RaisePropertyChanged("BankAccount"); }
        }

        /// <summary>
        /// Starts true. Enable and Disable are two separate flags: the update sends "Enable"
        /// whenever this one is true, whatever DeliveryStationDisable holds. A loaded status that
        /// is neither "Enable" nor "Disable" leaves both flags false, and saving then sends
        /// "Disable".
        /// </summary>
        private bool _deliveryStationEnable = true;
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool DeliveryStationEnable
        {
            get { return _deliveryStationEnable; }
            set { _deliveryStationEnable = value; this.RaisePropertyChanged("DeliveryStationEnable"); }
        }

        private bool _deliveryStationDisable;
        /// <summary>
        /// 是否停用
        /// </summary>
        public bool DeliveryStationDisable
        {
            get { return _deliveryStationDisable; }
            set { _deliveryStationDisable = value; this.RaisePropertyChanged("DeliveryStationDisable"); }
        }

        /// <summary>
        /// Required by the update and must match TimeReg. It is loaded from OpenTime and sent as
        /// openTime.
        /// </summary>
        private string _receiptHour;
        /// <summary>
        /// 发货时间
        /// </summary>
        public string ReceiptHour
        {
            get { return _receiptHour; }
            set { _receiptHour = value; this.RaisePropertyChanged("ReceiptHour"); }
        }

        /// <summary>
        /// Like ReceiptHour, it is required and checked against TimeReg. It round-trips through
        /// CloseTime/closeTime.
        /// </summary>
        private string _takeHour;
        /// <summary>
        /// 取件时间
        /// </summary>
        public string TakeHour
        {
            get { return _takeHour; }
            set { _takeHour = value; this.RaisePropertyChanged("TakeHour"); }
        }

        /// <summary>
        /// Comma-separated Value numbers of the selected days, such as "1,3". UpdateDeliveryStation
        /// rebuilds it just before posting. It raises no change notification.
        /// </summary>
        private string weekDay;
        /// <summary>
        /// 上班日
        /// </summary>
        public string WeekDay
        {
            get { return weekDay; }
            set { weekDay = value; }
        }

        /// <summary>
        /// ParsingWeekDay sets IsSelected on these items when a station loads.
        /// UpdateDeliveryStation reads that flag to build WeekDay.
        /// </summary>
        private ObservableCollection<WorkingDay> _workingDayList;
        public ObservableCollection<WorkingDay> WorkingDayList
        {
            get { return _workingDayList; }
            set { _workingDayList = value; RaisePropertyChanged("WorkingDayList"); }
        }

        /// <summary>
        /// Multi-line text with one postcode per line. It is built from the comma-separated
        /// SupportPostcode on load and split back into postcodeList entries on update.
        /// </summary>
        private string _deliveryArea;
        /// <summary>
        /// 配送区域
        /// </summary>
        public string DeliveryArea
        {
            get { return _deliveryArea; }
            set { _deliveryArea = value; this.RaisePropertyChanged("DeliveryArea"); }
        }
        private string _partnersSituation;
        /// <summary>
        /// 合伙人情况
        /// </summary>
        public string PartnersSituation
        {
            get { return _partnersSituation; }
            set { _partnersSituation = value; this.RaisePropertyChanged("PartnersSituation"); }
        }

        private string _memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _memo; }
            set { _memo = value; this.RaisePropertyChanged("Memo"); }
        }
        /// <summary>
        /// Holds a Visibility name as a string, either "Visible" or "Collapsed", set by Query from
        /// OperationType.
        /// </summary>
        private string _checkOrEdit;
        /// <summary>
        /// 区分查看和编辑功能，查看时将编辑按鈕隐藏掉
        /// </summary>
        public string CheckOrEdit
        {
            get { return _checkOrEdit; }
            set { _checkOrEdit = value; this.RaisePropertyChanged("CheckOrEdit"); }
        }
        #endregion

        /// <summary>
        /// Both lookup lists are loaded synchronously here, before any command can run. This means
        /// Query can match province names and tick working days straight away.
        /// </summary>
        public DeliveryStationEditViewModel()
        {
            this.WorkingDayList = new ObservableCollection<WorkingDay>();
            WorkingDayData workingDayData = new WorkingDayData();
            IList<WorkingDay> workingDayList = workingDayData.ProvideValue();
           
            for (int i = 0; i < workingDayList.Count; i++)
            {
                this.WorkingDayList.Add(workingDayList[i]);
            }

            // On a freshly built instance the province collection has not been assigned yet, so
            // this branch runs every time the constructor does.
            if (DeliveryStationProvince == null)
            {
                this.DeliveryStationProvince = new ObservableCollection<StationProvince>();
                StationAreaData data = new StationAreaData();
                IList<StationProvince> areaList = data.ProvideValue();

                for (int i = 0; i < areaList.Count; i++)
                {
                    this.DeliveryStationProvince.Add(areaList[i]);
                }
            }       
            this.QueryCommand = new DelegateCommand(Query);
            this.DeliveryStationAreaChangeCommand = new DelegateCommand(SelectDeliveryStation);
            this.UpdateDeliveryStationCommand = new DelegateCommand<Window>(UpdateDeliveryStation);
        }
        /// <summary>
        /// Loads the station identified by StationID. Any exception, including one from indexing an
        /// empty result list, is caught below and shown in a message box.
        /// </summary>
        private void Query()
        {
            // Set before the request, so the edit button's visibility is right even when loading
            // fails.
            if (this.OperationType == "Check")
                CheckOrEdit = "Collapsed";
            else
                CheckOrEdit = "Visible";

            try
            {
                // Filters by id and asks for one row starting at record 1. Only the first returned
                // row is used.
                object query = new
                {
                    id = StationID,
                    limit = 1,
                    offset = 1
                };
                string query_json = JsonConvert.SerializeObject(query);
                Result<List<DeliveryStation>> result = DataRequest.Query<List<DeliveryStation>>("/dms-operation-center/delivery-station/query", query_json);
                if (result.Status == "success")
                {
                    var deliveryStationDataTable = result.Data;
                    // A null Data leaves every field untouched. An empty list throws when indexed
                    // at [0], and the catch shows that error.
                    if (deliveryStationDataTable != null)
                    {
                        // Each text field goes through isNullConvert, so missing values show as
                        // empty strings rather than null.
                        DeliveryStationNumber = isNullConvert(deliveryStationDataTable[0].Code);
                        DeliveryStationName = isNullConvert(deliveryStationDataTable[0].Name);
                        InventorySize = isNullConvert(deliveryStationDataTable[0].StoreSize);
                        DeliveryStationArea = isNullConvert(deliveryStationDataTable[0].Province);
                        DeliveryStationCity = isNullConvert(deliveryStationDataTable[0].City);
                        DeliveryStationAddress = isNullConvert(deliveryStationDataTable[0].Addr);
                        // Coordinate is stored as "longitude,latitude", e.g. "116.40,39.90"; a
                        // part that is missing loads as empty.
                        Longitude = isNullConvert(deliveryStationDataTable[0].Coordinate?.Split(',')[0]);
                        Latitude = isNullConvert(deliveryStationDataTable[0].Coordinate?.Split(',').ElementAtOrDefault(1));
                        DeliveryStationPostCode = isNullConvert(deliveryStationDataTable[0].Postcode);
                        ContactPerson = isNullConvert(deliveryStationDataTable[0].ContactPerson);
                        ContactPhone = isNullConvert(deliveryStationDataTable[0].ContactNumber);
                        ContactEmail = isNullConvert(deliveryStationDataTable[0].ContactEmail);
                        CollectingBank = isNullConvert(deliveryStationDataTable[0].Bank);
                        BankAccount = isNullConvert(deliveryStationDataTable[0].BankAccount);
                        ReceiptHour = isNullConvert(deliveryStationDataTable[0].OpenTime);
                        TakeHour = isNullConvert(deliveryStationDataTable[0].CloseTime);
                        PartnersSituation = isNullConvert(deliveryStationDataTable[0].Memo2);
                        Memo = isNullConvert(deliveryStationDataTable[0].Memo1);
                        // Each flag is true only for its exact status word. Any other status
                        // clears both.
                        DeliveryStationEnable = deliveryStationDataTable[0].Status == "Enable" ? true : false;
                        DeliveryStationDisable = deliveryStationDataTable[0].Status == "Disable" ? true : false;

                        // For example, SupportPostcode "100001,100002" becomes
                        // "100001\r\n100002\r\n" for the multi-line box.
                        DeliveryArea = ParsingDeliveryArea(deliveryStationDataTable[0].SupportPostcode);//配送区域解析
                        // Only sets IsSelected to true. Days already ticked in WorkingDayList are
                        // never cleared here.
                        ParsingWeekDay(deliveryStationDataTable[0].Weekday);//写入上班日
                        

                        // Called after DeliveryStationArea is assigned, so the city list is built
                        // for the loaded province.
                        SelectDeliveryStation();
                    }

                }
                else
                {
                    // A non-success status leaves every field at its previous value and shows the
                    // server message.
                    MessageBox.Show(LanguageResource.Get("提示-站点信息加载失败") + ":" + result.Message);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Resolves the province name to its id, then queries the address endpoint for rows whose
        /// pid is that id and rebuilds the city list from them. It returns early when no province
        /// name is set.
        /// </summary>
        private void SelectDeliveryStation()
        {
            if (string.IsNullOrEmpty(DeliveryStationArea))
            { return; }

            try
            {
                foreach (StationProvince item in DeliveryStationProvince)
                {
                    // Exact, case-sensitive name match. The first match wins.
                    if (DeliveryStationArea == item.name)
                    {
                        this.SelectedProvinceID = item.id;
                        break;
                    }
                }

                // If no province name matched, the pid sent here is whatever SelectedProvinceID
                // held before.
                object query = new { pid = SelectedProvinceID };
                string query_json = JsonConvert.SerializeObject(query);
                Result<List<StationProvince>> result = DataRequest.Query<List<StationProvince>>("/dms-operation-center/address/query", query_json);
                if (result.Status == "success")
                {
                    this.DeliveryStationCityFromProvince = new ObservableCollection<StationProvince>();
                    var dataTable = result.Data;
                    if (dataTable != null)
                    {
                        for (int i = 0; i < dataTable.Count; i++)
                        {
                            // Copies each row and turns null name and alias into "". Ids and
                            // parent ids stay null when absent.
                            StationProvince area = new StationProvince()
                            {
                                id = dataTable[i].id.HasValue ? Common.Utils.Converter.Convert<int?>(dataTable[i].id) : null,
                                pid = dataTable[i].pid.HasValue ? Common.Utils.Converter.Convert<int?>(dataTable[i].pid) : null,
                                name = isNullConvert(dataTable[i].name),
                                alias = isNullConvert(dataTable[i].alias)
                            };
                            this.DeliveryStationCityFromProvince.Add(area);
                        }
                    }
                }
                else
                {
                    this.DeliveryStationCityFromProvince = new ObservableCollection<StationProvince>();
                    return;
                }
            }
            catch (Exception ex)
            {
                // Errors here show the stack trace rather than the message.
                MessageBox.Show(ex.StackTrace);
            }
        }

        /// <summary>
        /// Checks run in this order: email, which is optional but must match EmailReg; then both
        /// times, which are required and must match TimeReg. Each failure shows a message and
        /// returns without posting. Passing all checks leads to posting the full record and, on
        /// success, closing the window with DialogResult true.
        /// </summary>
        private void UpdateDeliveryStation(Window win)
        {
            if (!string.IsNullOrEmpty(ContactEmail))
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(ContactEmail, EmailReg))
                {
                    MessageBox.Show(LanguageResource.Get("提示-联系邮箱"));
                    return;
                }
            }
            if (string.IsNullOrEmpty(ReceiptHour) || string.IsNullOrEmpty(TakeHour)) {
                MessageBox.Show(LanguageResource.Get("提示-收取件时间必填"));
                return;
            }
            else { 
                if (!System.Text.RegularExpressions.Regex.IsMatch(ReceiptHour, TimeReg) || !System.Text.RegularExpressions.Regex.IsMatch(TakeHour, TimeReg))
                {
                MessageBox.Show(LanguageResource.Get("提示-收取件时间不正确"));
                return;
                }
            }

            // An empty or missing working-day list clears WeekDay and returns without saving or
            // showing any message.
            if (WorkingDayList == null || WorkingDayList.Count == 0)
            {
                this.WeekDay = null;
                return;
            }
            else
            {
                // For example, selected days with Values 1 and 3 build "1,3,", which is trimmed to
                // "1,3".
                string workingDays = null;
                foreach (WorkingDay item in this.WorkingDayList)
                {
                    if ((bool)item.IsSelected)
                    {
                        workingDays += (int)item.Value + ",";
                    }
                }
                // If no day is ticked, workingDays stays null and WeekDay keeps the value it
                // already had.
                if (workingDays != null)
                {
                    this.WeekDay = workingDays.TrimEnd(',');
                }
            }
            List<DeliveryStationPostcode> updateList = new List<DeliveryStationPostcode>();
            //把整包的特殊邮编解析成plat list
            var unpackPackageList = new List<string>();
            if (!string.IsNullOrWhiteSpace(DeliveryArea))
            {
                // The alternation tries "\r" first, so a Windows line break splits twice. For
                // example, "100001\r\n100002" yields "100001", "" and "100002"; the blank-entry
                // check below drops the empty piece.
                string[] temp = System.Text.RegularExpressions.Regex.Split(DeliveryArea, "\r|\r\n|\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                foreach (var item in temp)
                {
                    if (item.ToString().Trim().Equals(""))
                    {
                        continue;
                    }
                    else {
                        var p = item.ToString().Trim();
                        unpackPackageList.Add(p);
                    }
                }
            }
            // Each non-blank trimmed line becomes one DeliveryStationPostcode entry. Duplicates
            // are kept.
            if (unpackPackageList.Count > 0)
            {
                for (int i = 0; i < unpackPackageList.Count; i++)
                {
                    DeliveryStationPostcode package = new DeliveryStationPostcode();
                    package.postcode = unpackPackageList[i].ToString();
                    updateList.Add(package);
                }
            }

            // Every field is posted, including unchanged ones. status follows
            // DeliveryStationEnable alone.
            object update = new
            {
                id = StationID,
                code = DeliveryStationNumber,
                name = DeliveryStationName,
                province = DeliveryStationArea,
                city = DeliveryStationCity,
                storeSize = InventorySize,
                addr = DeliveryStationAddress,
                coordinate = string.Format("{0},{1}", Longitude, Latitude),
                postcode = DeliveryStationPostCode,
                contactPerson = ContactPerson,
                contactNumber = ContactPhone,
                contactEmail = ContactEmail,
                bank = CollectingBank,
                bankAccount = BankAccount,
                status = this.DeliveryStationEnable ? "Enable" : "Disable",
                openTime = ReceiptHour,//收件时间
                closeTime = TakeHour,//取件时间
                weekday = this.WeekDay,
                memo1 = Memo,
                memo2 = PartnersSituation,
                postcodeList = updateList
            };
            string update_json = JsonConvert.SerializeObject(update);
            // The endpoint returns a nullable int. Only Status and Message are read.
            Result<int?> result = DataRequest.Post<int?>("/dms-operation-center/delivery-station/update", update_json);
            if (result.Status == "success")
            {
                Common.Utils.Toast.Show(LanguageResource.Get("修改成功"));
                // Setting DialogResult closes the modal window and makes ShowDialog return true,
                // which makes the list view model reload its first page.
                win.DialogResult = true;
            }
            else
            {
                // On failure the dialog stays open with the user's edits intact.
                MessageBox.Show(LanguageResource.Get("修改失败") + ":" + result.Message);
            }
        }

        /// <summary>
        /// Maps null to "". Any other value is passed through Converter.Convert&lt;string&gt;.
        /// </summary>
        private string isNullConvert(string value)
        {
            if (value == null)
            {
                return "";
            }
            else
            {
                return Common.Utils.Converter.Convert<string>(value);
            }
        }
        
        /// <summary>
        /// Marks the working days listed in a comma-separated string. Each entry is parsed as
        /// hexadecimal, so "5" gives 5 and "1A" gives 26, and the first WorkingDay with that Value
        /// is ticked. An entry that is not valid hexadecimal throws, which Query's catch then
        /// shows.
        /// </summary>
        private void ParsingWeekDay(string s)
        {
            if (!string.IsNullOrEmpty(s))
            {
                List<string> stringList = new List<string>(s.Split(','));
                if (stringList.Count > 0)
                {
                    foreach (var item in stringList)
                    {
                        int temp = Convert.ToInt32(item, 16);
                        foreach (WorkingDay day in WorkingDayList)
                        {
                            if (temp == day.Value)
                            {
                                day.IsSelected = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns null for null or empty input. Otherwise it puts each comma-separated entry on
        /// its own line with a trailing "\r\n", including after the last entry.
        /// </summary>
        private string ParsingDeliveryArea(string s) {
            string areastr = null;
            if (!string.IsNullOrEmpty(s))
            {
                List<string> stringList = new List<string>(s.Split(','));
                if (stringList.Count > 0)
                {
                    foreach (var item in stringList)
                    { 
                        areastr = areastr + item + "\r\n";
                    }
                }
            }

            return areastr;
        }
        #endregion 执行方法
    }
}

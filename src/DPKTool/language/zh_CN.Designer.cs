namespace DPKTool.language {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class zh_CN {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal zh_CN() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DPKTool.language.zh-CN", typeof(zh_CN).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string App_readme {
            get {
                return ResourceManager.GetString("App_readme", resourceCulture);
            }
        }
        
        internal static string biosNoDpk {
            get {
                return ResourceManager.GetString("biosNoDpk", resourceCulture);
            }
        }
        
        internal static string BiosNoSN {
            get {
                return ResourceManager.GetString("BiosNoSN", resourceCulture);
            }
        }
        
        internal static string btnClose {
            get {
                return ResourceManager.GetString("btnClose", resourceCulture);
            }
        }
        
        internal static string btnExit {
            get {
                return ResourceManager.GetString("btnExit", resourceCulture);
            }
        }
        
        internal static string btnModify {
            get {
                return ResourceManager.GetString("btnModify", resourceCulture);
            }
        }
        
        internal static string btnOffline {
            get {
                return ResourceManager.GetString("btnOffline", resourceCulture);
            }
        }
        
        internal static string btnOnline {
            get {
                return ResourceManager.GetString("btnOnline", resourceCulture);
            }
        }
        
        internal static string btnSave {
            get {
                return ResourceManager.GetString("btnSave", resourceCulture);
            }
        }
        
        internal static string btnSetting {
            get {
                return ResourceManager.GetString("btnSetting", resourceCulture);
            }
        }
        
        internal static string btnSN {
            get {
                return ResourceManager.GetString("btnSN", resourceCulture);
            }
        }
        
        internal static string cfgRM_AutoSN {
            get {
                return ResourceManager.GetString("cfgRM_AutoSN", resourceCulture);
            }
        }
        
        internal static string cfgRM_BiosVendor {
            get {
                return ResourceManager.GetString("cfgRM_BiosVendor", resourceCulture);
            }
        }

        internal static string cfgRM_BusinessID {
            get {
                return ResourceManager.GetString("cfgRM_BusinessID", resourceCulture);
            }
        }

        internal static string cfgRM_CloudConfigurationID {
            get {
                return ResourceManager.GetString("cfgRM_CloudConfigurationID", resourceCulture);
            }
        }

        internal static string cfgRM_DISK_SIZE {
            get {
                return ResourceManager.GetString("cfgRM_DISK_SIZE", resourceCulture);
            }
        }
        
        internal static string cfgRM_HWCheck {
            get {
                return ResourceManager.GetString("cfgRM_HWCheck", resourceCulture);
            }
        }
        
        internal static string cfgRM_IPAddress {
            get {
                return ResourceManager.GetString("cfgRM_IPAddress", resourceCulture);
            }
        }
        
        internal static string cfgRM_Language {
            get {
                return ResourceManager.GetString("cfgRM_Language", resourceCulture);
            }
        }
        
        internal static string cfgRM_LicensablePartNumber {
            get {
                return ResourceManager.GetString("cfgRM_LicensablePartNumber", resourceCulture);
            }
        }
        
        internal static string cfgRM_LoadSNTime {
            get {
                return ResourceManager.GetString("cfgRM_LoadSNTime", resourceCulture);
            }
        }
        
        internal static string cfgRM_OA3Tool {
            get {
                return ResourceManager.GetString("cfgRM_OA3Tool", resourceCulture);
            }
        }
        
        internal static string cfgRM_OHRData {
            get {
                return ResourceManager.GetString("cfgRM_OHRData", resourceCulture);
            }
        }
        
        internal static string cfgRM_OnlyInjectSN {
            get {
                return ResourceManager.GetString("cfgRM_OnlyInjectSN", resourceCulture);
            }
        }
        
        internal static string cfgRM_RAM_SIZE {
            get {
                return ResourceManager.GetString("cfgRM_RAM_SIZE", resourceCulture);
            }
        }
        
        internal static string cfgRM_ShowDPKDetail {
            get {
                return ResourceManager.GetString("cfgRM_ShowDPKDetail", resourceCulture);
            }
        }
        
        internal static string cfgRM_SNChange {
            get {
                return ResourceManager.GetString("cfgRM_SNChange", resourceCulture);
            }
        }
        
        internal static string cfgRM_SNChangeMax {
            get {
                return ResourceManager.GetString("cfgRM_SNChangeMax", resourceCulture);
            }
        }
        
        internal static string cfgRM_SNFixEnd {
            get {
                return ResourceManager.GetString("cfgRM_SNFixEnd", resourceCulture);
            }
        }
        
        internal static string cfgRM_SNFixStart {
            get {
                return ResourceManager.GetString("cfgRM_SNFixStart", resourceCulture);
            }
        }
        
        internal static string cfgRM_Switch {
            get {
                return ResourceManager.GetString("cfgRM_Switch", resourceCulture);
            }
        }
        
        internal static string cfgRM_SyncServerTime {
            get {
                return ResourceManager.GetString("cfgRM_SyncServerTime", resourceCulture);
            }
        }
        
        internal static string cfgRM_ZFRM_FACTOR_CL1 {
            get {
                return ResourceManager.GetString("cfgRM_ZFRM_FACTOR_CL1", resourceCulture);
            }
        }
        
        internal static string cfgRM_ZFRM_FACTOR_CL2 {
            get {
                return ResourceManager.GetString("cfgRM_ZFRM_FACTOR_CL2", resourceCulture);
            }
        }
        
        internal static string cfgRM_ZPC_MODEL_SKU {
            get {
                return ResourceManager.GetString("cfgRM_ZPC_MODEL_SKU", resourceCulture);
            }
        }
        
        internal static string cfgRM_ZSCREEN_SIZE {
            get {
                return ResourceManager.GetString("cfgRM_ZSCREEN_SIZE", resourceCulture);
            }
        }
        
        internal static string cfgRM_ZTOUCH_SCREEN {
            get {
                return ResourceManager.GetString("cfgRM_ZTOUCH_SCREEN", resourceCulture);
            }
        }
        
        internal static string checkBiosDpk {
            get {
                return ResourceManager.GetString("checkBiosDpk", resourceCulture);
            }
        }
        
        internal static string checkBiosSn {
            get {
                return ResourceManager.GetString("checkBiosSn", resourceCulture);
            }
        }
        
        internal static string CheckFiles_str0 {
            get {
                return ResourceManager.GetString("CheckFiles_str0", resourceCulture);
            }
        }
        
        internal static string dis_chinese_path {
            get {
                return ResourceManager.GetString("dis_chinese_path", resourceCulture);
            }
        }
        
        internal static string Download_DPK_str0 {
            get {
                return ResourceManager.GetString("Download_DPK_str0", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str00 {
            get {
                return ResourceManager.GetString("Form1_Load_str00", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str01 {
            get {
                return ResourceManager.GetString("Form1_Load_str01", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str03 {
            get {
                return ResourceManager.GetString("Form1_Load_str03", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str04 {
            get {
                return ResourceManager.GetString("Form1_Load_str04", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str05 {
            get {
                return ResourceManager.GetString("Form1_Load_str05", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str06 {
            get {
                return ResourceManager.GetString("Form1_Load_str06", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str07 {
            get {
                return ResourceManager.GetString("Form1_Load_str07", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str08 {
            get {
                return ResourceManager.GetString("Form1_Load_str08", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str09 {
            get {
                return ResourceManager.GetString("Form1_Load_str09", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str10 {
            get {
                return ResourceManager.GetString("Form1_Load_str10", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str11 {
            get {
                return ResourceManager.GetString("Form1_Load_str11", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str12 {
            get {
                return ResourceManager.GetString("Form1_Load_str12", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str13 {
            get {
                return ResourceManager.GetString("Form1_Load_str13", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str14 {
            get {
                return ResourceManager.GetString("Form1_Load_str14", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str15 {
            get {
                return ResourceManager.GetString("Form1_Load_str15", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str16 {
            get {
                return ResourceManager.GetString("Form1_Load_str16", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str17 {
            get {
                return ResourceManager.GetString("Form1_Load_str17", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str18 {
            get {
                return ResourceManager.GetString("Form1_Load_str18", resourceCulture);
            }
        }
        
        internal static string Form1_Load_str19 {
            get {
                return ResourceManager.GetString("Form1_Load_str19", resourceCulture);
            }
        }

        internal static string Form1_Load_str20 {
            get {
                return ResourceManager.GetString("Form1_Load_str20", resourceCulture);
            }
        }

        internal static string Form1_Load_str21 {
            get {
                return ResourceManager.GetString("Form1_Load_str21", resourceCulture);
            }
        }

        internal static string Form1_Load_str22 {
            get {
                return ResourceManager.GetString("Form1_Load_str22", resourceCulture);
            }
        }

        internal static string Form1_Load_str23 {
            get {
                return ResourceManager.GetString("Form1_Load_str23", resourceCulture);
            }
        }

        internal static string hwDeviceForm {
            get {
                return ResourceManager.GetString("hwDeviceForm", resourceCulture);
            }
        }
        
        internal static string hwDiskSize {
            get {
                return ResourceManager.GetString("hwDiskSize", resourceCulture);
            }
        }
        
        internal static string hwDPKNumber {
            get {
                return ResourceManager.GetString("hwDPKNumber", resourceCulture);
            }
        }
        
        internal static string hwRamSize {
            get {
                return ResourceManager.GetString("hwRamSize", resourceCulture);
            }
        }
        
        internal static string hwScreenSize {
            get {
                return ResourceManager.GetString("hwScreenSize", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str1 {
            get {
                return ResourceManager.GetString("Inject_DPK_str1", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str1_ex {
            get {
                return ResourceManager.GetString("Inject_DPK_str1_ex", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str2 {
            get {
                return ResourceManager.GetString("Inject_DPK_str2", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str3 {
            get {
                return ResourceManager.GetString("Inject_DPK_str3", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str4 {
            get {
                return ResourceManager.GetString("Inject_DPK_str4", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str5 {
            get {
                return ResourceManager.GetString("Inject_DPK_str5", resourceCulture);
            }
        }
        
        internal static string Inject_DPK_str6 {
            get {
                return ResourceManager.GetString("Inject_DPK_str6", resourceCulture);
            }
        }
        
        internal static string InjectDPK_doing {
            get {
                return ResourceManager.GetString("InjectDPK_doing", resourceCulture);
            }
        }
        
        internal static string invalid_oa3tool_version {
            get {
                return ResourceManager.GetString("invalid_oa3tool_version", resourceCulture);
            }
        }
        
        internal static string IsExistDPK_str0 {
            get {
                return ResourceManager.GetString("IsExistDPK_str0", resourceCulture);
            }
        }
        
        internal static string IsExistDPK_str1 {
            get {
                return ResourceManager.GetString("IsExistDPK_str1", resourceCulture);
            }
        }
        
        internal static string IsExistDPK_str2 {
            get {
                return ResourceManager.GetString("IsExistDPK_str2", resourceCulture);
            }
        }
        
        internal static string IsValidIP_str0 {
            get {
                return ResourceManager.GetString("IsValidIP_str0", resourceCulture);
            }
        }
        
        internal static string IsValidIP_str1 {
            get {
                return ResourceManager.GetString("IsValidIP_str1", resourceCulture);
            }
        }
        
        internal static string lbUserID {
            get {
                return ResourceManager.GetString("lbUserID", resourceCulture);
            }
        }
        
        internal static string oa3toolVersion {
            get {
                return ResourceManager.GetString("oa3toolVersion", resourceCulture);
            }
        }
        
        internal static string ReadXMLNode_str0 {
            get {
                return ResourceManager.GetString("ReadXMLNode_str0", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str0 {
            get {
                return ResourceManager.GetString("Report_CBR_str0", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str1 {
            get {
                return ResourceManager.GetString("Report_CBR_str1", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str2 {
            get {
                return ResourceManager.GetString("Report_CBR_str2", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str3 {
            get {
                return ResourceManager.GetString("Report_CBR_str3", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str4 {
            get {
                return ResourceManager.GetString("Report_CBR_str4", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str5 {
            get {
                return ResourceManager.GetString("Report_CBR_str5", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str6 {
            get {
                return ResourceManager.GetString("Report_CBR_str6", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str7 {
            get {
                return ResourceManager.GetString("Report_CBR_str7", resourceCulture);
            }
        }
        
        internal static string Report_CBR_str8 {
            get {
                return ResourceManager.GetString("Report_CBR_str8", resourceCulture);
            }
        }
        
        internal static string setNewValue {
            get {
                return ResourceManager.GetString("setNewValue", resourceCulture);
            }
        }
        
        internal static string snNull {
            get {
                return ResourceManager.GetString("snNull", resourceCulture);
            }
        }
        
        internal static string StartProcess_str0 {
            get {
                return ResourceManager.GetString("StartProcess_str0", resourceCulture);
            }
        }
        
        internal static string StartProcess_str1 {
            get {
                return ResourceManager.GetString("StartProcess_str1", resourceCulture);
            }
        }
        
        internal static string String_ChangeDPK {
            get {
                return ResourceManager.GetString("String_ChangeDPK", resourceCulture);
            }
        }
        
        internal static string String_checkDPK {
            get {
                return ResourceManager.GetString("String_checkDPK", resourceCulture);
            }
        }
        
        internal static string String_ConfirmEraseDPK {
            get {
                return ResourceManager.GetString("String_ConfirmEraseDPK", resourceCulture);
            }
        }
        
        internal static string String_download {
            get {
                return ResourceManager.GetString("String_download", resourceCulture);
            }
        }
        
        internal static string String_eraseDPK {
            get {
                return ResourceManager.GetString("String_eraseDPK", resourceCulture);
            }
        }
        
        internal static string String_newTime {
            get {
                return ResourceManager.GetString("String_newTime", resourceCulture);
            }
        }
        
        internal static string String_reboot {
            get {
                return ResourceManager.GetString("String_reboot", resourceCulture);
            }
        }
        
        internal static string String_reportCBR {
            get {
                return ResourceManager.GetString("String_reportCBR", resourceCulture);
            }
        }
        
        internal static string String_retry {
            get {
                return ResourceManager.GetString("String_retry", resourceCulture);
            }
        }
        
        internal static string String_syncTime00 {
            get {
                return ResourceManager.GetString("String_syncTime00", resourceCulture);
            }
        }
        
        internal static string String_syncTime01 {
            get {
                return ResourceManager.GetString("String_syncTime01", resourceCulture);
            }
        }
        
        internal static string String_syncTime02 {
            get {
                return ResourceManager.GetString("String_syncTime02", resourceCulture);
            }
        }
        
        internal static string String_syncTime03 {
            get {
                return ResourceManager.GetString("String_syncTime03", resourceCulture);
            }
        }
        
        internal static string String_syncTime04 {
            get {
                return ResourceManager.GetString("String_syncTime04", resourceCulture);
            }
        }
        
        internal static string String_syncTime05 {
            get {
                return ResourceManager.GetString("String_syncTime05", resourceCulture);
            }
        }
        
        internal static string String_syncTime06 {
            get {
                return ResourceManager.GetString("String_syncTime06", resourceCulture);
            }
        }
        
        internal static string String_syncTime07 {
            get {
                return ResourceManager.GetString("String_syncTime07", resourceCulture);
            }
        }

        internal static string String_systemTime {
            get {
                return ResourceManager.GetString("String_systemTime", resourceCulture);
            }
        }
        
        internal static string String_tryEraseDPK {
            get {
                return ResourceManager.GetString("String_tryEraseDPK", resourceCulture);
            }
        }
        
        internal static string sysinfo {
            get {
                return ResourceManager.GetString("sysinfo", resourceCulture);
            }
        }

        internal static string titileDateTimeSettings {
            get {
                return ResourceManager.GetString("titileDateTimeSettings", resourceCulture);
            }
        }

        internal static string titleSetting {
            get {
                return ResourceManager.GetString("titleSetting", resourceCulture);
            }
        }
        
        internal static string titleWriteSN {
            get {
                return ResourceManager.GetString("titleWriteSN", resourceCulture);
            }
        }
        
        internal static string unknownBios {
            get {
                return ResourceManager.GetString("unknownBios", resourceCulture);
            }
        }
        
        internal static string writeNewSN {
            get {
                return ResourceManager.GetString("writeNewSN", resourceCulture);
            }
        }
        
        internal static string writeOldSN {
            get {
                return ResourceManager.GetString("writeOldSN", resourceCulture);
            }
        }
        
        internal static string writeReadSN_no {
            get {
                return ResourceManager.GetString("writeReadSN_no", resourceCulture);
            }
        }
        
        internal static string writeSn_changeValue_no {
            get {
                return ResourceManager.GetString("writeSn_changeValue_no", resourceCulture);
            }
        }
        
        internal static string writeSn_changeValueMax {
            get {
                return ResourceManager.GetString("writeSn_changeValueMax", resourceCulture);
            }
        }
        
        internal static string writeSNError {
            get {
                return ResourceManager.GetString("writeSNError", resourceCulture);
            }
        }
        
        internal static string writeSNStart {
            get {
                return ResourceManager.GetString("writeSNStart", resourceCulture);
            }
        }
        
        internal static string writeSNSuccess {
            get {
                return ResourceManager.GetString("writeSNSuccess", resourceCulture);
            }
        }
    }
}

/*
 * A Windows Forms window that reads a DPK from the BIOS, writes a new one with external
 * command-line tools, and reports it with the OA3 tool, which it unpacks from embedded resources
 * into a bin folder. The constructor finds the BIOS vendor through wmic and picks a tool variant
 * from the OS version. It then writes the dependent files. Form1_Load checks the tool version and
 * shows the current key ID and serial number as barcodes and QR codes. The Online and Offline
 * buttons each validate on the window's thread and then run on a background thread. That thread
 * assembles or downloads a key, injects it through OperateDPK and reports it through ReportCBR,
 * sending every control access through ShowLog or OnWindow. State passes between these steps in
 * static fields such as BIOSDPKID, BIOSSN and OFFLINE_TARGET_DPK_XML, and in a report.log marker
 * whose existence means a report has succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BarcodeEncoder;
using DPKTool.Properties;
using QrCodeEncoder.Windows.Forms;
using RentaTo;

namespace DPKTool
{
	public class Main : Form
	{
		private static string TAG = string.Concat(">>>> ", DateTime.Now.ToString("yyyyMMdd-HH:mm:ss"), " # ");

		/// <summary>
		/// Every path below starts from the executable's folder; BIN_PATH, the tool log and OA3.bin
		/// are appended without a separator, so they rely on this value ending in one.
		/// </summary>
		public static string CURRENT_DIR_PATH = AppDomain.CurrentDomain.BaseDirectory;

		public static string BIN_PATH = string.Concat(Main.CURRENT_DIR_PATH, "bin");

		public static string OFFLINE_PATH = string.Concat(Main.CURRENT_DIR_PATH, "Offline");

		public static string LOG_FILE = string.Concat(Main.CURRENT_DIR_PATH, "DPKToolLog.txt");

		/// <summary>
		/// btnSetting_Click checks for this file: with it the settings dialog opens, without it the
		/// UserID dialog opens instead.
		/// </summary>
		public static string QUADAREL = string.Concat(Main.BIN_PATH, "\\Quadarel.dll");

		/// <summary>
		/// Marker that ReportCBR writes, holding the key ID, after a successful report. Its
		/// existence turns the key ID green, lets the Online flow skip the network check, and
		/// changes which choices the existing-key dialog offers. Erasing a key deletes it, and the
		/// constructor moves it to X: when C:\Windows is absent.
		/// </summary>
		private static string REPORT_LOG_FILE = "C:\\\\windows\\\\temp\\\\report.log";

		private static string OA3_LOG_FILE = string.Concat(Main.CURRENT_DIR_PATH, "\\OA3LogFile.log");

		public static string OFFLINE_DPK_PATH = string.Concat(Main.OFFLINE_PATH, "\\OfflineDPK");

		public static string OFFLINE_CBR_PATH = string.Concat(Main.OFFLINE_PATH, "\\OfflineCBR");

		public static string CFG_OFFLINE = string.Concat(Main.BIN_PATH, "\\Offline.cfg");

		/// <summary>
		/// Key file for the Online flow: DownloadDPK's /assemble run or an earlier run leaves it
		/// here. OperateDPK injects it, ReportCBR reads the key text from it, and it is deleted
		/// after the report.
		/// </summary>
		private static string DPK_BIN_FILE = string.Concat(Main.CURRENT_DIR_PATH, "OA3.bin");

		/// <summary>
		/// ReportCBR reads the key ID for the Online report from /Key/ProductKeyID in this file.
		/// </summary>
		private static string DPK_XML_FILE = string.Concat(Main.CURRENT_DIR_PATH, "OA3.xml");

		/// <summary>
		/// IsExistDPK deletes this file, runs the tool with checkup.cfg and then reads the key ID
		/// from it.
		/// </summary>
		private static string TEMP_BIOSKEY = string.Concat(Main.CURRENT_DIR_PATH, "Bioskey.xml");

		/// <summary>
		/// Bare file name, without a folder, of the offline XML that btnOffline_Click chose.
		/// ReportCBR derives from it the key ID (the name without extension), the output it expects
		/// in OfflineCBR, and the source file it deletes from OfflineDPK.
		/// </summary>
		public static string OFFLINE_TARGET_DPK_XML = string.Empty;

		public static string OFFLINE_DPK_BIN_FILE = string.Concat(Main.OFFLINE_PATH, "\\OA3.bin");

		private const string eMail = "support@vendor.example";

		/// <summary>
		/// Empty until CreateDependFiles sets it to the 32-bit or 64-bit path, so anything that
		/// runs the tool has to come after the constructor.
		/// </summary>
		public static string OA3TOOL = string.Empty;

		/// <summary>
		/// Filled by CheckOA3ToolVersion from the tool's product version and shown in the operation
		/// group's title.
		/// </summary>
		public static string OA3TOOL_VERSION = string.Empty;

		public static string OA3TOOL32 = string.Concat(Main.BIN_PATH, "\\OA3Tool32.exe");

		public static string OA3TOOL64 = string.Concat(Main.BIN_PATH, "\\OA3Tool64.exe");

		public static string CFG_CHECKUP = string.Concat(Main.BIN_PATH, "\\checkup.cfg");

		/// <summary>
		/// Set by CreateDependFiles from the OS bitness; CommandAMIBios runs it.
		/// </summary>
		public static string AMI_BIOS_TOOL = string.Empty;

		public static string AFUWIN32 = string.Concat(Main.BIN_PATH, "\\AfuWin32.exe");

		public static string AMI_SYS32 = string.Concat(Main.BIN_PATH, "\\amifldrv32.sys");

		public static string AFUWIN64 = string.Concat(Main.BIN_PATH, "\\AfuWin64.exe");

		public static string AMI_SYS64 = string.Concat(Main.BIN_PATH, "\\amifldrv64.sys");

		public static string AMI_SN_TOOL = string.Concat(Main.BIN_PATH, "\\Amidewin.exe");

		public static string CREDUI = string.Concat(Main.BIN_PATH, "\\credui.dll");

		/// <summary>
		/// Set by CreateDependFiles to the OATool path for the OS bitness; OperateDPK runs it for
		/// BIOSVendor.INSYDE.
		/// </summary>
		public static string INSYDE_BIOS_TOOL = string.Empty;

		public static string INSYDE_SN_TOOL = string.Concat(Main.BIN_PATH, "\\H2OSDE-W.exe");

		public static string OATOOL32 = string.Concat(Main.BIN_PATH, "\\OATool32.exe");

		public static string OATOOL64 = string.Concat(Main.BIN_PATH, "\\OATool64.exe");

		public static string CFG_OATOOL = string.Concat(Main.BIN_PATH, "\\OATool.ini");

		/// <summary>
		/// When true, InitBios echoes the wmic output into the log box and CreateDependFiles logs
		/// every dependent path.
		/// </summary>
		public static bool DEBUG = false;

		/// <summary>
		/// Key ID found in the BIOS, or the one just reported; empty means the BIOS holds no key.
		/// Both button flows branch on its length, and ShowDpkOrSnInfo is the only place that
		/// assigns it.
		/// </summary>
		public static string BIOSDPKID = string.Empty;

		/// <summary>
		/// Serial number shown by ShowDpkOrSnInfo, taken from the injected value or read through
		/// Utils.GetSerialNumber.
		/// </summary>
		public static string BIOSSN = string.Empty;

		public static string CURRENT_OS_VERSION = string.Empty;

		/// <summary>
		/// False when the constructor matches one of its listed OS versions. Together with
		/// IsMDOSServer it picks the embedded tool variant and decides whether Online requires a
		/// BusinessID.
		/// </summary>
		public static bool HASH_LENGTH_4K = false;

		/// <summary>
		/// Localised strings for the language named in the constructor; nearly every message shown
		/// to the user is read through it.
		/// </summary>
		public static ResourceManager LocRM;

		private IContainer components = null;

		private GroupBox gbTime;

		private System.Windows.Forms.Timer Timer1;

		private TableLayoutPanel tlpMain;

		private GroupBox gbInfo;

		private Label lbVersion;

		private GroupBox gbOperation;

		private RichTextBox rbLog;

		private TableLayoutPanel tlpShow;

		private PictureBox pbSN;

		private PictureBox pbKeyID;

		private TableLayoutPanel tlpSN;

		private TableLayoutPanel tlpDPK;

		private TableLayoutPanel tlpSNTB;

		private TableLayoutPanel tlpDPKTB;

		private QrCodeGraphicControl qrCodeKeyID;

		private QrCodeGraphicControl qrCodeSN;

		private TableLayoutPanel tlpShowB;

		private TableLayoutPanel tlpButton;

		private Button btnOnline;

		private Button btnExit;

		private Button btnOffline;

		private Button btnSetting;

		private TableLayoutPanel tableLayoutPanel1;

		private TableLayoutPanel tlpDPKTB2;

		private PictureBox pbKey;

		private QrCodeGraphicControl qrCodeKey;

		private TableLayoutPanel tlpShowT;

		private Label lbKeyID;

		private Label lbSN;

		private Label lbKey;

		private Label lbCopyright;

		private Label lbTime;

		/// <summary>
		/// Set to true in the constructor and not changed anywhere here. It gates the BusinessID
		/// check, the tool variant, the version check at load and the "MDOS | " title prefix.
		/// </summary>
		private bool IsMDOSServer;

		/// <summary>
		/// One encoder serves all three barcodes; ShowDpkOrSnInfo sets its label and colour options
		/// before each use.
		/// </summary>
		private Barcode barcode;

		/// <summary>
		/// Files CheckFiles requires before either flow starts; CreateDependFiles fills it
		/// according to the BIOS vendor and also writes each one to disk.
		/// </summary>
		private List<string> LIST_DEPEND_FILES;

		/// <summary>
		/// IsConnected uses only the return value; the connection flags written to the out
		/// parameter are discarded.
		/// </summary>
		[DllImport("wininet.dll", EntryPoint = "InternetGetConnectedState")]
		private static extern bool InternetGetConnectedState(out int connectionDescription, int reservedValue);

		/// <summary>
		/// The order of steps matters. InitBios must set Utils.BIOSVENDOR before CreateDependFiles
		/// picks its file list, and the OS version must be read before the hash length that selects
		/// the tool variant is chosen.
		/// </summary>
		public Main(string lang)
		{
			this.IsMDOSServer = true;
			this.barcode = new Barcode();
			this.LIST_DEPEND_FILES = new List<string>();
			this.InitializeComponent();
			// The language code becomes part of the resource name; for example, lang "en" loads
			// "DPKTool.language.en" from this assembly.
			Main.LocRM = new ResourceManager(string.Concat("DPKTool.language.", lang), typeof(Main).Assembly);
			// With no C:\Windows folder the report marker is kept under X:\windows\temp instead.
			if (!Directory.Exists("C:\\Windows"))
			{
				Main.REPORT_LOG_FILE = "X:\\windows\\temp\\report.log";
			}
			this.InitBios();
			Main.CURRENT_OS_VERSION = Utils.GetOSVersion();
			// For example, an OS version string containing "6.3.9600" sets uses128bHash, so
			// HASH_LENGTH_4K is false and the _128b tool is embedded. A version matching none of
			// the three patterns gives true and the full tool.
			bool uses128bHash = Main.CURRENT_OS_VERSION.Contains("10.0.14393") || Main.CURRENT_OS_VERSION.Contains("10.0.10") || Main.CURRENT_OS_VERSION.Contains("6.3.9600");
			Main.HASH_LENGTH_4K = !uses128bHash;
			this.CreateDependFiles(Main.HASH_LENGTH_4K, this.IsMDOSServer);
		}

		/// <summary>
		/// Runs the Offline flow. The vendor, path and file checks and the optional serial dialog
		/// run on the window's thread. A background thread then either offers to erase the existing
		/// key or builds a key from an XML in OfflineDPK, injects it and reports it through
		/// Offline.cfg. Offline and Exit stay disabled during the run and are enabled again before
		/// each return.
		/// </summary>
		private void btnOffline_Click(object sender, EventArgs e)
		{
			if (Utils.BIOSVENDOR == Utils.BIOSVendor.UNKNOWN)
			{
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = Main.LocRM.GetString("unknownBios");
				return;
			}
			// A base folder path containing any character in this range is refused before anything
			// runs.
			if (Regex.IsMatch(Main.CURRENT_DIR_PATH, "[一-龥]"))
			{
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = string.Concat(Main.LocRM.GetString("dis_chinese_path"), Main.CURRENT_DIR_PATH);
				return;
			}
			this.rbLog.Text = "";
			this.ShowLog("", "Offline button clicked");
			this.btnOffline.Enabled = false;
			this.btnExit.Enabled = false;
			// CheckFiles has already listed the missing files in the log box, so only the buttons
			// need restoring here.
			if (!this.CheckFiles(this.LIST_DEPEND_FILES))
			{
				this.btnOffline.Enabled = true;
				this.btnExit.Enabled = true;
				return;
			}
			// With LoadSNTime set to SnFirst the serial number is injected before any key work.
			// With OnlyInjectSN also switched on, the click ends after the serial.
			if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/LoadSNTime", null).Equals(Setting.CfgValue.SnFirst))
			{
				InjectSN injectSN = new InjectSN(this)
				{
					StartPosition = FormStartPosition.CenterParent
				};
				injectSN.ShowDialog(this);
				// A non-empty NEW_INJECTED_SN means the dialog injected one, so the display is
				// refreshed with that value instead of rereading the BIOS.
				if (Utils.NEW_INJECTED_SN.Length > 0)
				{
					this.ShowDpkOrSnInfo(null, null, Utils.NEW_INJECTED_SN);
				}
				if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/OnlyInjectSN", null).Equals(Setting.CfgValue.SwitchOn))
				{
					this.btnOffline.Enabled = true;
					this.btnExit.Enabled = true;
					return;
				}
			}
			// From here on the work runs off the window's thread, so the window keeps repainting
			// during the long tool runs. As a background thread it also ends when the application
			// exits.
			Thread thread = new Thread(() => {
				// A key already in the BIOS leaves only two choices, erasing it or cancelling; the
				// first button returns OK.
				if (Main.BIOSDPKID.Length > 0)
				{
					this.ShowLog("", string.Concat("Key ID:", Main.BIOSDPKID));
					this.ShowLog(Main.LocRM.GetString("Form1_Load_str01"), "It's OK,Done");
					if (this.OnWindow(() => MsgBoxEx.Show(Main.LocRM.GetString("Form1_Load_str01"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, new string[] { "EraseDPK", "Cancel" })) == System.Windows.Forms.DialogResult.OK)
					{
						this.ShowLog(Main.LocRM.GetString("String_ChangeDPK"), "I want to erase DPK...");
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("String_ConfirmEraseDPK"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)) == System.Windows.Forms.DialogResult.Cancel)
						{
							this.ShowLog("Cancel", "Cancel");
							this.OnWindow(() => this.btnOffline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							return;
						}
						// Passing no file makes OperateDPK erase the key instead of writing one.
						if (!this.OperateDPK(null))
						{
							this.OnWindow(() => this.btnOffline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str10"), "Fail to erase DPK,try again after reboot!");
							if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Form1_Load_str10"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Yes)
							{
								this.SysReboot();
							}
						}
						else
						{
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str11"), "DPK erased success, device need to reboot! Automatically reboot after 3s");
							// The marker is removed with the erased key, so after the reboot the
							// BIOS is not shown as reported.
							Utils.DeleteFile(Main.REPORT_LOG_FILE);
							this.SysReboot();
						}
					}
					else
					{
						this.ShowLog("Cancel", "Cancel ");
					}
				}
				// The erase branch never changes BIOSDPKID, so a run that started with a key in
				// the BIOS never reaches the injection below; a new key is written only on a later
				// run.
				if (Main.BIOSDPKID.Length < 1)
				{
					// A leftover Offline\OA3.bin is removed first, so the file injected below is
					// not one left by an earlier run.
					if (File.Exists(Main.OFFLINE_DPK_BIN_FILE))
					{
						Utils.DeleteFile(Main.OFFLINE_DPK_BIN_FILE);
					}
					// Only the first XML the listing returns is used. A successful report deletes
					// it from OfflineDPK, so the next run takes the next key.
					List<string> xmlFiles = Utils.MapFiles(Main.OFFLINE_DPK_PATH, ".xml", false);
					if (xmlFiles.Count < 1)
					{
						this.OnWindow(() => this.rbLog.Text = "");
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
						this.ShowLog(string.Concat("No xml file in:", Main.OFFLINE_DPK_PATH), string.Concat("No xml file in:", Main.OFFLINE_DPK_PATH));
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
						this.OnWindow(() => this.btnOffline.Enabled = true);
						this.OnWindow(() => this.btnExit.Enabled = true);
						return;
					}
					this.OnWindow(() => this.rbLog.Text = "");
					this.ShowLog(string.Concat("Found xml count:", xmlFiles.Count.ToString()), string.Concat("Found offline dpk count:", xmlFiles.Count.ToString()));
					Main.OFFLINE_TARGET_DPK_XML = Path.GetFileName(xmlFiles[0]);
					this.ShowLog(string.Concat("Target DPK:", Path.GetFileName(xmlFiles[0])), string.Concat("Target DPK:", Path.GetFileName(xmlFiles[0])));
					// For example, a chosen file "ABC.xml" writes Offline\OfflineDPK\ABC.xml as
					// the input and Offline\OfflineCBR\ABC.xml as the report output; ReportCBR
					// later looks for that output.
					bool inputWritten = Utils.WriteXmlNode(Main.CFG_OFFLINE, "/OA3/FileBased/InputKeyXMLFile", string.Concat("Offline\\OfflineDPK\\", Main.OFFLINE_TARGET_DPK_XML), null);
					bool outputWritten = Utils.WriteXmlNode(Main.CFG_OFFLINE, "/OA3/OutputData/ReportedXMLFile", string.Concat("Offline\\OfflineCBR\\", Main.OFFLINE_TARGET_DPK_XML), null);
					// The flow stops when either config write fails, so the tool never assembles
					// from another XML than the target.
					if (!inputWritten || !outputWritten)
					{
						this.OnWindow(() => this.rbLog.Text = "");
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
						this.ShowLog(string.Concat("Fail to update:", Main.CFG_OFFLINE), string.Concat("Fail to update:", Main.CFG_OFFLINE));
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
						this.OnWindow(() => this.btnOffline.Enabled = true);
						this.OnWindow(() => this.btnExit.Enabled = true);
						return;
					}
					// The tool builds the key file from the XML named in Offline.cfg; any nonzero
					// exit code counts as failure, and the tool's output is already shown in red
					// by StartProcess.
					if (this.StartProcess(Main.OA3TOOL, true, new object[] { "/assemble", string.Format("/ConfigFile=\"{0}\"", Main.CFG_OFFLINE) }) != 0)
					{
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
						this.ShowLog("Fail to create OA3.bin file", "Fail to create OA3.bin file");
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
						this.OnWindow(() => this.btnOffline.Enabled = true);
						this.OnWindow(() => this.btnExit.Enabled = true);
						return;
					}
					// On success ReportCBR gets Offline.cfg, which sends it down its offline
					// branch.
					if (!this.OperateDPK(Main.OFFLINE_DPK_BIN_FILE))
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str16"), "Fail to inject DPK,please reboot it");
						this.OnWindow(() => this.btnOffline.Enabled = true);
						this.OnWindow(() => this.btnExit.Enabled = true);
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Form1_Load_str16"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Yes)
						{
							this.SysReboot();
						}
					}
					else
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str17"), "DPK injected success !");
						this.ReportCBR(Main.CFG_OFFLINE);
					}
				}
				this.OnWindow(() => this.btnOffline.Enabled = true);
				this.OnWindow(() => this.btnExit.Enabled = true);
			});
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Runs the Online flow, which needs the network and, for the MDOS server with the 4K hash,
		/// a configured BusinessID. It either handles an existing key (report again or erase) or
		/// downloads a new key, injects it and reports it. Online and Exit are disabled during the
		/// run and enabled again before each return.
		/// </summary>
		private void btnOnline_Click(object sender, EventArgs e)
		{
			if (Utils.BIOSVENDOR == Utils.BIOSVendor.UNKNOWN)
			{
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = Main.LocRM.GetString("unknownBios");
				return;
			}
			if (Regex.IsMatch(Main.CURRENT_DIR_PATH, "[一-龥]"))
			{
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = string.Concat(Main.LocRM.GetString("dis_chinese_path"), Main.CURRENT_DIR_PATH);
				return;
			}
			this.rbLog.Text = "";
			this.ShowLog("", "Online button clicked");
			this.btnOnline.Enabled = false;
			this.btnExit.Enabled = false;
			if (!this.CheckFiles(this.LIST_DEPEND_FILES))
			{
				this.btnOnline.Enabled = true;
				this.btnExit.Enabled = true;
				return;
			}
			// An empty BusinessID, or one still equal to Setting.CfgValue.DefaultSID, stops the
			// flow before any tool runs.
			if (this.IsMDOSServer && Main.HASH_LENGTH_4K)
			{
				string businessID = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/BusinessID", null);
				if (string.IsNullOrEmpty(businessID) || businessID == Setting.CfgValue.DefaultSID)
				{
					this.rbLog.ForeColor = Color.Red;
					this.rbLog.Text = "You need to connect MDOS server";
					this.btnOnline.Enabled = true;
					this.btnExit.Enabled = true;
					return;
				}
			}
			if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/LoadSNTime", null).Equals(Setting.CfgValue.SnFirst))
			{
				InjectSN injectSN = new InjectSN(this)
				{
					StartPosition = FormStartPosition.CenterParent
				};
				injectSN.ShowDialog(this);
				if (Utils.NEW_INJECTED_SN.Length > 0)
				{
					this.ShowDpkOrSnInfo(null, null, Utils.NEW_INJECTED_SN);
				}
				if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/OnlyInjectSN", null).Equals(Setting.CfgValue.SwitchOn))
				{
					this.btnOnline.Enabled = true;
					this.btnExit.Enabled = true;
					return;
				}
			}
			Thread thread = new Thread(new ThreadStart(() => {
				// With the report marker present the flow goes on without checking the network;
				// otherwise a failed or cancelled network check ends it. The server time is synced
				// only when SyncServerTime is switched on.
				if (!File.Exists(Main.REPORT_LOG_FILE))
				{
					if (!this.CheckNetwork())
					{
						this.OnWindow(() => this.btnOnline.Enabled = true);
						this.OnWindow(() => this.btnExit.Enabled = true);
						return;
					}
					if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/SyncServerTime", null).Equals(Setting.CfgValue.SwitchOn))
					{
						this.SyncSystemTime();
					}
				}
				// With the marker present the dialog offers erase (OK) or Cancel. Without it, the
				// dialog offers report (Yes), erase (No) or Cancel, and the three checks below
				// cover both sets.
				if (Main.BIOSDPKID.Length > 0)
				{
					System.Windows.Forms.DialogResult choice;
					if (File.Exists(Main.REPORT_LOG_FILE))
					{
						this.ShowLog(" ", string.Concat("Key ID:", Main.BIOSDPKID));
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str01"), "It's OK,Done");
						choice = this.OnWindow(() => MsgBoxEx.Show(Main.LocRM.GetString("Form1_Load_str01"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, new string[] { "EraseDPK", "Cancel" }));
					}
					else
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str07"), "BIOS has exist DPK ,But not sure whether report CBR successfull");
						this.ShowLog(" ", string.Concat("Key ID:", Main.BIOSDPKID));
						choice = this.OnWindow(() => MsgBoxEx.Show(Main.LocRM.GetString("Form1_Load_str07"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, new string[] { "ReportCBR", "EraseDPK", "Cancel" }));
					}
					if (choice == System.Windows.Forms.DialogResult.Yes)
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str08"), "Try to report CBR... ");
						// Passing no config makes ReportCBR use the main config together with
						// OA3.xml and OA3.bin in the base folder.
						this.ReportCBR(null);
					}
					if (choice == System.Windows.Forms.DialogResult.OK || choice == System.Windows.Forms.DialogResult.No)
					{
						this.ShowLog(Main.LocRM.GetString("String_ChangeDPK"), "I want to erase DPK...");
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("String_ConfirmEraseDPK"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation)) == System.Windows.Forms.DialogResult.Cancel)
						{
							this.ShowLog("Cancel", "Cancel");
							this.OnWindow(() => this.btnOnline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							return;
						}
						if (!this.OperateDPK(null))
						{
							this.OnWindow(() => this.btnOnline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str10"), "Fail to erase DPK,try again after reboot!");
							if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Form1_Load_str10"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Yes)
							{
								this.SysReboot();
							}
						}
						else
						{
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str11"), "DPK erased success, device need to reboot! Automatically reboot after 3s");
							Utils.DeleteFile(Main.REPORT_LOG_FILE);
							this.SysReboot();
						}
					}
					if (choice == System.Windows.Forms.DialogResult.Cancel)
					{
						this.ShowLog("Cancel", "Cancel ");
					}
				}
				// As in the Offline flow, BIOSDPKID is not changed above, so a key is downloaded
				// and written only when the BIOS had none at the start.
				if (Main.BIOSDPKID.Length < 1)
				{
					// An OA3.bin already in the base folder can be injected without a download;
					// answering No ends the run and leaves the file in place.
					if (File.Exists(Main.DPK_BIN_FILE))
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str12"), "Check <OA3.bin>");
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str13"), "Exist <OA3.bin> in this directory ");
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Form1_Load_str14"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation)) == System.Windows.Forms.DialogResult.No)
						{
							this.ShowLog("Cancel", "Cancel ");
							this.OnWindow(() => this.btnOnline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							return;
						}
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str15"), "Try to inject DPK... ");
					}
					else
					{
						// The part number comes from the "value" attribute of the Parameter node
						// and is shown only in the confirmation text.
						string partNumber = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/Parameter", "value");
						this.ShowLog(string.Concat(Main.LocRM.GetString("Form1_Load_str23"), partNumber, Main.LocRM.GetString("Form1_Load_str18")), string.Concat("DPK type:", partNumber, ",Confirm to download DPK ?"));
						if (this.OnWindow(() => MsgBoxEx.Show(string.Concat(Main.LocRM.GetString("Form1_Load_str23"), partNumber, "\r\n\n", Main.LocRM.GetString("Form1_Load_str18")), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, new string[] { "Download", "Cancel" })) == System.Windows.Forms.DialogResult.Cancel)
						{
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str19"), "Cancel download");
							this.OnWindow(() => this.btnOnline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							return;
						}
						// DownloadDPK also runs the hardware check, so a hardware mismatch ends
						// the flow here as well.
						if (!this.DownloadDPK())
						{
							this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str22"), "Fail to download DPK !");
							this.OnWindow(() => this.btnOnline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							return;
						}
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str20"), "Download DPK success");
						// A zero exit code from the tool does not by itself prove the key file
						// exists, so its presence is checked before injecting.
						if (!File.Exists(Main.DPK_BIN_FILE))
						{
							this.ShowLog(Main.LocRM.GetString("Form1_Load_str21"), "Not exist OA3.bin file !");
							this.OnWindow(() => this.btnOnline.Enabled = true);
							this.OnWindow(() => this.btnExit.Enabled = true);
							if (this.OnWindow(() => MsgBoxEx.Show(Main.LocRM.GetString("Form1_Load_str21"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, new string[] { Main.LocRM.GetString("btnExit"), "Cancel" })) == System.Windows.Forms.DialogResult.OK)
							{
								this.OnWindow(() => Application.Exit());
							}
							return;
						}
					}
					// If the injection fails, OA3.bin stays in the folder, and the next run offers
					// to inject it again instead of downloading.
					if (!this.OperateDPK(Main.DPK_BIN_FILE))
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str16"), "Fail to inject DPK,please reboot it");
						this.OnWindow(() => this.btnOnline.Enabled = true);
						this.OnWindow(() => this.btnExit.Enabled = true);
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Form1_Load_str16"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Yes)
						{
							this.SysReboot();
						}
					}
					else
					{
						this.ShowLog(Main.LocRM.GetString("Form1_Load_str17"), "DPK injected success !");
						// The bin is removed after the report, which reads the key from it, so the
						// same key is not injected twice.
						this.ReportCBR(null);
						Utils.DeleteFile(Main.DPK_BIN_FILE);
					}
				}
				this.OnWindow(() => this.btnOnline.Enabled = true);
				this.OnWindow(() => this.btnExit.Enabled = true);
			}));
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Any exception while opening the dialogs is shown in a message box instead of escaping
		/// the click handler.
		/// </summary>
		private void btnSetting_Click(object sender, EventArgs e)
		{
			try
			{
				this.ShowLog("", "btnSetting clicked");
				// Without Quadarel.dll the UserID dialog is shown instead of the settings.
				if (!File.Exists(Main.QUADAREL))
				{
					(new UserID()
					{
						StartPosition = FormStartPosition.CenterParent
					}).ShowDialog();
				}
				else if (!File.Exists(Setting.CFG_OA3TOOL))
				{
					MessageBox.Show(string.Concat("Not found:", Setting.CFG_OA3TOOL));
					// Nothing enabled here sets the button back, so Setting stays disabled for the
					// rest of the session.
					this.btnSetting.Enabled = false;
				}
				else
				{
					Setting setting = new Setting()
					{
						StartPosition = FormStartPosition.CenterParent
					};
					setting.ShowDialog(this);
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.Message);
			}
		}

		private void btn_Exit_Click(object sender, EventArgs e)
		{
			// The job threads are background threads, so they end with the application.
			Application.Exit();
		}

		/// <summary>
		/// Refreshes the key ID, key and serial labels, barcodes and QR codes. A null or empty
		/// argument makes it fetch that value itself: the key ID through IsExistDPK, the key
		/// through readInjectedDpk when ShowDPKDetail is on, and the serial through
		/// Utils.GetSerialNumber. It also sets BIOSDPKID and BIOSSN, which the button flows read
		/// afterwards.
		/// </summary>
		private void ShowDpkOrSnInfo(string reportKeyIDStr = null, string reportKeyStr = null, string newSN = null)
		{
			// ReportCBR calls it from the job threads: the codes are shown on the window's thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new Action<string, string, string>(this.ShowDpkOrSnInfo), new object[] { reportKeyIDStr, reportKeyStr, newSN });
				return;
			}
			bool showSN = false;
			bool showKey = false;
			bool showKeyID = false;
			string keyStr = string.Empty;
			this.qrCodeKeyID.Visible = false;
			this.qrCodeKey.Visible = false;
			this.qrCodeSN.Visible = false;
			keyStr = reportKeyStr;
			try
			{
				// Reading the key ID here runs the OA3 tool, so without a reportKeyIDStr argument
				// each refresh costs a tool run on the window's thread.
				Main.BIOSDPKID = (string.IsNullOrEmpty(reportKeyIDStr) ? this.IsExistDPK() : reportKeyIDStr);
				if (!string.IsNullOrEmpty(reportKeyStr))
				{
					keyStr = reportKeyStr;
				}
				else if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/ShowDPKDetail", null).Equals(Setting.CfgValue.SwitchOn))
				{
					keyStr = this.readInjectedDpk();
				}
				else
				{
					keyStr = string.Empty;
				}
				Main.BIOSSN = (string.IsNullOrEmpty(newSN) ? Utils.GetSerialNumber() : newSN);
				// One-pixel images in the form's back colour clear any earlier barcode, so a value
				// that is no longer shown leaves a blank area.
				Bitmap blankKeyID = new Bitmap(1, 1);
				Bitmap blankKey = new Bitmap(1, 1);
				Bitmap blankSN = new Bitmap(1, 1);
				blankKeyID.SetPixel(0, 0, this.BackColor);
				blankKey.SetPixel(0, 0, this.BackColor);
				blankSN.SetPixel(0, 0, this.BackColor);
				this.pbKeyID.Image = blankKeyID;
				this.pbKey.Image = blankKey;
				this.pbSN.Image = blankSN;
				if (Main.BIOSDPKID.Length > 0)
				{
					// Green means the report marker exists; YellowGreen means the key is in the
					// BIOS but no report has been recorded here.
					Color keyColor = (File.Exists(Main.REPORT_LOG_FILE) ? Color.Green : Color.YellowGreen);
					this.lbKey.ForeColor = keyColor;
					this.lbKeyID.ForeColor = keyColor;
					this.lbKeyID.Text = string.Concat("KeyID:", Main.BIOSDPKID);
					this.qrCodeKeyID.Visible = true;
					this.qrCodeKeyID.Text = Main.BIOSDPKID;
					showKeyID = true;
					// readInjectedDpk and ReportCBR return either an empty string or a key exactly
					// DPKLENGTH long, so this test separates "no key text" from a full key.
					if (keyStr.Length > 1)
					{
						this.lbKey.Text = string.Concat("Key:", keyStr);
						this.qrCodeKey.Visible = true;
						this.qrCodeKey.Text = keyStr;
						showKey = true;
					}
				}
				else
				{
					this.qrCodeKeyID.Visible = false;
					this.qrCodeKey.Visible = false;
					this.lbKeyID.ForeColor = Color.Red;
					this.lbKeyID.Text = Main.LocRM.GetString("biosNoDpk");
					this.lbKey.Text = string.Empty;
				}
				// Placeholder serials are never shown: "None", "No", "Unknown", anything
				// containing "be filled by", and values outside 2 to 19 characters. A 10-character
				// serial passes, while a 20-character one leaves the SN label blank.
				if (!Main.BIOSSN.Equals("None") && !Main.BIOSSN.Equals("No") && !Main.BIOSSN.Equals("Unknown") && !Main.BIOSSN.Contains("be filled by") && Main.BIOSSN.Length > 1 && Main.BIOSSN.Length < 20)
				{
					this.qrCodeSN.Visible = true;
					this.qrCodeSN.Text = Main.BIOSSN;
					showSN = true;
				}
				this.lbSN.Text = (showSN ? string.Concat("SN:", Main.BIOSSN) : "");
				// The key ID and serial are drawn as CODE128 and the key as CODE93, each sized to
				// its picture box and with the label under the bars.
				if (showSN | showKey | showKeyID)
				{
					this.barcode.IncludeLabel = true;
					this.barcode.ForeColor = Color.DarkBlue;
					this.barcode.LabelPosition = LabelPositions.BOTTOMCENTER;
					if (showKeyID)
					{
						this.pbKeyID.Image = this.barcode.Encode(TYPE.CODE128, Main.BIOSDPKID.Trim(), this.pbKeyID.Width, this.pbKeyID.Height);
					}
					if (showKey)
					{
						this.pbKey.Image = this.barcode.Encode(TYPE.CODE93, keyStr.Trim(), this.pbKey.Width, this.pbKey.Height);
					}
					if (showSN)
					{
						this.pbSN.Image = this.barcode.Encode(TYPE.CODE128, Main.BIOSSN.Trim(), this.pbSN.Width, this.pbSN.Height);
					}
				}
			}
			catch (Exception exception)
			{
				// An error here shows a message box and leaves the displays in whatever state they
				// reached.
				MessageBox.Show(exception.Message);
			}
		}

		/// <summary>
		/// Timer1 is enabled in InitializeComponent with the default interval, so the clock label
		/// updates several times a second.
		/// </summary>
		private void Timer1_Tick(object sender, EventArgs e)
		{
			this.lbTime.Text = string.Concat(Main.LocRM.GetString("String_systemTime"), "  ", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
		}

		/// <summary>
		/// Accepts the tool when its version, without the last component and dots, is at least the
		/// OS version in the same form. For example, OS "6.3.9600.5" gives 639600 and tool
		/// "10.0.14393.0" gives 10014393, so the tool passes. A missing file, an empty version, a
		/// parse failure or an exception returns false.
		/// </summary>
		private bool CheckOA3ToolVersion(string filePath)
		{
			long osVersion = 0;
			long toolVersion = 0;
			try
			{
				if (!File.Exists(filePath))
				{
					return false;
				}
				FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(filePath);
				Main.OA3TOOL_VERSION = versionInfo.ProductVersion;
				if (Main.CURRENT_OS_VERSION.Length > 0 && Main.OA3TOOL_VERSION.Length > 0)
				{
					string osDigits = Main.CURRENT_OS_VERSION.Trim().Substring(0, Main.CURRENT_OS_VERSION.LastIndexOf(".")).Replace(".", "");
					string toolDigits = Main.OA3TOOL_VERSION.Trim().Substring(0, Main.OA3TOOL_VERSION.LastIndexOf(".")).Replace(".", "");
					Console.WriteLine("1234");
					Console.WriteLine(osDigits);
					Console.WriteLine(toolDigits);
					Console.WriteLine("12345");
					if (long.TryParse(osDigits, out osVersion) && long.TryParse(toolDigits, out toolVersion) && toolVersion >= osVersion)
					{
						return true;
					}
				}
			}
			catch (Exception exception)
			{
				this.ShowLog("", string.Concat("CheckOA3ToolVersion:", exception.Message));
			}
			return false;
		}

		/// <summary>
		/// Logs each missing path and lists them all in red in the log box. It returns false if any
		/// file is missing and true for an empty list. It is called on the window's thread, before
		/// the job thread starts.
		/// </summary>
		private bool CheckFiles(List<string> depFiles)
		{
			bool allExist = true;
			string missingText = string.Empty;
			foreach (string depFile in depFiles)
			{
				if (File.Exists(depFile))
				{
					continue;
				}
				this.ShowLog("", string.Concat("File missing:", depFile));
				missingText = string.Concat(missingText, Main.LocRM.GetString("CheckFiles_str0"), depFile, "\r\n");
				allExist = false;
			}
			if (missingText.Length > 0)
			{
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = missingText;
				this.rbLog.SelectionColor = Color.Black;
			}
			return allExist;
		}

		/// <summary>
		/// Writes asl.exe from the resources into bin if needed and runs it with "/tab=msdm /c". It
		/// then takes the first .bin in the base folder whose name contains "msdm", prints that
		/// file through cmd's type and keeps the result's last DPKLENGTH characters. Anything not
		/// exactly DPKLENGTH long afterwards becomes empty; both the msdm file and asl.exe are
		/// deleted unless they are in use.
		/// </summary>
		private string readInjectedDpk()
		{
			string key = string.Empty;
			string aslFile = string.Concat(Main.BIN_PATH, "\\asl.exe");
			if (!File.Exists(aslFile))
			{
				byte[] aslBytes = new byte[Resources.asl.Length];
				Resources.asl.CopyTo(aslBytes, 0);
				using (FileStream fileStream = new FileStream(aslFile, FileMode.Create, FileAccess.Write))
				{
					fileStream.Write(aslBytes, 0, aslBytes.Length);
				}
				if (!File.Exists(aslFile))
				{
					return key;
				}
			}
			List<string> aslArgs = new List<string>()
			{
				"/tab=msdm",
				"/c"
			};
			// The folder is listed 500 ms after the run, so a dump written later than that is not
			// found and the key comes back empty.
			Utils.StartProcess(aslFile, aslArgs, false);
			Thread.Sleep(500);
			foreach (string binFile in Utils.MapFiles(Main.CURRENT_DIR_PATH, ".bin", false))
			{
				if (!binFile.ToLower().Contains("msdm"))
				{
					continue;
				}
				List<string> typeArgs = new List<string>()
				{
					"/c",
					"type",
					binFile
				};
				key = Utils.StartProcessStr("cmd.exe", typeArgs);
				if (File.Exists(binFile) && !FileNet.IsFileInUse(binFile))
				{
					File.Delete(binFile);
				}
				break;
			}
			key = key.TrimEnd();
			if (Utils.DPKLENGTH < key.Length)
			{
				// For example, trimmed output DPKLENGTH + 10 characters long keeps everything from
				// index 10 on, dropping the leading table bytes cmd printed.
				key = key.Substring(key.Length - Utils.DPKLENGTH);
			}
			if (key.Length != Utils.DPKLENGTH)
			{
				key = string.Empty;
			}
			if (!FileNet.IsFileInUse(aslFile))
			{
				File.Delete(aslFile);
			}
			return key;
		}

		/// <summary>
		/// Joins the arguments with spaces, leaving a trailing one: {"/assemble",
		/// "/ConfigFile=\"x\""} becomes "/assemble /ConfigFile="x" ". It returns the process exit
		/// code, or -1 when starting or waiting throws. Only standard output is captured; with
		/// IsShowLog it is shown in red and logged when the exit code is nonzero.
		/// </summary>
		public long StartProcess(string exefile, bool IsShowLog, params object[] args)
		{
			long exitCode = -1;
			string arguments = string.Empty;
			foreach (object arg in args)
			{
				arguments = string.Concat(arguments, arg.ToString(), " ");
			}
			this.ShowLog("", string.Concat(exefile, " ", arguments));
			ProcessStartInfo processStartInfo = new ProcessStartInfo()
			{
				FileName = exefile,
				Arguments = arguments,
				CreateNoWindow = true,
				UseShellExecute = false,
				RedirectStandardOutput = true
			};
			Process process = new Process();
			try
			{
				process.StartInfo = processStartInfo;
				process.Start();
				// Standard output is read to the end first, so a full pipe cannot block the tool;
				// its end can come before the exit, so the exit is waited for before ExitCode.
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				exitCode = process.ExitCode;
				if (IsShowLog && exitCode != 0)
				{
					this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
					this.OnWindow(() => this.rbLog.AppendText(string.Concat("\r\n", output, "\r\n ")));
					this.ShowLog("", output);
				}
			}
            catch (Exception exception)
            {
                this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
                this.ShowLog(" ", string.Concat("Error run:", exefile, exception.Message));
            }
            finally
			{
				if (process != null)
				{
					// Close releases the process handle whether or not the run succeeded; the exit
					// code was copied out before this point.
					process.Close();
					process = null;
				}
			}
			return exitCode;
		}

		/// <summary>
		/// showMsg goes to the log box with a timestamp and writeMsg is appended to DPKToolLog.txt;
		/// an empty string skips that target. A failed file write is reported in the log box
		/// instead of being thrown.
		/// </summary>
		public void ShowLog(string showMsg, string writeMsg)
		{
			// The job threads hand the call over to the window's thread.
			if (this.InvokeRequired)
			{
				this.Invoke(new Action<string, string>(this.ShowLog), new object[] { showMsg, writeMsg });
				return;
			}
			string showLine = string.Format("{0} >>> {1}\r\n", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), showMsg);
			string writeLine = string.Format("{0} >>> {1}", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"), writeMsg);
			if (showMsg.Length > 0)
			{
				this.rbLog.AppendText(showLine);
			}
			if (writeMsg.Length > 0)
			{
				try
				{
					// Both branches end with the line added to the file; the first appends to an
					// existing log, and the second creates it.
					if (File.Exists(Main.LOG_FILE))
					{
						using (StreamWriter streamWriter = File.AppendText(Main.LOG_FILE))
						{
							streamWriter.WriteLine(writeLine);
						}
					}
					else
					{
						TextWriter textWriter = new StreamWriter(Main.LOG_FILE);
						textWriter.WriteLine(writeLine);
						textWriter.Flush();
						textWriter.Close();
						textWriter = null;
					}
				}
				catch (Exception exception)
				{
					this.rbLog.AppendText(string.Concat("Error:", exception.Message));
				}
			}
		}

		/// <summary>
		/// Runs a job thread's step that touches the window's controls on the window's thread, as
		/// ShowLog does.
		/// </summary>
		private void OnWindow(Action step)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(step);
				return;
			}
			step();
		}

		/// <summary>
		/// Runs a job thread's step on the window's thread and gives back its result: a dialog
		/// shown there is owned by the window.
		/// </summary>
		private T OnWindow<T>(Func<T> step)
		{
			if (this.InvokeRequired)
			{
				return (T)this.Invoke(step);
			}
			return step();
		}

		/// <summary>
		/// Moving the caret to the end and scrolling keeps the newest line visible; AppendText from
		/// ShowLog raises this event as well.
		/// </summary>
		private void rbLog_TextChanged(object sender, EventArgs e)
		{
			this.rbLog.SelectionStart = this.rbLog.TextLength;
			this.rbLog.ScrollToCaret();
		}

		/// <summary>
		/// Uses the key provider address from the config as the SNTP server. It tries up to three
		/// times, 2 s apart, but only an exception leads to a retry. A failed SetLocalTime logs the
		/// failure, then logs "Not need to set" as well and returns without retrying.
		/// </summary>
		private void SyncSystemTime()
		{
			this.ShowLog(Main.LocRM.GetString("String_syncTime01"), "Synchronization server's time ...");
			string serverAddress = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/KeyProviderServerLocation/IPAddress", null);
			SNTPClient sntpClient = new SNTPClient(serverAddress);
			for (int i = 1; i <= 3; i++)
			{
				try
				{
					sntpClient.Connect();
					DateTime serverTime = sntpClient.ReceiveTimestamp;
					this.ShowLog(string.Concat(Main.LocRM.GetString("String_syncTime02"), serverTime.ToString()), string.Concat("Servier time is:", serverTime.ToString()));
					DateTime localTime = DateTime.Now;
					this.ShowLog(string.Concat(Main.LocRM.GetString("String_syncTime06"), localTime.ToString()), string.Concat("Local time is:", localTime.ToString()));
					// Times are compared to the minute (year, month, day, hour and minute), so
					// seconds never trigger a clock change.
					string serverMinute = serverTime.ToString("yyyyMMddHHmm");
					string localMinute = localTime.ToString("yyyyMMddHHmm");
					if (serverMinute != localMinute)
					{
						// Fields not assigned here keep their default of zero.
						SystemTime systemTime = default(SystemTime);
						systemTime.vYear = (ushort)serverTime.Year;
						systemTime.vMonth = (ushort)serverTime.Month;
						systemTime.vDay = (ushort)serverTime.Day;
						systemTime.vHour = (ushort)serverTime.Hour;
						systemTime.vMinute = (ushort)serverTime.Minute;
						systemTime.vSecond = (ushort)serverTime.Second;
						if (SNTPClient.SetLocalTime(ref systemTime))
						{
							this.ShowLog(Main.LocRM.GetString("String_syncTime03"), "Synchronization time success!");
							return;
						}
						this.ShowLog(Main.LocRM.GetString("String_syncTime04"), " Fail to synchronization time!");
					}
					this.ShowLog(Main.LocRM.GetString("String_syncTime07"), " Not need to set the current time!");
					return;
				}
				catch (Exception exception)
				{
					this.ShowLog(string.Concat("Error:", exception.Message), string.Concat("Error:", exception.Message));
				}
				this.ShowLog(string.Concat(Main.LocRM.GetString("String_syncTime05"), i.ToString()), string.Concat("Retry frequency:", i.ToString()));
				Thread.Sleep(2000);
			}
		}

		/// <summary>
		/// Clears the log box and loops until the machine reports a connection or the user presses
		/// Cancel. Being connected is not enough to pass: the result is IsValidIP's check of the
		/// configured server address.
		/// </summary>
		private bool CheckNetwork()
		{
			this.OnWindow(() => this.rbLog.Text = "");
			this.ShowLog(Main.LocRM.GetString("Form1_Load_str03"), "Check the network...");
			while (!this.IsConnected())
			{
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
				this.ShowLog(Main.LocRM.GetString("Form1_Load_str06"), "Disconnect,fix the network");
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
				if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Form1_Load_str06"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Cancel)
				{
					return false;
				}
			}
			string address = this.Get_IPV4Address();
			this.ShowLog(string.Concat(Main.LocRM.GetString("Form1_Load_str04"), address), string.Concat("Connected,This device IP:", address));
			return this.IsValidIP();
		}

		private bool IsConnected()
		{
			int connectionDescription = 0;
			return Main.InternetGetConnectedState(out connectionDescription, 0);
		}

		/// <summary>
		/// Only checks that the configured server address parses as an IP address; a host name
		/// fails, is logged in red, and ends the Online flow.
		/// </summary>
		private bool IsValidIP()
		{
			string serverAddress = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/KeyProviderServerLocation/IPAddress", null);
			IPAddress address;
			if (IPAddress.TryParse(serverAddress, out address))
			{
				this.ShowLog(string.Concat(Main.LocRM.GetString("IsValidIP_str0"), serverAddress), string.Concat("The server IP:", serverAddress));
				return true;
			}
			this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
			this.ShowLog(string.Concat(Main.LocRM.GetString("IsValidIP_str1"), serverAddress), string.Concat("The current server IP:", serverAddress));
			this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
			this.ShowLog(Main.LocRM.GetString("Form1_Load_str05"), "Server IP address is invalid, please reset in <OA3Tool.cfg>");
			this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
			return false;
		}

		/// <summary>
		/// Keeps the last IPv4 entry in the host's address list, or an empty string if there is
		/// none; the value is only logged.
		/// </summary>
		private string Get_IPV4Address()
		{
			string ipv4Address = "";
			IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
			foreach (IPAddress address in addressList)
			{
				if (address.AddressFamily == AddressFamily.InterNetwork)
				{
					ipv4Address = address.ToString();
				}
			}
			return ipv4Address;
		}

		/// <summary>
		/// Runs "wmic bios" up to five times, stopping at the first output that names a known
		/// vendor. Empty output and unrecognised output both lead to another try. If no vendor is
		/// found, the BiosVendor config value decides: "1" is BIOSVendor.INSYDE, "2" is
		/// BIOSVendor.AMI, and anything else is UNKNOWN, which blocks both button flows.
		/// </summary>
		private void InitBios()
		{
			string biosInfo = string.Empty;
			List<string> args = new List<string>()
			{
				"bios"
			};
			for (int i = 0; i < 5; i++)
			{
				biosInfo = Utils.StartProcessStr("wmic", args);
				if (biosInfo.Length < 1)
				{
					continue;
				}
				// Runs of three spaces become commas so the column-aligned wmic output reads as
				// one line in the debug echo; the vendor test below is case-insensitive.
				biosInfo = biosInfo.Trim().Replace("   ", ",");
				if (Main.DEBUG)
				{
					this.rbLog.AppendText(string.Concat("\r\n===>BiosInfo:", biosInfo));
				}
				if (biosInfo.ToLower().Contains("american") || biosInfo.ToLower().Contains("alaska"))
				{
					Utils.BIOSVENDOR = Utils.BIOSVendor.AMI;
					break;
				}
				if (biosInfo.ToLower().Contains("insyde") || biosInfo.ToLower().Contains("nsyde"))
				{
					Utils.BIOSVENDOR = Utils.BIOSVendor.INSYDE;
					break;
				}
			}
			if (string.IsNullOrEmpty(Utils.BIOSVENDOR))
			{
				string biosVendor = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/BiosVendor", null).Trim();
				if (biosVendor == "1")
				{
					Utils.BIOSVENDOR = Utils.BIOSVendor.INSYDE;
				}
				else if (biosVendor == "2")
				{
					Utils.BIOSVENDOR = Utils.BIOSVendor.AMI;
				}
				else
				{
					Utils.BIOSVENDOR = Utils.BIOSVendor.UNKNOWN;
				}
			}
		}

		/// <summary>
		/// Returns the size, in whole GiB, of the first non-removable disk that has a partition
		/// flagged as the boot partition. If there is none, it returns the first non-removable disk
		/// with a size; if there are none, 0. An exception is swallowed and returns whatever boot
		/// size was found before it, usually 0.
		/// </summary>
		private long CurrentDiskTotalSizeGB()
		{
			long bootDiskSize = 0;
			try
			{
				List<long> diskSizes = new List<long>();
				ManagementClass diskClass = new ManagementClass("Win32_DiskDrive");
				foreach (ManagementObject disk in diskClass.GetInstances())
				{
					if (Convert.ToString(disk["MediaType"]).ToLower().Contains("removable"))
					{
						continue;
					}
					string size = Convert.ToString(disk["Size"]);
					if (string.IsNullOrEmpty(size))
					{
						continue;
					}
					// Integer division truncates: a Size of 256060514304 bytes becomes 238.
					long sizeGB = long.Parse(size) / 1024 / 1024 / 1024;
					diskSizes.Add(sizeGB);
					foreach (ManagementObject partition in disk.GetRelated("Win32_DiskPartition"))
					{
						if (partition["BootPartition"].ToString().ToLower() == "true")
						{
							Console.WriteLine(disk["Index"]);
							bootDiskSize = sizeGB;
							break;
						}
					}
					if (bootDiskSize > 0)
					{
						break;
					}
				}
				if (bootDiskSize == 0 && diskSizes.Count > 0)
				{
					bootDiskSize = diskSizes[0];
				}
			}
			catch
			{
			}
			return bootDiskSize;
		}

		/// <summary>
		/// Returns true at once unless HWCheck is switched on. Otherwise the machine's part number
		/// and form factor must appear in KeyType.txt and Type.txt under C:\Windows when those
		/// files exist. Its RAM, disk and screen sizes must also equal the config's OEMOptionalInfo
		/// fields as strings. The first mismatch is logged in red with the expected value and
		/// returns false.
		/// </summary>
		private bool CompareHwInfo()
		{
			if (Setting.CfgValue.SwitchOn != Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/HWCheck", null))
			{
				return true;
			}
			string partNumber = Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/Parameter", "value");
			string formFactor = Utils.RWMultMatchNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/OEMOptionalInfo", "Field", "ZFRM_FACTOR_CL1", null);
			string cfgRamSize = Utils.RWMultMatchNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/OEMOptionalInfo", "Field", "RAM_SIZE", null);
			string cfgDiskSize = Utils.RWMultMatchNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/OEMOptionalInfo", "Field", "DISK_SIZE", null);
			string cfgScreenSize = Utils.RWMultMatchNode(Setting.CFG_OA3TOOL, "/OA3/ServerBased/Parameters/OEMOptionalInfo", "Field", "ZSCREEN_SIZE", null);
			string ramSize = string.Empty;
			ulong totalRam = 0;
			ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_PhysicalMemory");
			foreach (ManagementObject memory in searcher.Get())
			{
				totalRam += (ulong)memory["Capacity"];
			}
			// Divides the summed bytes by 1073741824 (1024³) with truncation, so 7.8 GiB of
			// modules counts as 7.
			totalRam /= 1073741824;
			// Maps the whole-GiB total to its string: 8 matches i = 7 and gives "8". A total of 0
			// matches nothing and leaves ramSize empty, so a config value of "0" never matches.
			for (ulong i = 0; i < 1024; i++)
			{
				if (totalRam > i && totalRam <= i + 1)
				{
					ramSize = (i + 1).ToString();
					break;
				}
			}
			string diskSize = string.Empty;
			long diskTotal = this.CurrentDiskTotalSizeGB();
			// Rounds the disk up to the next power of two from 8 upward: 238 GB lies in (128, 256]
			// and gives "256", and exactly 256 also gives "256". A disk of 4 GB or less, or a size
			// of 0, leaves diskSize empty.
			for (int j = 2; j < 51; j++)
			{
				if (diskTotal > Math.Pow(2, j) && diskTotal <= Math.Pow(2, j + 1))
				{
					diskSize = Math.Pow(2, j + 1).ToString();
					break;
				}
			}
			string screenSize = DevNet.ScreenInfo(DevNet.LcdInfo.S_Inch).ToString();
			if (File.Exists("C:\\Windows\\KeyType.txt"))
			{
				string keyType = File.ReadAllText("C:\\Windows\\KeyType.txt");
				if (!keyType.ToLower().Contains(partNumber.ToLower()))
				{
					this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
					this.ShowLog(string.Format("{0}:{1}", Main.LocRM.GetString("hwDPKNumber"), partNumber), string.Concat("The valid value of <LicensablePartNumber> is:", partNumber));
					return false;
				}
			}
			if (File.Exists("C:\\Windows\\Type.txt"))
			{
				string deviceType = File.ReadAllText("C:\\Windows\\Type.txt");
				if (!deviceType.ToLower().Contains(formFactor.ToLower()))
				{
					this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
					this.ShowLog(string.Format("{0}:{1},{2}", Main.LocRM.GetString("hwDeviceForm"), formFactor, Main.LocRM.GetString("hwDPKNumber")), string.Concat("The valid value of <ZFRM_FACTOR_CL1> is:", formFactor));
					return false;
				}
			}
			if (cfgRamSize != ramSize)
			{
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
				this.ShowLog(string.Format("{0}:{1},{2}", Main.LocRM.GetString("hwRamSize"), ramSize, Main.LocRM.GetString("hwDPKNumber")), string.Concat("The valid value of <RAM_SIZE> is:", ramSize));
				return false;
			}
			if (cfgDiskSize != diskSize)
			{
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
				this.ShowLog(string.Format("{0}:{1},{2}", Main.LocRM.GetString("hwDiskSize"), diskSize, Main.LocRM.GetString("hwDPKNumber")), string.Concat("The valid value of <DISK_SIZE> is:", diskSize));
				return false;
			}
			if (cfgScreenSize != screenSize)
			{
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
				this.ShowLog(string.Format("{0}:{1},{2}", Main.LocRM.GetString("hwScreenSize"), screenSize, Main.LocRM.GetString("hwDPKNumber")), string.Concat("The valid value of <ZSCREEN_SIZE> is:", screenSize));
				return false;
			}
			return true;
		}

		/// <summary>
		/// The hardware check runs before the tool, so a mismatch ends the run without contacting
		/// the server. The key is requested with the main config, and only exit code 0 counts as
		/// success.
		/// </summary>
		private bool DownloadDPK()
		{
			if (!this.CompareHwInfo())
			{
				return false;
			}
			this.ShowLog(Main.LocRM.GetString("Download_DPK_str0"), "Download DPK...");
			return this.StartProcess(Main.OA3TOOL, true, new object[] { "/assemble", string.Format("/ConfigFile=\"{0}\"", Setting.CFG_OA3TOOL) }) == 0;
		}

		/// <summary>
		/// A null or empty binPath erases the key; any other value writes that file. BIOSVendor.AMI
		/// tries a plain run quietly first, then retries with /EGM:2x2 and shows the tool output.
		/// BIOSVendor.INSYDE runs the tool once, with "-E" to erase or with the file and "-keychk"
		/// to write. Any other vendor returns false.
		/// </summary>
		private bool OperateDPK(string binPath = null)
		{
			if (Utils.BIOSVENDOR == Utils.BIOSVendor.AMI)
			{
				this.ShowLog("AMI Bios", "AMI Bios");
				if (this.CommandAMIBios(false, false, binPath))
				{
					return true;
				}
				this.ShowLog(Main.LocRM.GetString("Inject_DPK_str1_ex"), "Retry another option...");
				return this.CommandAMIBios(true, true, binPath);
			}
			if (Utils.BIOSVENDOR == Utils.BIOSVendor.INSYDE)
			{
				this.ShowLog("Insyde Bios", "Insyde Bios");
				long exitCode;
				if (string.IsNullOrEmpty(binPath))
				{
					exitCode = this.StartProcess(Main.INSYDE_BIOS_TOOL, true, new object[] { "-E" });
				}
				else
				{
					exitCode = this.StartProcess(Main.INSYDE_BIOS_TOOL, true, new object[] { binPath, "-keychk" });
				}
				return exitCode == 0;
			}
			this.ShowLog(Main.LocRM.GetString("Inject_DPK_str2"), "Unknown bios");
			return false;
		}

		/// <summary>
		/// The "/A" switch is joined to the path without a space, so a key file at
		/// Main.DPK_BIN_FILE becomes one argument "/A" followed by that path. An exit code of 0
		/// returns true. Codes 52 and 70 log that the BIOS may not take a key, code 183 on erase
		/// logs that no key exists, and code 191 on write logs that a key already exists. Any other
		/// nonzero code returns false without a message.
		/// </summary>
		private bool CommandAMIBios(bool showLog, bool IsEGM, string binPath = null)
		{
			object[] writeArgs;
			object[] eraseArgs;
			if (IsEGM)
			{
				writeArgs = new object[] { string.Concat("/A", binPath), "/EGM:2x2" };
				eraseArgs = new object[] { "/OAD", "/EGM:2x2" };
			}
			else
			{
				writeArgs = new object[] { string.Concat("/A", binPath) };
				eraseArgs = new object[] { "/OAD" };
			}
			this.ShowLog(Main.LocRM.GetString("InjectDPK_doing"), "Reading or Writing Bios,please waitting...");
			if (string.IsNullOrEmpty(binPath))
			{
				long eraseResult = this.StartProcess(Main.AMI_BIOS_TOOL, showLog, eraseArgs);
				if (eraseResult == 0)
				{
					return true;
				}
				if (eraseResult == 52)
				{
					this.ShowLog(Main.LocRM.GetString("Inject_DPK_str3"), "52:Failed to read the Bios information,may be it doesn't support Microsoft OA3 DPK injection");
				}
				else if (eraseResult == 70)
				{
					this.ShowLog(Main.LocRM.GetString("Inject_DPK_str3"), "70:Failed to read the Bios information,may be it doesn't support Microsoft OA3 DPK injection");
				}
				else if (eraseResult == 183)
				{
					this.ShowLog(Main.LocRM.GetString("Inject_DPK_str5"), "183:Bios not exist DPK");
				}
				return false;
			}
			long writeResult = this.StartProcess(Main.AMI_BIOS_TOOL, showLog, writeArgs);
			if (writeResult == 0)
			{
				return true;
			}
			if (writeResult == 52)
			{
				this.ShowLog(Main.LocRM.GetString("Inject_DPK_str3"), "52:Failed to read the Bios information,may be it doesn't support Microsoft OA3 DPK injection");
			}
			else if (writeResult == 70)
			{
				this.ShowLog(Main.LocRM.GetString("Inject_DPK_str3"), "70:Failed to read the Bios information,may be it doesn't support Microsoft OA3 DPK injection");
			}
			else if (writeResult == 191)
			{
				this.ShowLog(Main.LocRM.GetString("Inject_DPK_str6"), "191:BIOS exist DPK,you can't re-inject");
			}
			return false;
		}

		/// <summary>
		/// Creates the bin and Offline folders and points OA3TOOL and the two BIOS tool paths at
		/// the build for the OS bitness. It then writes each dependent file for the detected vendor
		/// from embedded resources. Existing .cfg files are kept, so saved settings survive a
		/// restart, while every other existing file is deleted and rewritten on each start. An
		/// exception is logged and stops the files still to be written.
		/// </summary>
		private void CreateDependFiles(bool Is4KHash, bool IsMDOS)
		{
			List<string> amiFiles;
			List<string> insydeFiles;
			byte[] oa3Tool;
			byte[] afuwin;
			byte[] amifldrv;
			byte[] oaTool;

			try
			{
				string[] folders = new string[] { Main.BIN_PATH, Main.OFFLINE_PATH, Main.OFFLINE_DPK_PATH, Main.OFFLINE_CBR_PATH };
				foreach (string folder in folders)
				{
					if (!Directory.Exists(folder))
					{
						Directory.CreateDirectory(folder);
					}
				}
				if (Environment.Is64BitOperatingSystem)
				{
					Main.OA3TOOL = Main.OA3TOOL64;
					Main.INSYDE_BIOS_TOOL = Main.OATOOL64;
					Main.AMI_BIOS_TOOL = Main.AFUWIN64;
					amiFiles = new List<string>()
					{
						Setting.CFG_OA3TOOL,
						Main.CFG_CHECKUP,
						Main.CFG_OFFLINE,
						Main.OA3TOOL64,
						Main.AFUWIN64,
						Main.AMI_SN_TOOL,
						Main.AMI_SYS64,
						Main.CREDUI
					};
					insydeFiles = new List<string>()
					{
						Setting.CFG_OA3TOOL,
						Main.CFG_CHECKUP,
						Main.CFG_OFFLINE,
						Main.OA3TOOL64,
						Main.OATOOL64,
						Main.INSYDE_SN_TOOL,
						Main.CFG_OATOOL
					};
					// The full tool is embedded only when both the 4K hash and the MDOS server
					// apply; every other combination gets the _128b build.
					if (Is4KHash & IsMDOS)
                    {
                        oa3Tool = new byte[Resources.OA3Tool64.Length];
                        Resources.OA3Tool64.CopyTo(oa3Tool, 0);
                    }
                    else
					{
                        oa3Tool = new byte[Resources.OA3Tool64_128b.Length];
                        Resources.OA3Tool64_128b.CopyTo(oa3Tool, 0);
					}
					Console.WriteLine("trace");
					Console.WriteLine(oa3Tool.Length);
					Console.WriteLine(Resources.Afuwin64.Length);
					Console.WriteLine(Utils.BIOSVENDOR);
					Console.WriteLine("trace");
					afuwin = new byte[Resources.Afuwin64.Length];
					Resources.Afuwin64.CopyTo(afuwin, 0);
					amifldrv = new byte[Resources.amifldrv64.Length];
					Resources.amifldrv64.CopyTo(amifldrv, 0);
					oaTool = new byte[Resources.OATool64.Length];
					Resources.OATool64.CopyTo(oaTool, 0);
				}
				else
				{
					Main.OA3TOOL = Main.OA3TOOL32;
					Main.INSYDE_BIOS_TOOL = Main.OATOOL32;
					Main.AMI_BIOS_TOOL = Main.AFUWIN32;
					amiFiles = new List<string>()
					{
						Setting.CFG_OA3TOOL,
						Main.CFG_CHECKUP,
						Main.CFG_OFFLINE,
						Main.OA3TOOL32,
						Main.AFUWIN32,
						Main.AMI_SN_TOOL,
						Main.AMI_SYS32,
						Main.CREDUI
					};
					insydeFiles = new List<string>()
					{
						Setting.CFG_OA3TOOL,
						Main.CFG_CHECKUP,
						Main.CFG_OFFLINE,
						Main.OA3TOOL32,
						Main.OATOOL32,
						Main.INSYDE_SN_TOOL,
						Main.CFG_OATOOL
					};
					if (Is4KHash & IsMDOS)
					{
                        oa3Tool = new byte[Resources.OA3Tool32.Length];
                        Resources.OA3Tool32.CopyTo(oa3Tool, 0);
					}
					else
					{
                        oa3Tool = new byte[Resources.OA3Tool32_128b.Length];
                        Resources.OA3Tool32_128b.CopyTo(oa3Tool, 0);
                    }
                    afuwin = new byte[Resources.Afuwin32.Length];
                    Resources.Afuwin32.CopyTo(afuwin, 0);
                    amifldrv = new byte[Resources.amifldrv32.Length];
                    Resources.amifldrv32.CopyTo(amifldrv, 0);
                    oaTool = new byte[Resources.OATool32.Length];
                    Resources.OATool32.CopyTo(oaTool, 0);
				}
				if (Utils.BIOSVENDOR == Utils.BIOSVendor.AMI)
				{
					Console.WriteLine("trace1");
					this.LIST_DEPEND_FILES = amiFiles;
				}
				else if (Utils.BIOSVENDOR == Utils.BIOSVendor.INSYDE)
				{
					this.LIST_DEPEND_FILES = insydeFiles;
				}
				else
				{
					// For an unknown vendor only the configs and the OA3 tool are required, added
					// to the list the constructor created; the BIOS tools are not written at all.
					this.LIST_DEPEND_FILES.Add(Setting.CFG_OA3TOOL);
					this.LIST_DEPEND_FILES.Add(Main.CFG_CHECKUP);
					this.LIST_DEPEND_FILES.Add(Main.CFG_OFFLINE);
					this.LIST_DEPEND_FILES.Add(Main.OA3TOOL);
				}
				if (Main.DEBUG)
				{
					foreach (string dependFile in this.LIST_DEPEND_FILES)
					{
						this.ShowLog("", string.Concat("DependFile==>", dependFile));
					}
				}
				foreach (string dependFile in this.LIST_DEPEND_FILES)
				{
					if (string.IsNullOrEmpty(dependFile))
					{
						continue;
					}
					string fileName = Path.GetFileName(dependFile);
					if (File.Exists(dependFile))
					{
						// The test is on the lowercased name containing ".cfg", so OATool.ini does
						// not qualify and is overwritten like the executables.
						if (fileName.ToLower().Contains(".cfg"))
						{
							continue;
						}
						File.Delete(dependFile);
					}
					FileStream fileStream = new FileStream(dependFile, FileMode.Create, FileAccess.Write);
					Console.WriteLine(fileName.ToLower());
					Console.WriteLine("trace9");
					string lower = fileName.ToLower();
					// The content is chosen by lowercased file name; a name missing from this
					// table is still created, but left empty.
					byte[] content = null;
					if (lower == "oa3tool.cfg")
					{
						content = Resources.OA3Tool;
					}
					else if (lower == "checkup.cfg")
					{
						content = Resources.checkup;
					}
					else if (lower == "offline.cfg")
					{
						content = Resources.Offline;
					}
					else if (lower == "oa3tool32.exe" || lower == "oa3tool64.exe")
					{
						content = oa3Tool;
					}
					else if (lower == "afuwin32.exe" || lower == "afuwin64.exe")
					{
						content = afuwin;
					}
					else if (lower == "amidewin.exe")
					{
						content = Resources.Amidewin;
					}
					else if (lower == "amifldrv32.sys" || lower == "amifldrv64.sys")
					{
						content = amifldrv;
					}
					else if (lower == "credui.dll")
					{
						content = Resources.credui;
					}
					else if (lower == "oatool32.exe" || lower == "oatool64.exe")
					{
						content = oaTool;
					}
					else if (lower == "h2osde-w.exe")
					{
						content = Resources.H2OSDE_W;
					}
					else if (lower == "oatool.ini")
					{
						content = Resources.OATool;
					}
					if (content != null)
					{
						fileStream.Write(content, 0, content.Length);
					}
					fileStream.Close();
				}
			}
			catch (Exception exception)
			{
				this.ShowLog("", string.Concat("CreateDependFiles: ", exception.Message));
			}
		}

		/// <summary>
		/// Deletes any old Bioskey.xml so a stale file cannot supply a key ID. It then runs the
		/// tool with checkup.cfg without showing failures, and reads /Key/ProductKeyID 500 ms
		/// later. A nonzero exit returns an empty string, which the callers treat as "no key in the
		/// BIOS".
		/// </summary>
		private string IsExistDPK()
		{
			string keyID = string.Empty;
			Utils.DeleteFile(Main.TEMP_BIOSKEY);
			if (this.StartProcess(Main.OA3TOOL, false, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", Main.CFG_CHECKUP) }) == 0)
			{
				Thread.Sleep(500);
				keyID = Utils.ReadXmlNode(Main.TEMP_BIOSKEY, "/Key/ProductKeyID", null);
				File.Delete(Main.TEMP_BIOSKEY);
			}
			return keyID;
		}

		private void lbCopyright_DoubleClick(object sender, EventArgs e)
		{
			this.ShowLog("", "lbCopyright clicked");
			if (Utils.BIOSVENDOR == Utils.BIOSVendor.UNKNOWN)
			{
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = Main.LocRM.GetString("unknownBios");
				return;
			}
			InjectSN injectSN = new InjectSN(this)
			{
				StartPosition = FormStartPosition.CenterParent
			};
			injectSN.ShowDialog(this);
			this.ShowDpkOrSnInfo(null, null, Utils.NEW_INJECTED_SN);
		}

		/// <summary>
		/// Double-clicking the clock opens the date and time dialog.
		/// </summary>
		private void lbTime_DoubleClick(object sender, EventArgs e)
		{
			this.ShowLog("", "setting date & time clicked");
			DateTimeSettings dateTimeSetting = new DateTimeSettings(this)
			{
				StartPosition = FormStartPosition.CenterParent
			};
			dateTimeSetting.ShowDialog();
		}

		/// <summary>
		/// Show runs first so the window is on screen before the tool runs that follow on this
		/// thread. The buttons start with Online off and Offline on. A failed version check on the
		/// MDOS server disables both and skips reading the key. Otherwise a live connection swaps
		/// them, so only one of the two flows is ever enabled at a time.
		/// </summary>
		private void Form1_Load(object sender, EventArgs e)
		{
			base.Show();
			this.ShowLog("", "==================<<<<< START >>>>>==================");
			AppInfo appInfo = new AppInfo();
			this.lbCopyright.Text = string.Concat("Copyright ", appInfo.Copyright);
			this.lbVersion.Text = string.Format("v{0}", appInfo.Version);
			this.btnOnline.Text = Main.LocRM.GetString("btnOnline");
			this.btnOffline.Text = Main.LocRM.GetString("btnOffline");
			this.btnSetting.Text = Main.LocRM.GetString("btnSetting");
			this.btnExit.Text = Main.LocRM.GetString("btnExit");
			this.rbLog.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			// The readme text has a {0} placeholder that receives the support address constant.
			this.rbLog.Text = string.Format(string.Concat(Main.LocRM.GetString("App_readme"), "\r\n"), Main.eMail);
			this.lbKeyID.Text = Main.LocRM.GetString("checkBiosDpk");
			this.lbKey.Text = string.Empty;
			this.lbSN.Text = Main.LocRM.GetString("checkBiosSn");
			this.btnOnline.Enabled = false;
			this.btnOffline.Enabled = true;
			this.btnSetting.Enabled = true;
			this.qrCodeKeyID.BackColor = Color.White;
			this.qrCodeKey.BackColor = Color.White;
			this.qrCodeSN.BackColor = Color.White;
			this.qrCodeKeyID.Visible = false;
			this.qrCodeKey.Visible = false;
			this.qrCodeSN.Visible = false;
			string serverType = (this.IsMDOSServer ? "MDOS | " : "DIS | ");
			if (!this.CheckOA3ToolVersion(Main.OA3TOOL) && this.IsMDOSServer)
			{
				this.gbOperation.ForeColor = Color.Red;
				this.gbOperation.Text = string.Concat(serverType, Main.LocRM.GetString("oa3toolVersion"), Main.OA3TOOL_VERSION);
				this.rbLog.ForeColor = Color.Red;
				this.rbLog.Text = string.Concat("\r\n", Main.LocRM.GetString("invalid_oa3tool_version"), Main.OA3TOOL_VERSION);
				this.btnOnline.Enabled = false;
				this.btnOffline.Enabled = false;
				return;
			}
			this.gbOperation.Text = string.Concat(serverType, Main.LocRM.GetString("oa3toolVersion"), Main.OA3TOOL_VERSION);
			this.ShowDpkOrSnInfo(null, null, null);
			if (this.IsConnected())
			{
				this.btnOnline.Enabled = true;
				this.btnOffline.Enabled = false;
			}
			this.lbCopyright.Focus();
		}

		/// <summary>
		/// Runs /validate first; a nonzero exit only logs a red failure and skips the report. A
		/// null or blank configFile reports with the main config, taking the key ID from OA3.xml
		/// and the key text from OA3.bin. Any other value is treated as the offline config, with
		/// the key ID taken from the chosen XML's name and the key from Offline\OA3.bin. On success
		/// it copies the tool log, writes the marker, refreshes the display and deletes the
		/// temporary files.
		/// </summary>
		private void ReportCBR(string configFile = null)
		{
			string binFile;
			string config = string.Empty;
			string key = string.Empty;
			string keyID = string.Empty;
			bool is64BitOperatingSystem = Environment.Is64BitOperatingSystem;
			this.ShowLog(Main.LocRM.GetString("Report_CBR_str0"), "Check CBR...");
			if (this.StartProcess(Main.OA3TOOL, true, new object[] { "/validate" }) == 0)
			{
				if (string.IsNullOrWhiteSpace(configFile))
				{
					config = Setting.CFG_OA3TOOL;
					keyID = Utils.ReadXmlNode(Main.DPK_XML_FILE, "/Key/ProductKeyID", null);
					binFile = Main.DPK_BIN_FILE;
				}
				else
				{
					config = configFile;
					keyID = Path.GetFileNameWithoutExtension(Main.OFFLINE_TARGET_DPK_XML);
					binFile = Main.OFFLINE_DPK_BIN_FILE;
				}
				if (File.Exists(binFile))
				{
					List<string> typeArgs = new List<string>()
					{
						"/c",
						"type",
						binFile
					};
					key = Utils.StartProcessStr("cmd.exe", typeArgs).TrimEnd();
					if (key.Length > Utils.DPKLENGTH)
					{
						// Keeps the last DPKLENGTH characters of the type output; any other length
						// left after that becomes empty, and the key is then neither logged nor
						// displayed.
						key = key.Trim().Substring(key.Length - Utils.DPKLENGTH);
					}
					if (key.Length != Utils.DPKLENGTH)
					{
						key = string.Empty;
					}
				}
				this.ShowLog(Main.LocRM.GetString("Report_CBR_str1"), "Check CBR success!");
				this.ShowLog(Main.LocRM.GetString("Report_CBR_str2"), "Report CBR...");
				// The offline report repeats only while the user picks Retry. Afterwards the
				// expected XML must exist in OfflineCBR; if it does, the source XML and
				// Offline\OA3.bin are deleted, and if it does not, the method returns before
				// writing the marker.
				if (config.Equals(Main.CFG_OFFLINE))
				{
					while (this.StartProcess(Main.OA3TOOL, false, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", config), string.Format("/LogTrace=\"{0}\"", Main.OA3_LOG_FILE) }) != 0)
					{
						this.ShowLog(Main.LocRM.GetString("Report_CBR_str6"), "Fail to report CBR");
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Report_CBR_str6"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Cancel)
						{
							return;
						}
					}
					if (!File.Exists(string.Concat(Main.OFFLINE_CBR_PATH, "\\", Main.OFFLINE_TARGET_DPK_XML)))
					{
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
						this.ShowLog(string.Concat("Not found:", Main.OFFLINE_CBR_PATH, "\\", Main.OFFLINE_TARGET_DPK_XML), string.Concat("Not found:", Main.OFFLINE_CBR_PATH, "\\", Main.OFFLINE_TARGET_DPK_XML));
						this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
						return;
					}
					Utils.DeleteFile(string.Concat(Main.OFFLINE_DPK_PATH, "\\", Main.OFFLINE_TARGET_DPK_XML));
					Utils.DeleteFile(Main.OFFLINE_DPK_BIN_FILE);
				}
				else
				{
					// On each failed report exactly one extra /Report runs: the first test on a
					// 32-bit OS, the second on a 64-bit one. Only its exit code -1073741516 takes
					// the message-and-return path.
					while (this.StartProcess(Main.OA3TOOL, true, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", config), string.Format("/LogTrace=\"{0}\"", Main.OA3_LOG_FILE) }) != 0)
					{
						// One specific exit code shows a message and ends the report. Other
						// failures clean up the temporary XMLs and offer a retry.
						bool cannotStart = (is64BitOperatingSystem ? false : this.StartProcess(Main.OA3TOOL, false, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", config) }).Equals(-1073741516L));
						if (!cannotStart)
						{
							cannotStart = (!is64BitOperatingSystem ? false : this.StartProcess(Main.OA3TOOL, false, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", config) }).Equals(-1073741516L));
						}
						if (cannotStart)
						{
							this.OnWindow(() => MessageBox.Show(Main.LocRM.GetString("Report_CBR_str5"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.OK, MessageBoxIcon.Hand));
							Utils.DeleteFile(Main.TEMP_BIOSKEY);
							Utils.DeleteFile(Main.DPK_XML_FILE);
							return;
						}
						Utils.DeleteFile(Main.TEMP_BIOSKEY);
						Utils.DeleteFile(Main.DPK_XML_FILE);
						this.ShowLog(Main.LocRM.GetString("Report_CBR_str6"), "Fail to report CBR");
						if (this.OnWindow(() => MessageBox.Show(this, Main.LocRM.GetString("Report_CBR_str6"), Main.LocRM.GetString("sysinfo"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand)) == System.Windows.Forms.DialogResult.Cancel)
						{
							return;
						}
					}
					// After a successful report, /Report runs up to three more times, 1 s apart,
					// and stops early on exit code -1073741516. Its output is shown only on a
					// 32-bit OS.
					for (int i = 1; i <= 3; i++)
					{
						this.ShowLog(string.Concat(Main.LocRM.GetString("Report_CBR_str8"), i), string.Concat("Repeat report CBR:", i));
						bool cannotStart = (is64BitOperatingSystem ? false : this.StartProcess(Main.OA3TOOL, true, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", config) }).Equals(-1073741516L));
						if (!cannotStart)
						{
							cannotStart = (!is64BitOperatingSystem ? false : this.StartProcess(Main.OA3TOOL, false, new object[] { "/Report", string.Format("/ConfigFile=\"{0}\"", config) }).Equals(-1073741516L));
						}
						if (cannotStart)
						{
							break;
						}
						Thread.Sleep(1000);
					}
				}
				// The tool's trace log is kept per key as OA3_LOG\<key ID>.log, overwriting an
				// earlier copy for the same key.
				string keyLogFile = string.Concat(Main.CURRENT_DIR_PATH, "OA3_LOG\\", keyID, ".log");
				string keyLogFolder = string.Concat(Main.CURRENT_DIR_PATH, "OA3_LOG\\");
				if (!Directory.Exists(keyLogFolder))
				{
					Directory.CreateDirectory(keyLogFolder);
				}
				File.Copy(Main.OA3_LOG_FILE, keyLogFile, true);
				this.ShowLog(Main.LocRM.GetString("Report_CBR_str3"), "Reporting CBR success");
				this.ShowLog(string.Concat("Key ID:", keyID), string.Concat("Key ID:", keyID));
				if (key.Length > 0)
				{
					this.ShowLog(string.Concat("Key:", key), string.Concat("Key:", key));
				}
				// Writing the marker is what later turns the key ID green and lets the Online flow
				// skip the network check.
				using (StreamWriter streamWriter = File.CreateText(Main.REPORT_LOG_FILE))
				{
					streamWriter.WriteLine(keyID);
				}
				this.ShowDpkOrSnInfo(keyID, key, null);
				// With LoadSNTime set to SnAfter the serial dialog opens only after a successful
				// report, and the display then keeps the reported key ID and key.
				if (Utils.ReadXmlNode(Setting.CFG_OA3TOOL, "/OA3/DPKTool/LoadSNTime", null).Equals(Setting.CfgValue.SnAfter))
				{
					InjectSN injectSN = new InjectSN(this)
					{
						StartPosition = FormStartPosition.CenterParent
					};
					this.OnWindow(() => injectSN.ShowDialog(this));
					if (Utils.NEW_INJECTED_SN.Length > 0)
					{
						this.ShowDpkOrSnInfo(keyID, key, Utils.NEW_INJECTED_SN);
					}
				}
				this.ShowLog(Main.LocRM.GetString("Form1_Load_str01"), "END");
				// The online temporary files are removed on every successful path, including the
				// offline one, where they were not used.
				Utils.DeleteFile(Main.TEMP_BIOSKEY);
				Utils.DeleteFile(Main.DPK_XML_FILE);
				Utils.DeleteFile(Main.DPK_BIN_FILE);
			}
			else
			{
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Red);
				this.ShowLog(Main.LocRM.GetString("Report_CBR_str7"), "Fail to checkup CBR");
				this.OnWindow(() => this.rbLog.SelectionColor = Color.Black);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// In a preinstallation environment, as reported by Utils.IsRunWinPE, wpeutil restarts at
		/// once; otherwise shutdown restarts after the 3 seconds the log messages announce.
		/// </summary>
		private void SysReboot()
		{
			if (Utils.IsRunWinPE())
			{
				this.StartProcess("wpeutil.exe", false, new object[] { "reboot" });
				return;
			}
			this.StartProcess("Shutdown.exe", false, new object[] { "-r", "-t", "3" });
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(Main));
			this.gbTime = new GroupBox();
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			this.tlpMain = new TableLayoutPanel();
			this.lbCopyright = new Label();
			this.lbVersion = new Label();
			this.gbOperation = new GroupBox();
			this.tlpShow = new TableLayoutPanel();
			this.tlpShowB = new TableLayoutPanel();
			this.tlpButton = new TableLayoutPanel();
			this.btnOnline = new Button();
			this.btnExit = new Button();
			this.btnOffline = new Button();
			this.btnSetting = new Button();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.tlpDPKTB2 = new TableLayoutPanel();
			this.lbKey = new Label();
			this.pbKey = new PictureBox();
			this.qrCodeKey = new QrCodeGraphicControl();
			this.tlpShowT = new TableLayoutPanel();
			this.tlpSN = new TableLayoutPanel();
			this.tlpSNTB = new TableLayoutPanel();
			this.lbSN = new Label();
			this.pbSN = new PictureBox();
			this.qrCodeSN = new QrCodeGraphicControl();
			this.tlpDPK = new TableLayoutPanel();
			this.tlpDPKTB = new TableLayoutPanel();
			this.pbKeyID = new PictureBox();
			this.lbKeyID = new Label();
			this.qrCodeKeyID = new QrCodeGraphicControl();
			this.gbInfo = new GroupBox();
			this.rbLog = new RichTextBox();
			this.lbTime = new Label();
			this.gbTime.SuspendLayout();
			this.tlpMain.SuspendLayout();
			this.gbOperation.SuspendLayout();
			this.tlpShow.SuspendLayout();
			this.tlpShowB.SuspendLayout();
			this.tlpButton.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.tlpDPKTB2.SuspendLayout();
			((ISupportInitialize)this.pbKey).BeginInit();
			this.tlpShowT.SuspendLayout();
			this.tlpSN.SuspendLayout();
			this.tlpSNTB.SuspendLayout();
			((ISupportInitialize)this.pbSN).BeginInit();
			this.tlpDPK.SuspendLayout();
			this.tlpDPKTB.SuspendLayout();
			((ISupportInitialize)this.pbKeyID).BeginInit();
			this.gbInfo.SuspendLayout();
			base.SuspendLayout();
			this.tlpMain.SetColumnSpan(this.gbTime, 2);
			this.gbTime.Controls.Add(this.lbTime);
			this.gbTime.Dock = DockStyle.Fill;
			this.gbTime.ForeColor = SystemColors.ControlDarkDark;
			this.gbTime.Location = new Point(3, 3);
			this.gbTime.Name = "gbTime";
			this.gbTime.Size = new System.Drawing.Size(815, 58);
			this.gbTime.TabIndex = 1;
			this.gbTime.TabStop = false;
			this.gbTime.Text = "SystemTime";
			this.Timer1.Enabled = true;
			this.Timer1.Tick += new EventHandler(this.Timer1_Tick);
			this.tlpMain.ColumnCount = 2;
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50f));
			this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50f));
			this.tlpMain.Controls.Add(this.lbCopyright, 0, 3);
			this.tlpMain.Controls.Add(this.lbVersion, 0, 3);
			this.tlpMain.Controls.Add(this.gbTime, 0, 0);
			this.tlpMain.Controls.Add(this.gbOperation, 0, 1);
			this.tlpMain.Controls.Add(this.gbInfo, 0, 2);
			this.tlpMain.Dock = DockStyle.Fill;
			this.tlpMain.Location = new Point(0, 0);
			this.tlpMain.Name = "tlpMain";
			this.tlpMain.RowCount = 4;
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 11.03332f));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 41.58274f));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 43.81443f));
			this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 3.780069f));
			this.tlpMain.Size = new System.Drawing.Size(821, 582);
			this.tlpMain.TabIndex = 8;
			this.lbCopyright.AutoSize = true;
			this.lbCopyright.Dock = DockStyle.Fill;
			this.lbCopyright.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lbCopyright.ForeColor = SystemColors.ControlDarkDark;
			this.lbCopyright.Location = new Point(3, 562);
			this.lbCopyright.Margin = new System.Windows.Forms.Padding(3);
			this.lbCopyright.Name = "lbCopyright";
			this.lbCopyright.Size = new System.Drawing.Size(404, 17);
			this.lbCopyright.TabIndex = 6;
			this.lbCopyright.Text = "Copyright (c) 2015 quadarel All rights Reserved.";
			this.lbCopyright.TextAlign = ContentAlignment.MiddleLeft;
			this.lbCopyright.DoubleClick += new EventHandler(this.lbCopyright_DoubleClick);
			this.lbVersion.AutoSize = true;
			this.lbVersion.Dock = DockStyle.Fill;
			this.lbVersion.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Italic, GraphicsUnit.Point, 0);
			this.lbVersion.ForeColor = SystemColors.ControlDarkDark;
			this.lbVersion.Location = new Point(413, 562);
			this.lbVersion.Margin = new System.Windows.Forms.Padding(3);
			this.lbVersion.Name = "lbVersion";
			this.lbVersion.Size = new System.Drawing.Size(405, 17);
			this.lbVersion.TabIndex = 5;
			this.lbVersion.Text = "Version";
			this.lbVersion.TextAlign = ContentAlignment.MiddleRight;
			this.tlpMain.SetColumnSpan(this.gbOperation, 2);
			this.gbOperation.Controls.Add(this.tlpShow);
			this.gbOperation.Dock = DockStyle.Fill;
			this.gbOperation.ForeColor = SystemColors.ControlDarkDark;
			this.gbOperation.Location = new Point(3, 67);
			this.gbOperation.Name = "gbOperation";
			this.gbOperation.Size = new System.Drawing.Size(815, 235);
			this.gbOperation.TabIndex = 2;
			this.gbOperation.TabStop = false;
			this.gbOperation.Text = "Show";
			this.tlpShow.ColumnCount = 1;
			this.tlpShow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 49.19654f));
			this.tlpShow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20f));
			this.tlpShow.Controls.Add(this.tlpShowB, 0, 1);
			this.tlpShow.Controls.Add(this.tlpShowT, 0, 0);
			this.tlpShow.Dock = DockStyle.Fill;
			this.tlpShow.Location = new Point(3, 16);
			this.tlpShow.Name = "tlpShow";
			this.tlpShow.RowCount = 2;
			this.tlpShow.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50f));
			this.tlpShow.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50f));
			this.tlpShow.Size = new System.Drawing.Size(809, 216);
			this.tlpShow.TabIndex = 4;
			this.tlpShowB.ColumnCount = 2;
			this.tlpShowB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 55.91532f));
			this.tlpShowB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 44.08468f));
			this.tlpShowB.Controls.Add(this.tlpButton, 1, 0);
			this.tlpShowB.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.tlpShowB.Dock = DockStyle.Fill;
			this.tlpShowB.Location = new Point(3, 111);
			this.tlpShowB.Name = "tlpShowB";
			this.tlpShowB.RowCount = 1;
			this.tlpShowB.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100f));
			this.tlpShowB.Size = new System.Drawing.Size(803, 102);
			this.tlpShowB.TabIndex = 12;
			this.tlpButton.ColumnCount = 4;
			this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 25f));
			this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 25f));
			this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 25f));
			this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 25f));
			this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20f));
			this.tlpButton.Controls.Add(this.btnOnline, 0, 0);
			this.tlpButton.Controls.Add(this.btnExit, 3, 0);
			this.tlpButton.Controls.Add(this.btnOffline, 1, 0);
			this.tlpButton.Controls.Add(this.btnSetting, 2, 0);
			this.tlpButton.Dock = DockStyle.Fill;
			this.tlpButton.Location = new Point(452, 3);
			this.tlpButton.Name = "tlpButton";
			this.tlpButton.RowCount = 1;
			this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100f));
			this.tlpButton.Size = new System.Drawing.Size(348, 96);
			this.tlpButton.TabIndex = 0;
			this.btnOnline.Dock = DockStyle.Fill;
			this.btnOnline.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOnline.ForeColor = SystemColors.ControlText;
			this.btnOnline.Location = new Point(3, 3);
			this.btnOnline.Name = "btnOnline";
			this.btnOnline.Size = new System.Drawing.Size(81, 90);
			this.btnOnline.TabIndex = 0;
			this.btnOnline.Text = "Online";
			this.btnOnline.UseVisualStyleBackColor = true;
			this.btnOnline.Click += new EventHandler(this.btnOnline_Click);
			this.btnExit.Dock = DockStyle.Fill;
			this.btnExit.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnExit.ForeColor = SystemColors.ControlText;
			this.btnExit.Location = new Point(264, 3);
			this.btnExit.Name = "btnExit";
			this.btnExit.Size = new System.Drawing.Size(81, 90);
			this.btnExit.TabIndex = 1;
			this.btnExit.Text = "Exit";
			this.btnExit.UseVisualStyleBackColor = true;
			this.btnExit.Click += new EventHandler(this.btn_Exit_Click);
			this.btnOffline.Dock = DockStyle.Fill;
			this.btnOffline.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOffline.ForeColor = SystemColors.ControlText;
			this.btnOffline.Location = new Point(90, 3);
			this.btnOffline.Name = "btnOffline";
			this.btnOffline.Size = new System.Drawing.Size(81, 90);
			this.btnOffline.TabIndex = 2;
			this.btnOffline.Text = "Offline";
			this.btnOffline.UseVisualStyleBackColor = true;
			this.btnOffline.Click += new EventHandler(this.btnOffline_Click);
			this.btnSetting.Dock = DockStyle.Fill;
			this.btnSetting.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnSetting.ForeColor = SystemColors.ControlText;
			this.btnSetting.Location = new Point(177, 3);
			this.btnSetting.Name = "btnSetting";
			this.btnSetting.Size = new System.Drawing.Size(81, 90);
			this.btnSetting.TabIndex = 3;
			this.btnSetting.Text = "Setting";
			this.btnSetting.UseVisualStyleBackColor = true;
			this.btnSetting.Click += new EventHandler(this.btnSetting_Click);
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 25f));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 75f));
			this.tableLayoutPanel1.Controls.Add(this.tlpDPKTB2, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.qrCodeKey, 0, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new Point(3, 3);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100f));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(443, 96);
			this.tableLayoutPanel1.TabIndex = 10;
			this.tlpDPKTB2.ColumnCount = 1;
			this.tlpDPKTB2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
			this.tlpDPKTB2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20f));
			this.tlpDPKTB2.Controls.Add(this.lbKey, 0, 0);
			this.tlpDPKTB2.Controls.Add(this.pbKey, 0, 1);
			this.tlpDPKTB2.Dock = DockStyle.Fill;
			this.tlpDPKTB2.Location = new Point(113, 3);
			this.tlpDPKTB2.Name = "tlpDPKTB2";
			this.tlpDPKTB2.RowCount = 2;
			this.tlpDPKTB2.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 40f));
			this.tlpDPKTB2.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 60f));
			this.tlpDPKTB2.Size = new System.Drawing.Size(327, 90);
			this.tlpDPKTB2.TabIndex = 8;
			this.lbKey.Dock = DockStyle.Fill;
			this.lbKey.Font = new Font("微软雅黑", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lbKey.ForeColor = SystemColors.WindowText;
			this.lbKey.Location = new Point(3, 3);
			this.lbKey.Margin = new System.Windows.Forms.Padding(3);
			this.lbKey.Name = "lbKey";
			this.lbKey.Size = new System.Drawing.Size(321, 30);
			this.lbKey.TabIndex = 5;
			this.lbKey.Text = "ShowKey";
			this.lbKey.TextAlign = ContentAlignment.MiddleLeft;
			this.pbKey.Dock = DockStyle.Fill;
			this.pbKey.Location = new Point(3, 39);
			this.pbKey.Name = "pbKey";
			this.pbKey.Size = new System.Drawing.Size(321, 48);
			this.pbKey.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbKey.TabIndex = 14;
			this.pbKey.TabStop = false;
			this.qrCodeKey.Dock = DockStyle.Fill;
			this.qrCodeKey.ErrorCorrectLevel = QrCodeEncoder.ErrorCorrectionLevel.M;
			this.qrCodeKey.Location = new Point(3, 3);
			this.qrCodeKey.Name = "qrCodeKey";
			this.qrCodeKey.QuietZoneModule = QrCodeEncoder.Windows.Render.QuietZoneModules.Zero;
			this.qrCodeKey.Size = new System.Drawing.Size(104, 90);
			this.qrCodeKey.TabIndex = 18;
			this.qrCodeKey.Text = "qrCodeKey";
			this.tlpShowT.ColumnCount = 2;
			this.tlpShowT.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50f));
			this.tlpShowT.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 50f));
			this.tlpShowT.Controls.Add(this.tlpSN, 1, 0);
			this.tlpShowT.Controls.Add(this.tlpDPK, 0, 0);
			this.tlpShowT.Dock = DockStyle.Fill;
			this.tlpShowT.Location = new Point(3, 3);
			this.tlpShowT.Name = "tlpShowT";
			this.tlpShowT.RowCount = 1;
			this.tlpShowT.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 50f));
			this.tlpShowT.Size = new System.Drawing.Size(803, 102);
			this.tlpShowT.TabIndex = 11;
			this.tlpSN.ColumnCount = 2;
			this.tlpSN.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 72.91666f));
			this.tlpSN.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 27.08333f));
			this.tlpSN.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20f));
			this.tlpSN.Controls.Add(this.tlpSNTB, 0, 0);
			this.tlpSN.Controls.Add(this.qrCodeSN, 1, 0);
			this.tlpSN.Dock = DockStyle.Fill;
			this.tlpSN.Location = new Point(404, 3);
			this.tlpSN.Name = "tlpSN";
			this.tlpSN.RowCount = 1;
			this.tlpSN.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100f));
			this.tlpSN.Size = new System.Drawing.Size(396, 96);
			this.tlpSN.TabIndex = 8;
			this.tlpSNTB.ColumnCount = 1;
			this.tlpSNTB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
			this.tlpSNTB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20f));
			this.tlpSNTB.Controls.Add(this.lbSN, 0, 0);
			this.tlpSNTB.Controls.Add(this.pbSN, 0, 1);
			this.tlpSNTB.Dock = DockStyle.Fill;
			this.tlpSNTB.Location = new Point(3, 3);
			this.tlpSNTB.Name = "tlpSNTB";
			this.tlpSNTB.RowCount = 2;
			this.tlpSNTB.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 40f));
			this.tlpSNTB.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 60f));
			this.tlpSNTB.Size = new System.Drawing.Size(282, 90);
			this.tlpSNTB.TabIndex = 8;
			this.lbSN.Dock = DockStyle.Fill;
			this.lbSN.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lbSN.ForeColor = SystemColors.WindowText;
			this.lbSN.Location = new Point(3, 3);
			this.lbSN.Margin = new System.Windows.Forms.Padding(3);
			this.lbSN.Name = "lbSN";
			this.lbSN.Size = new System.Drawing.Size(276, 30);
			this.lbSN.TabIndex = 5;
			this.lbSN.Text = "ShowSN";
			this.lbSN.TextAlign = ContentAlignment.MiddleLeft;
			this.pbSN.Dock = DockStyle.Fill;
			this.pbSN.Location = new Point(3, 39);
			this.pbSN.Name = "pbSN";
			this.pbSN.Size = new System.Drawing.Size(276, 48);
			this.pbSN.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbSN.TabIndex = 14;
			this.pbSN.TabStop = false;
			this.qrCodeSN.Dock = DockStyle.Fill;
			this.qrCodeSN.ErrorCorrectLevel = QrCodeEncoder.ErrorCorrectionLevel.M;
			this.qrCodeSN.Location = new Point(291, 3);
			this.qrCodeSN.Name = "qrCodeSN";
			this.qrCodeSN.QuietZoneModule = QrCodeEncoder.Windows.Render.QuietZoneModules.Zero;
			this.qrCodeSN.Size = new System.Drawing.Size(102, 90);
			this.qrCodeSN.TabIndex = 18;
			this.qrCodeSN.Text = "qrCodeSN";
			this.tlpDPK.ColumnCount = 3;
			this.tlpDPK.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 62.53165f));
			this.tlpDPK.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 25.82278f));
			this.tlpDPK.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 11.49425f));
			this.tlpDPK.Controls.Add(this.tlpDPKTB, 0, 0);
			this.tlpDPK.Controls.Add(this.qrCodeKeyID, 1, 0);
			this.tlpDPK.Dock = DockStyle.Fill;
			this.tlpDPK.Location = new Point(3, 3);
			this.tlpDPK.Name = "tlpDPK";
			this.tlpDPK.RowCount = 1;
			this.tlpDPK.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 100f));
			this.tlpDPK.Size = new System.Drawing.Size(395, 96);
			this.tlpDPK.TabIndex = 9;
			this.tlpDPKTB.ColumnCount = 1;
			this.tlpDPKTB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Percent, 100f));
			this.tlpDPKTB.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(SizeType.Absolute, 20f));
			this.tlpDPKTB.Controls.Add(this.pbKeyID, 0, 1);
			this.tlpDPKTB.Controls.Add(this.lbKeyID, 0, 0);
			this.tlpDPKTB.Dock = DockStyle.Fill;
			this.tlpDPKTB.Location = new Point(3, 3);
			this.tlpDPKTB.Name = "tlpDPKTB";
			this.tlpDPKTB.RowCount = 2;
			this.tlpDPKTB.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 40f));
			this.tlpDPKTB.RowStyles.Add(new System.Windows.Forms.RowStyle(SizeType.Percent, 60f));
			this.tlpDPKTB.Size = new System.Drawing.Size(241, 90);
			this.tlpDPKTB.TabIndex = 15;
			this.pbKeyID.Dock = DockStyle.Fill;
			this.pbKeyID.Location = new Point(3, 39);
			this.pbKeyID.Name = "pbKeyID";
			this.pbKeyID.Size = new System.Drawing.Size(235, 48);
			this.pbKeyID.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pbKeyID.TabIndex = 13;
			this.pbKeyID.TabStop = false;
			this.lbKeyID.Dock = DockStyle.Fill;
			this.lbKeyID.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lbKeyID.ForeColor = SystemColors.WindowText;
			this.lbKeyID.Location = new Point(3, 3);
			this.lbKeyID.Margin = new System.Windows.Forms.Padding(3);
			this.lbKeyID.Name = "lbKeyID";
			this.lbKeyID.Size = new System.Drawing.Size(235, 30);
			this.lbKeyID.TabIndex = 4;
			this.lbKeyID.Text = "ShowKeyID";
			this.lbKeyID.TextAlign = ContentAlignment.MiddleLeft;
			this.qrCodeKeyID.Dock = DockStyle.Fill;
			this.qrCodeKeyID.ErrorCorrectLevel = QrCodeEncoder.ErrorCorrectionLevel.M;
			this.qrCodeKeyID.Location = new Point(250, 3);
			this.qrCodeKeyID.Name = "qrCodeKeyID";
			this.qrCodeKeyID.QuietZoneModule = QrCodeEncoder.Windows.Render.QuietZoneModules.Zero;
			this.qrCodeKeyID.Size = new System.Drawing.Size(96, 90);
			this.qrCodeKeyID.TabIndex = 16;
			this.qrCodeKeyID.Text = "qrCodeDPK";
			this.tlpMain.SetColumnSpan(this.gbInfo, 2);
			this.gbInfo.Controls.Add(this.rbLog);
			this.gbInfo.Dock = DockStyle.Fill;
			this.gbInfo.ForeColor = SystemColors.ControlDarkDark;
			this.gbInfo.Location = new Point(3, 308);
			this.gbInfo.Name = "gbInfo";
			this.gbInfo.Size = new System.Drawing.Size(815, 248);
			this.gbInfo.TabIndex = 3;
			this.gbInfo.TabStop = false;
			this.gbInfo.Text = "Information";
			this.rbLog.BorderStyle = BorderStyle.None;
			this.rbLog.Dock = DockStyle.Fill;
			this.rbLog.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.rbLog.ImeMode = ImeMode.Off;
			this.rbLog.Location = new Point(3, 16);
			this.rbLog.Name = "rbLog";
			this.rbLog.ReadOnly = true;
			this.rbLog.Size = new System.Drawing.Size(809, 229);
			this.rbLog.TabIndex = 5;
			this.rbLog.Text = "";
			this.rbLog.TextChanged += new EventHandler(this.rbLog_TextChanged);
			this.lbTime.Dock = DockStyle.Fill;
			this.lbTime.Font = new Font("微软雅黑", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.lbTime.ForeColor = SystemColors.ControlText;
			this.lbTime.Location = new Point(3, 16);
			this.lbTime.Margin = new System.Windows.Forms.Padding(3);
			this.lbTime.Name = "lbTime";
			this.lbTime.Size = new System.Drawing.Size(809, 39);
			this.lbTime.TabIndex = 2;
			this.lbTime.Text = "DateTime";
			this.lbTime.TextAlign = ContentAlignment.MiddleCenter;
			this.lbTime.DoubleClick += new EventHandler(this.lbTime_DoubleClick);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(821, 582);
			base.Controls.Add(this.tlpMain);
			base.FormBorderStyle = FormBorderStyle.FixedSingle;
			base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Main";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "DPKTool";
			base.Load += new EventHandler(this.Form1_Load);
			this.gbTime.ResumeLayout(false);
			this.tlpMain.ResumeLayout(false);
			this.tlpMain.PerformLayout();
			this.gbOperation.ResumeLayout(false);
			this.tlpShow.ResumeLayout(false);
			this.tlpShowB.ResumeLayout(false);
			this.tlpButton.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tlpDPKTB2.ResumeLayout(false);
			((ISupportInitialize)this.pbKey).EndInit();
			this.tlpShowT.ResumeLayout(false);
			this.tlpSN.ResumeLayout(false);
			this.tlpSNTB.ResumeLayout(false);
			((ISupportInitialize)this.pbSN).EndInit();
			this.tlpDPK.ResumeLayout(false);
			this.tlpDPKTB.ResumeLayout(false);
			((ISupportInitialize)this.pbKeyID).EndInit();
			this.gbInfo.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}

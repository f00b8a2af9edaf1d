/*
 * Shows the XML settings file under the program's bin folder as a two-level tree and lets the user
 * edit or remove entries in it. Setting_Load builds the tree through BandtvItemsData from three
 * Comp tables. Each table pairs a displayed name with the XPath its value is read from.
 * Right-clicking a child node attaches a context menu; its Modify stores the node name in
 * CURRENT_SELECTED_NODE_NAME and shows the input panel, and btnModify_Click then writes the new
 * value through Utils. Delete removes only a CloudConfigurationID or BusinessID element, and after
 * each successful change the tree is cleared and rebuilt from the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DPKTool
{
    public class Setting : Form
    {
        /// <summary>
        /// Text of the tree's single root node; tvItems_AfterSelect cuts it at the first dot,
        /// giving the description key cfgRM_OA3Tool.
        /// </summary>
        public const string CfgFileName = "OA3Tool.cfg";
        /// <summary>
        /// Name of the entry chosen through the context menu's Modify, cut from the node text
        /// before the equals sign and still holding its trailing space. btnModify_Click trims it
        /// and returns early while it is empty, so Modify must be picked before the button does
        /// anything.
        /// </summary>
        string CURRENT_SELECTED_NODE_NAME = string.Empty;
        /// <summary>
        /// Full path of the settings file that every read, write and delete in this form uses; it
        /// is fixed once, as the application base directory with bin\OA3Tool.cfg appended.
        /// </summary>
        public static string CFG_OA3TOOL = AppDomain.CurrentDomain.BaseDirectory + @"bin\OA3Tool.cfg";

        private TableLayoutPanel tlpMain;
        private GroupBox gbView;
        private GroupBox gbItems;
        private TreeView tvItems;
        private TableLayoutPanel tlpView;
        private RichTextBox rbReadMe;
        private Button btnClose;
        private TableLayoutPanel tlpUpdate;
        private TextBox tbValue;
        private TableLayoutPanel tlpButton;
        private Button btnModify;
        private GroupBox gbUpdate;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tlpInput;
        private ContextMenuStrip cmsMenu;
        private ToolStripMenuItem cmsItemDelete;
        private ToolStripMenuItem cmsItemModify;
        /// <summary>
        /// Designer container; it owns cmsMenu and is disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        
        /// <summary>
        /// 配置信息节点，其中name值需要与OA3.cfg中节点值匹配
        /// </summary>
        List<Comp> listRootNode = new List<Comp>() {
            new Comp(OA3Node.IPAddress, OA3NodePath.IPAddress, CfgValue.DefaultServerIP),                   //Server IP cfg 特殊值
            new Comp(OA3Node.LicensablePartNumber, OA3NodePath.LicensablePartNumber, CfgValue.DefaultLPN),  //LPN cfg 特殊值
            new Comp(OA3Node.OHRData, OA3NodePath.OHRData, null),                                           //OHR cfg 特殊值
            new Comp(OA3Node.CloudConfigurationID, OA3NodePath.CloudConfigurationID, CfgValue.DefaultSID),  //CCID cfg 特殊值
            new Comp(OA3Node.BusinessID, OA3NodePath.BusinessID, CfgValue.DefaultSID),                      //BusinessID cfg 特殊值
            new Comp(OA3Node.Language, OA3NodePath.Language, CfgValue.DefaultUILanguage),
            new Comp(OA3Node.HWCheck, OA3NodePath.HWCheck, CfgValue.SwitchOff),
            new Comp(OA3Node.BiosVendor, OA3NodePath.BiosVendor, CfgValue.DefaultBiosVendor),
            new Comp(OA3Node.ShowDPKDetail, OA3NodePath.ShowDPKDetail, CfgValue.SwitchOff),
            new Comp(OA3Node.SyncServerTime, OA3NodePath.SyncServerTime, CfgValue.SwitchOff),
            new Comp(OA3Node.OnlyInjectSN, OA3NodePath.OnlyInjectSN, CfgValue.SwitchOff),
            new Comp(OA3Node.LoadSNTime, OA3NodePath.LoadSNTime, CfgValue.SwitchOff),
            new Comp(OA3Node.AutoSN, OA3NodePath.AutoSN, null)                                              //AutoSN cfg 特殊值
        };

        /// <summary>
        /// OHR配置信息节点，其中name值需要与OA3.cfg中节点nam和value值匹配
        /// </summary>
        List<Comp> listOhrNode = new List<Comp>() {
            new Comp(OA3Node.OHRKey_ZPC_MODEL_SKU,OA3NodePath.OHRData,"xxx"),
            new Comp(OA3Node.OHRKey_ZFRM_FACTOR_CL1,OA3NodePath.OHRData,CfgValue.DefaultDevice),
            new Comp(OA3Node.OHRKey_ZFRM_FACTOR_CL2,OA3NodePath.OHRData,CfgValue.DefaultType),
            new Comp(OA3Node.OHRKey_ZSCREEN_SIZE,OA3NodePath.OHRData,CfgValue.DefaultscreenValue),
            new Comp(OA3Node.OHRKey_ZTOUCH_SCREEN,OA3NodePath.OHRData,CfgValue.DefaultTouch),
            new Comp(OA3Node.RAM_SIZE,OA3NodePath.OHRData,CfgValue.DefaultRamValue),
            new Comp(OA3Node.DISK_SIZE,OA3NodePath.OHRData,CfgValue.DefaultDiskValue),
        };

        /// <summary>
        /// AutoSN配置信息节点，其中name值需要与OA3.cfg中节点值匹配
        /// </summary>
        List<Comp> listAutoSNNode = new List<Comp>() {
            new Comp(OA3Node.AutoSN_Switch,OA3NodePath.AutoSN_Switch,CfgValue.SwitchOff),
            new Comp(OA3Node.SNFixStart,OA3NodePath.SNFixStart,CfgValue.DefaultSnPub),
            new Comp(OA3Node.SNFixEnd,OA3NodePath.SNFixEnd,CfgValue.DefaultSnPub),
            new Comp(OA3Node.SNChange,OA3NodePath.SNChange,CfgValue.DefaultSnMin),
            new Comp(OA3Node.SNChangeMax,OA3NodePath.SNChangeMax,CfgValue.DefaultSnMax),
        };

        /// <summary>
        /// 自定义节点共享结构
        /// </summary>
        private struct Comp {
            /// <summary>
            /// Element name, or for OHR entries the Field value to match. It is also the text left
            /// of the equals sign in the tree and the key the switch statements compare against.
            /// </summary>
            public string Name;
            /// <summary>
            /// Absolute XPath of the element; all OHR entries carry the OEMOptionalInfo path.
            /// </summary>
            public string Path;
            /// <summary>
            /// Default taken from CfgValue, or null for the two container entries OHRData and
            /// AutoSN.
            /// </summary>
            public string Value;
            public Comp(string myName, string myPath, string myValue) {
                Name = myName;
                Path = myPath;
                Value = myValue;
            }
        }

        /// <summary>
        /// OA配置文件值
        /// </summary>
        public struct CfgValue {
            /// <summary>
            /// Switch flags are stored as the strings 1 and 0, not as booleans.
            /// </summary>
            public const string SwitchOn = "1";
            public const string SwitchOff = "0";
            public const string SnFirst = "1";
            public const string SnAfter = "2";
            public const string DefaultServerIP = "x.x.x.x";
            public const string DefaultLPN = "xxx-xxxxx";
            public const string DefaultSID = "xxx";
            public const string DefaultscreenValue = "8.9";
            public const string DefaultRamValue = "2";
            public const string DefaultDiskValue = "16";
            public const string DefaultUILanguage = "zh-CN";
            public const string DefaultBiosVendor = "1";
            public const string DefaultSnPub = "xxxxx";
            public const string DefaultSnMin = "00001";
            public const string DefaultSnMax = "99999";
            public const string DefaultTouch = "Touch";
            public const string DefaultDevice = "Tablet";
            public const string DefaultType = "Standard";
        }

        /// <summary>
        /// OA配置文件节点名字
        /// </summary>
        public struct OA3Node {
            /// <summary>
            /// Element names as they appear in the file. Each one also serves as a tree label, a
            /// case label in the handlers and, behind the cfgRM_ prefix, a resource key for the
            /// description pane.
            /// </summary>
            public const string IPAddress = "IPAddress";
            public const string LicensablePartNumber = "LicensablePartNumber";
            public const string OHRData = "OHRData";
            public const string OHRKey_ZPC_MODEL_SKU = "ZPC_MODEL_SKU";
            public const string OHRKey_ZFRM_FACTOR_CL1 = "ZFRM_FACTOR_CL1";
            public const string OHRKey_ZFRM_FACTOR_CL2 = "ZFRM_FACTOR_CL2";
            public const string OHRKey_ZSCREEN_SIZE = "ZSCREEN_SIZE";
            public const string OHRKey_ZTOUCH_SCREEN = "ZTOUCH_SCREEN";
            public const string RAM_SIZE = "RAM_SIZE";
            public const string DISK_SIZE = "DISK_SIZE";
            public const string CloudConfigurationID = "CloudConfigurationID";
            public const string BusinessID = "BusinessID";
            public const string Language = "Language";
            public const string HWCheck = "HWCheck";
            public const string BiosVendor = "BiosVendor";
            public const string ShowDPKDetail = "ShowDPKDetail";
            public const string SyncServerTime = "SyncServerTime";
            public const string OnlyInjectSN = "OnlyInjectSN";
            public const string LoadSNTime = "LoadSNTime";
            public const string AutoSN = "AutoSN";
            /// <summary>
            /// The AutoSN switch element is named Switch, so its tree label is Switch and its
            /// description key is cfgRM_Switch.
            /// </summary>
            public const string AutoSN_Switch = "Switch";
            public const string SNFixStart = "SNFixStart";
            public const string SNFixEnd = "SNFixEnd";
            public const string SNChange = "SNChange";
            public const string SNChangeMax = "SNChangeMax";
        }

        /// <summary>
        /// OA3配置文件节点路径
        /// </summary>
        public struct OA3NodePath {
            /// <summary>
            /// Absolute XPath expressions into the file. cmsItemDelete_Click cuts one at its last
            /// slash to get the parent element; for example, the CloudConfigurationID path yields
            /// /OA3/ServerBased/Parameters.
            /// </summary>
            public const string IPAddress = "/OA3/ServerBased/KeyProviderServerLocation/IPAddress";                     //非自定义区域
            /// <summary>
            /// The part number is read from and written to the value attribute of this Parameter
            /// element rather than its text.
            /// </summary>
            public const string LicensablePartNumber = "/OA3/ServerBased/Parameters/Parameter";                         //非自定义区域
            public const string OHRData = "/OA3/ServerBased/Parameters/OEMOptionalInfo";                                //非自定义区域
            public const string CloudConfigurationID = "/OA3/ServerBased/Parameters/CloudConfigurationID";              //非自定义区域
            public const string BusinessID = "/OA3/ServerBased/Parameters/BusinessID";                                  //非自定义区域
            public const string Language = "/OA3/DPKTool/Language";
            public const string HWCheck = "/OA3/DPKTool/HWCheck";
            public const string BiosVendor = "/OA3/DPKTool/BiosVendor";
            public const string ShowDPKDetail = "/OA3/DPKTool/ShowDPKDetail";
            public const string SyncServerTime = "/OA3/DPKTool/SyncServerTime";
            public const string OnlyInjectSN = "/OA3/DPKTool/OnlyInjectSN";
            public const string LoadSNTime = "/OA3/DPKTool/LoadSNTime";
            public const string AutoSN = "/OA3/DPKTool/AutoSN";
            public const string AutoSN_Switch = "/OA3/DPKTool/AutoSN/Switch";
            public const string SNFixStart = "/OA3/DPKTool/AutoSN/SNFixStart";
            public const string SNFixEnd = "/OA3/DPKTool/AutoSN/SNFixEnd";
            public const string SNChange = "/OA3/DPKTool/AutoSN/SNChange";
            public const string SNChangeMax = "/OA3/DPKTool/AutoSN/SNChangeMax";
        }

        #region 初始化界面

        /// <summary>
        /// Sets the localized title after the designer code, so it replaces the designer's Setting
        /// caption.
        /// </summary>
        public Setting() {
            InitializeComponent();
            Text = Main.LocRM.GetString("titleSetting");
        }

        /// <summary>
        /// Hides the input panel until Modify is chosen from the context menu, localizes both
        /// buttons and fills the tree once.
        /// </summary>
        private void Setting_Load(object sender, EventArgs e) {
            Show();
            gbUpdate.Visible = false;
            btnModify.Text = Main.LocRM.GetString("btnModify");
            btnClose.Text = Main.LocRM.GetString("btnClose");

            BandtvItemsData(false);
        }

        /// <summary>
        /// Appends one root node named after the file and fills it from listRootNode in list order,
        /// so callers must clear tvItems first or a second root appears. LicensablePartNumber is
        /// always added from its value attribute. OHRData and AutoSN become parent nodes with one
        /// child per sub-entry, and every other entry is added only when ReadXmlNode returns
        /// non-null. Labels take the form Name = value.
        /// </summary>
        private void BandtvItemsData(bool IsExpandAutoSN = false) {
            TreeNode root = new TreeNode();
            root = tvItems.Nodes.Add(CfgFileName);
            string tempValue;
            foreach (Comp node in listRootNode) {
                if(node.Name == null) {
                    continue;
                }

                switch (node.Name) {
                    case OA3Node.LicensablePartNumber:
                        root.Nodes.Add(string.Format("{0} = {1}", node.Name, Utils.ReadXmlNode(CFG_OA3TOOL, node.Path, "value")));
                        break;
                    case OA3Node.OHRData:
                        TreeNode ohrNode = root.Nodes.Add(node.Name);
                        string ohrValue;
                        foreach (Comp ohrComp in listOhrNode) {
                            // Here the last argument is null and the result is shown as the value;
                            // btnModify_Click calls the same method with the new text and checks
                            // for write_OK.
                            ohrValue = Utils.RWMultMatchNode(CFG_OA3TOOL, ohrComp.Path, "Field", ohrComp.Name, null);
                            ohrNode.Nodes.Add(string.Format("{0} = {1}", ohrComp.Name, ohrValue));
                        }
                        break;
                    case OA3Node.AutoSN:
                        TreeNode autoSNNode = root.Nodes.Add(node.Name);
                        foreach (Comp autoSNComp in listAutoSNNode) {
                            autoSNNode.Nodes.Add(string.Format("{0} = {1}", autoSNComp.Name, Utils.ReadXmlNode(CFG_OA3TOOL, autoSNComp.Path, null)));
                        }
                        break;
                    default:
                        tempValue = Utils.ReadXmlNode(CFG_OA3TOOL, node.Path, null);
                        // Entries whose read yields null are left out of the tree, which shifts
                        // the positions of the children added after them.
                        if (null != tempValue)
                            root.Nodes.Add(string.Format("{0} = {1}", node.Name, tempValue));
                        break;
                }
            }
            // Nodes[0] is the root added above only because callers cleared the tree before
            // calling.
            tvItems.Nodes[0].Expand();
            // Index 2 is the third child added; with IPAddress read and LicensablePartNumber
            // always present, that is the OHRData node.
            root.Nodes[2].Expand();
            if (IsExpandAutoSN)
                root.Nodes[8].Expand();
        }
        #endregion

        #region tvItems 事件

        private void tvItems_AfterSelect(object sender, TreeViewEventArgs e) {
            gbUpdate.Visible = false;
            string tvItemText = "cfgRM_" + tvItems.SelectedNode.Text;
            if (string.IsNullOrEmpty(tvItemText))
                return;
            if (tvItemText.ToLower().Contains(".cfg")) tvItemText = tvItemText.Substring(0, tvItemText.IndexOf("."));	//移除.cfg
            if (tvItemText.Contains("=")) tvItemText = tvItemText.Substring(0, tvItemText.IndexOf("="));    //如果是节点：值 ，去掉值
            rbReadMe.Text = Main.LocRM.GetString(tvItemText.Trim());
        }

        /// <summary>
        /// Handles right clicks only, and ignores the root node and empty space.
        /// </summary>
        private void tvItems_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Right)
                return;

            // A right click does not select: the clicked node is chosen, so the menu and its
            // Modify and Delete act on it.
            TreeNode node = tvItems.GetNodeAt(e.X, e.Y);
            if (node == null || node.Parent == null) {
                return;
            }
            tvItems.SelectedNode = node;
            string tvItemText = node.Text;
            if (tvItemText.Contains("=")) tvItemText = tvItemText.Substring(0, tvItemText.IndexOf("="));    //如果是节点：值 ，去掉值
            if (string.IsNullOrEmpty(tvItemText))
                return;
            // The menu is attached to the clicked node, not to the tree, so the root and empty
            // space never get it.
            node.ContextMenuStrip = cmsMenu;
            // Container nodes allow neither action, and CloudConfigurationID and BusinessID allow
            // both. Every other entry, including OHR and AutoSN children, can only be modified.
            switch (tvItemText.Trim()) {
                case OA3Node.OHRData:
                case OA3Node.AutoSN:
                    cmsItemModify.Enabled = false;
                    cmsItemDelete.Enabled = false;
                    break;
                case OA3Node.CloudConfigurationID:
                case OA3Node.BusinessID:
                    cmsItemModify.Enabled = true;
                    cmsItemDelete.Enabled = true;
                    break;
                default:
                    cmsItemModify.Enabled = true;
                    cmsItemDelete.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Records which entry to edit and shows the input panel with the localized prompt in dark
        /// blue; nothing is written until btnModify_Click. Any exception is swallowed, leaving the
        /// panel as it was.
        /// </summary>
        private void cmsItemModify_Click(object sender, EventArgs e) {
            try {
                TreeNode node = tvItems.SelectedNode;
                if (node == null || node.Parent == null) {
                    return;
                }
                string tvItemText = node.Text;
                if (tvItemText.Contains("=")) tvItemText = tvItemText.Substring(0, tvItemText.IndexOf("="));    //如果是节点：值 ，去掉值
                if (string.IsNullOrEmpty(tvItemText))
                    return;
                // Kept untrimmed, for example IPAddress with its trailing space; btnModify_Click
                // trims it.
                CURRENT_SELECTED_NODE_NAME = tvItemText;
                tbValue.ForeColor = Color.DarkBlue;
                tbValue.Text = Main.LocRM.GetString("setNewValue");
                gbUpdate.Visible = true;
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// 移除CC或BID结点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmsItemDelete_Click(object sender, EventArgs e) {
            // Finds the entry by a substring match of its name in the node text, edits the file
            // directly through XmlDocument and rebuilds the tree; errors are reported in a message
            // box.
            string fatherNode = string.Empty;
            string chosenNode = string.Empty;
            try {
                TreeNode Node = tvItems.SelectedNode;
                if (Node == null) {
                    return;
                }

                // Matching uses Contains, so the first list entry whose name appears anywhere in
                // the label wins; for example, BusinessID = xxx matches BusinessID.
                foreach (Comp comp in listRootNode) {
                    if (Node.Text.Contains(comp.Name)) {
                        fatherNode = comp.Path;
                        chosenNode = comp.Name;
                        break;
                    }
                }
                // Drops the last path segment to address the parent, so
                // /OA3/ServerBased/Parameters/BusinessID becomes /OA3/ServerBased/Parameters. With
                // no match the path stays empty and the method returns.
                if (fatherNode.Contains("/")) fatherNode = fatherNode.Substring(0, fatherNode.LastIndexOf("/"));
                if (string.IsNullOrEmpty(fatherNode))
                    return;

                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // With no resolver set, Load does not fetch external resources the document refers
                // to.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(CFG_OA3TOOL);
                System.Xml.XmlNode parNode = xmlDoc.SelectSingleNode(fatherNode);
                // A missing parent, or one with no children, returns without touching the file or
                // the tree.
                if (parNode == null) {
                    return;
                }
                System.Xml.XmlNodeList xnl = parNode.ChildNodes;
                if (xnl == null || xnl.Count < 1) {
                    return;
                }
                // Only the child named as the chosen entry is removed. The loop stops right after
                // RemoveChild because removing a child while still enumerating ChildNodes is not
                // allowed.
                foreach (System.Xml.XmlNode xn in xnl) {
                    bool isBreak = false;
                    switch (xn.Name) {
                        case OA3Node.CloudConfigurationID:
                        case OA3Node.BusinessID:
                            // A CloudConfigurationID element is left alone when BusinessID was
                            // chosen, and the reverse.
                            if (xn.Name != chosenNode)
                                break;
                            parNode.RemoveChild(xn);
                            // The file is saved right after the single removal.
                            xmlDoc.Save(CFG_OA3TOOL);
                            isBreak = true;
                            break;
                        default:
                            break;
                    }
                    if (isBreak) {
                        break;
                    }
                }

                // Rebuilds even when no child matched, so from here on the tree shows the file's
                // current content.
                tvItems.Nodes.Clear();
                BandtvItemsData(false);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region btnModify

        /// <summary>
        /// Writes tbValue's text into the entry named by CURRENT_SELECTED_NODE_NAME, picking the
        /// writer by name. OHR fields go through RWMultMatchNode at the shared OEMOptionalInfo path
        /// and count as written on write_OK. AutoSN entries and the remaining root entries go
        /// through WriteXmlNode at their own path. A name found in no table writes nothing and
        /// leaves the panel open.
        /// </summary>
        private void btnModify_Click(object sender, EventArgs e) {
            bool isWriteSucc = false;
            string ret = string.Empty;
            string strNewValue = tbValue.Text;
            bool IsExpandAutoSN = false;
            if (string.IsNullOrEmpty(CURRENT_SELECTED_NODE_NAME))
                return;
            CURRENT_SELECTED_NODE_NAME = CURRENT_SELECTED_NODE_NAME.Trim();
            switch (CURRENT_SELECTED_NODE_NAME) {
                case OA3Node.OHRKey_ZPC_MODEL_SKU:
                case OA3Node.OHRKey_ZFRM_FACTOR_CL1:
                case OA3Node.OHRKey_ZFRM_FACTOR_CL2:
                case OA3Node.OHRKey_ZSCREEN_SIZE:
                case OA3Node.OHRKey_ZTOUCH_SCREEN:
                case OA3Node.RAM_SIZE:
                case OA3Node.DISK_SIZE:
                    // Index 0 stands for all OHR entries because every entry in listOhrNode has
                    // the same path.
                    ret = Utils.RWMultMatchNode(CFG_OA3TOOL, listOhrNode[0].Path, "Field", CURRENT_SELECTED_NODE_NAME, strNewValue);
                    break;
                case OA3Node.AutoSN_Switch:
                case OA3Node.SNFixStart:
                case OA3Node.SNFixEnd:
                case OA3Node.SNChange:
                case OA3Node.SNChangeMax:
                    foreach (Comp comp in listAutoSNNode) {
                        if (comp.Name == CURRENT_SELECTED_NODE_NAME) {
                            isWriteSucc = Utils.WriteXmlNode(CFG_OA3TOOL, comp.Path, strNewValue, null);
                            break;
                        }
                    }
                    break;
                default:
                    foreach (Comp comp in listRootNode) {
                        if (comp.Name == CURRENT_SELECTED_NODE_NAME) {
                            // Only LicensablePartNumber writes its value attribute; the others
                            // pass an empty string as the last argument.
                            isWriteSucc = Utils.WriteXmlNode(CFG_OA3TOOL, comp.Path, strNewValue, comp.Name == OA3Node.LicensablePartNumber ? "value" : string.Empty);
                            break;
                        }
                    }
                    break;
            }
            // On success the panel is hidden and, after a half-second pause on the UI thread, the
            // tree is rebuilt from the file. On failure the panel stays visible with the entered
            // text.
            if (isWriteSucc || ret == "write_OK") {
                gbUpdate.Visible = false;
                System.Threading.Thread.Sleep(500);
                tvItems.Nodes.Clear();
                BandtvItemsData(IsExpandAutoSN);
            }
        }
        #endregion

        /// <summary>
        /// Clears the box on click only while it still holds the localized prompt, so typed text is
        /// kept on later clicks.
        /// </summary>
        private void tbValue_MouseDown(object sender, MouseEventArgs e) {
            if (tbValue.Text.Equals(Main.LocRM.GetString("setNewValue")))
                tbValue.Clear();
        }

        private void btnClose_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Disposes the designer container, which owns cmsMenu, before the base form disposes its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the tree sits on the left of tlpMain, and on the right tlpView stacks
        /// the read-only description box, the input panel and the Close button in rows 0, 1 and 3.
        /// It wires every event handler of this form. cmsMenu is not assigned to any control here
        /// and reaches the tree only through tvItems_MouseDown.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            tlpMain = new TableLayoutPanel();
            gbView = new GroupBox();
            tlpView = new TableLayoutPanel();
            gbUpdate = new GroupBox();
            tlpUpdate = new TableLayoutPanel();
            tlpButton = new TableLayoutPanel();
            btnModify = new Button();
            tlpInput = new TableLayoutPanel();
            tbValue = new TextBox();
            rbReadMe = new RichTextBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            btnClose = new Button();
            gbItems = new GroupBox();
            tvItems = new TreeView();
            cmsMenu = new ContextMenuStrip(components);
            cmsItemModify = new ToolStripMenuItem();
            cmsItemDelete = new ToolStripMenuItem();
            tlpMain.SuspendLayout();
            gbView.SuspendLayout();
            tlpView.SuspendLayout();
            gbUpdate.SuspendLayout();
            tlpUpdate.SuspendLayout();
            tlpButton.SuspendLayout();
            tlpInput.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            gbItems.SuspendLayout();
            cmsMenu.SuspendLayout();
            SuspendLayout();
            // tlpMain
            tlpMain.ColumnCount = 2;
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 47.18615F));
            tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 52.81385F));
            tlpMain.Controls.Add(gbView, 1, 0);
            tlpMain.Controls.Add(gbItems, 0, 0);
            tlpMain.Dock = DockStyle.Fill;
            tlpMain.Location = new Point(0, 0);
            tlpMain.Name = "tlpMain";
            tlpMain.RowCount = 1;
            tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 92.69521F));
            tlpMain.Size = new Size(731, 473);
            tlpMain.TabIndex = 1;
            // gbView
            gbView.Controls.Add(tlpView);
            gbView.Dock = DockStyle.Fill;
            gbView.ForeColor = SystemColors.ControlDarkDark;
            gbView.Location = new Point(347, 3);
            gbView.Name = "gbView";
            gbView.Size = new Size(381, 467);
            gbView.TabIndex = 2;
            gbView.TabStop = false;
            gbView.Text = "Description";
            // tlpView
            tlpView.ColumnCount = 1;
            tlpView.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpView.Controls.Add(gbUpdate, 0, 1);
            tlpView.Controls.Add(rbReadMe, 0, 0);
            tlpView.Controls.Add(tableLayoutPanel1, 0, 3);
            tlpView.Dock = DockStyle.Fill;
            tlpView.Location = new Point(3, 16);
            tlpView.Name = "tlpView";
            tlpView.RowCount = 5;
            tlpView.RowStyles.Add(new RowStyle(SizeType.Percent, 52.80374F));
            tlpView.RowStyles.Add(new RowStyle(SizeType.Percent, 23.83178F));
            tlpView.RowStyles.Add(new RowStyle(SizeType.Percent, 6.775701F));
            tlpView.RowStyles.Add(new RowStyle(SizeType.Percent, 13.31776F));
            tlpView.RowStyles.Add(new RowStyle(SizeType.Percent, 3.056195F));
            tlpView.Size = new Size(375, 448);
            tlpView.TabIndex = 1;
            // gbUpdate
            gbUpdate.Controls.Add(tlpUpdate);
            gbUpdate.Dock = DockStyle.Fill;
            gbUpdate.ForeColor = SystemColors.ControlDarkDark;
            gbUpdate.Location = new Point(3, 240);
            gbUpdate.Name = "gbUpdate";
            gbUpdate.Size = new Size(369, 100);
            gbUpdate.TabIndex = 6;
            gbUpdate.TabStop = false;
            gbUpdate.Text = "Input New Value";
            // tlpUpdate
            tlpUpdate.ColumnCount = 1;
            tlpUpdate.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpUpdate.Controls.Add(tlpButton, 0, 0);
            tlpUpdate.Dock = DockStyle.Fill;
            tlpUpdate.Location = new Point(3, 16);
            tlpUpdate.Name = "tlpUpdate";
            tlpUpdate.RowCount = 1;
            tlpUpdate.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpUpdate.RowStyles.Add(new RowStyle(SizeType.Absolute, 77F));
            tlpUpdate.RowStyles.Add(new RowStyle(SizeType.Absolute, 77F));
            tlpUpdate.Size = new Size(363, 81);
            tlpUpdate.TabIndex = 5;
            // tlpButton
            tlpButton.ColumnCount = 3;
            tlpButton.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70.16807F));
            tlpButton.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 3.361345F));
            tlpButton.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26.05042F));
            tlpButton.Controls.Add(btnModify, 2, 0);
            tlpButton.Controls.Add(tlpInput, 0, 0);
            tlpButton.Dock = DockStyle.Fill;
            tlpButton.Location = new Point(3, 3);
            tlpButton.Name = "tlpButton";
            tlpButton.RowCount = 1;
            tlpButton.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpButton.Size = new Size(357, 75);
            tlpButton.TabIndex = 1;
            // btnModify
            btnModify.BackColor = Color.Crimson;
            btnModify.Dock = DockStyle.Fill;
            btnModify.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnModify.ForeColor = Color.White;
            btnModify.Location = new Point(264, 10);
            btnModify.Margin = new Padding(1, 10, 1, 12);
            btnModify.Name = "btnModify";
            btnModify.Size = new Size(92, 53);
            btnModify.TabIndex = 0;
            btnModify.Text = "Modify";
            btnModify.UseVisualStyleBackColor = false;
            btnModify.Click += new EventHandler(btnModify_Click);
            // tlpInput
            tlpInput.ColumnCount = 1;
            tlpInput.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tlpInput.Controls.Add(tbValue, 0, 1);
            tlpInput.Dock = DockStyle.Fill;
            tlpInput.Location = new Point(3, 3);
            tlpInput.Name = "tlpInput";
            tlpInput.RowCount = 3;
            tlpInput.RowStyles.Add(new RowStyle(SizeType.Percent, 18.89764F));
            tlpInput.RowStyles.Add(new RowStyle(SizeType.Percent, 62.7907F));
            tlpInput.RowStyles.Add(new RowStyle(SizeType.Percent, 18.60465F));
            tlpInput.Size = new Size(245, 69);
            tlpInput.TabIndex = 8;
            // tbValue
            tbValue.BorderStyle = BorderStyle.FixedSingle;
            tbValue.Dock = DockStyle.Fill;
            tbValue.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tbValue.Location = new Point(3, 16);
            tbValue.Name = "tbValue";
            tbValue.Size = new Size(239, 24);
            tbValue.TabIndex = 2;
            tbValue.Text = "Input New Value";
            tbValue.MouseDown += new MouseEventHandler(tbValue_MouseDown);
            // rbReadMe
            rbReadMe.BackColor = SystemColors.Control;
            rbReadMe.BorderStyle = BorderStyle.None;
            rbReadMe.Dock = DockStyle.Fill;
            rbReadMe.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            rbReadMe.ForeColor = SystemColors.ControlText;
            rbReadMe.Location = new Point(3, 3);
            rbReadMe.Name = "rbReadMe";
            rbReadMe.ReadOnly = true;
            rbReadMe.Size = new Size(369, 231);
            rbReadMe.TabIndex = 1;
            rbReadMe.Text = "";
            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 47.2F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26.4F));
            tableLayoutPanel1.Controls.Add(btnClose, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(3, 376);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new Size(369, 53);
            tableLayoutPanel1.TabIndex = 7;
            // btnClose
            btnClose.BackColor = Color.DodgerBlue;
            btnClose.Dock = DockStyle.Fill;
            btnClose.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnClose.ForeColor = Color.White;
            btnClose.Location = new Point(99, 3);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(168, 47);
            btnClose.TabIndex = 1;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = false;
            btnClose.Click += new EventHandler(btnClose_Click);
            // gbItems
            gbItems.Controls.Add(tvItems);
            gbItems.Dock = DockStyle.Fill;
            gbItems.ForeColor = SystemColors.ControlDarkDark;
            gbItems.Location = new Point(3, 3);
            gbItems.Name = "gbItems";
            gbItems.Size = new Size(338, 467);
            gbItems.TabIndex = 1;
            gbItems.TabStop = false;
            gbItems.Text = "Items";
            // tvItems
            tvItems.BackColor = SystemColors.Control;
            tvItems.BorderStyle = BorderStyle.None;
            tvItems.Dock = DockStyle.Fill;
            tvItems.Font = new Font("微软雅黑", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            tvItems.ItemHeight = 20;
            tvItems.Location = new Point(3, 16);
            tvItems.Name = "tvItems";
            tvItems.Size = new Size(332, 448);
            tvItems.TabIndex = 0;
            tvItems.AfterSelect += new TreeViewEventHandler(tvItems_AfterSelect);
            tvItems.MouseDown += new MouseEventHandler(tvItems_MouseDown);
            // cmsMenu
            cmsMenu.Items.AddRange(new ToolStripItem[] { cmsItemModify, cmsItemDelete });
            cmsMenu.Name = "cmsMenu";
            cmsMenu.Size = new Size(113, 48);
            // cmsItemModify
            cmsItemModify.Name = "cmsItemModify";
            cmsItemModify.Size = new Size(112, 22);
            cmsItemModify.Text = "Modify";
            cmsItemModify.Click += new EventHandler(cmsItemModify_Click);
            // cmsItemDelete
            cmsItemDelete.Name = "cmsItemDelete";
            cmsItemDelete.Size = new Size(112, 22);
            cmsItemDelete.Text = "Delete";
            cmsItemDelete.Click += new EventHandler(cmsItemDelete_Click);
            // Setting
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(731, 473);
            Controls.Add(tlpMain);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Setting";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Setting";
            Load += new EventHandler(Setting_Load);
            tlpMain.ResumeLayout(false);
            gbView.ResumeLayout(false);
            tlpView.ResumeLayout(false);
            gbUpdate.ResumeLayout(false);
            tlpUpdate.ResumeLayout(false);
            tlpButton.ResumeLayout(false);
            tlpInput.ResumeLayout(false);
            tlpInput.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            gbItems.ResumeLayout(false);
            cmsMenu.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

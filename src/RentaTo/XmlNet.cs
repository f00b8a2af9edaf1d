/*
 * Reads and edits XML files, mainly Windows unattend answer files in the
 * "urn:schemas-microsoft-com:unattend" namespace, which is bound to the XPath prefix "ns". Each
 * method loads the whole file into an XmlDocument with external resolution turned off. The editing
 * methods change nodes in memory and save back to the same path. Errors are caught and mostly
 * written to the console, so a failure before Save leaves the file unchanged. Settings sections
 * are chosen by their pass attribute, and the product key, the wallpaper and the command line
 * containing "myoem.exe /" are found by fixed XPaths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

namespace RentaTo
{
    public class XmlNet
    {
        /// <summary>
        /// 读xml节点值
        /// </summary>
        /// <param name="xmlFile">xml文件路径</param>
        /// <param name="xmlNode">节点</param>
        /// <param name="IsNamespace">bNamespace(仅支持一个默认命名空间)</param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        /// <remarks>string ReadNode("x.xml", "/x/xml", true, "attribute")</remarks>
        public static string ReadXmlNode(string xmlFile, string xmlNode, bool IsNamespace = false, string attributeName = null)
        {
            // With IsNamespace the document's default namespace is the prefix "ns", as in
            // "/ns:unattend/ns:settings". If the node has any attribute, attributeName must name
            // one, or the lookup fails and is logged, and an empty string is returned.
            string val = string.Empty;
            if (string.IsNullOrWhiteSpace(attributeName))
                attributeName = "";

            XmlDocument xd = new XmlDocument();
            // A null XmlResolver stops Load from fetching external DTDs or entities named in the
            // file.
            xd.XmlResolver = null;
            try
            {
                xd.Load(xmlFile);
                XmlNamespaceManager nsm = new XmlNamespaceManager(xd.NameTable);
                if (IsNamespace)
                    nsm.AddNamespace("ns", xd.DocumentElement.NamespaceURI);

                // Only the first match in document order is used; no match leaves val empty.
                XmlNode node = xd.SelectSingleNode(xmlNode, nsm);

                if (node != null)
                {
                    // For <Path order="1">x</Path> with attributeName "order", the result is "1".
                    // An element with no attributes returns its InnerText, which joins the text of
                    // all its descendants.
                    if (node.Attributes.Count > 0)
                        val = node.Attributes[attributeName].Value;
                    else
                        val = node.InnerText;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.ReadNode>:" + e.Message);
            }
            return val;
        }

        /// <summary>
        /// 写xml节点
        /// </summary>
        /// <param name="xmlFile"></param>
        /// <param name="xmlNode"></param>
        /// <param name="value"></param>
        /// <param name="IsNamespace"></param>
        /// <returns></returns>
        /// <remarks>bool WriteXmlNode(xmlFilePath, xmlNoode, value, true)</remarks>
        public static bool WriteXmlNode(string xmlFile, string xmlNode, string value, bool IsNamespace = false)
        {
            // Saves only when the node is found. All errors give false. With IsNamespace the
            // document's default namespace is the prefix "ns", as in ReadXmlNode.
            bool result = false;
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            try
            {
                xd.Load(xmlFile);
                XmlNamespaceManager nsm = new XmlNamespaceManager(xd.NameTable);
                if (IsNamespace)
                    nsm.AddNamespace("ns", xd.DocumentElement.NamespaceURI);

                XmlNode node = xd.SelectSingleNode(xmlNode, nsm);

                if (node != null)
                {
                    // Setting InnerText replaces all of the element's children with one text node,
                    // so any child elements are lost. On a selected attribute, it sets the
                    // attribute's value.
                    node.InnerText = value;
                    xd.Save(xmlFile);
                    result = true;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 删除xml节点-Settings-Pass=attributeValue
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <param name="attributeValue">指定具体节点</param>
        /// <remarks>RemoveSettingsNode(xmlPath, attributeValue)</remarks>
        public static void RemoveSettingsNode(string xmlDocPath, string attributeValue = null)
        {
            // A null or blank attributeValue becomes "", which matches only settings whose pass
            // attribute is an empty string.
            if (string.IsNullOrWhiteSpace(attributeValue))
                attributeValue = "";
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlDocPath);
                XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager1.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");//前缀+ URI(初始化XmlNamespaceManager)
                XmlNodeList settingsNodeList = doc.SelectNodes("/ns:unattend/ns:settings", xmlnsManager1);//查找的节点(使用命名空间需使用ns:)

                // The node list is copied with ToList first, so removing nodes cannot change the
                // sequence being looped over.
                foreach (XmlNode settingsNode in settingsNodeList.Cast<XmlNode>().ToList())
                {
                    // Every settings element must have a pass attribute. A missing one makes the
                    // lookup null and throws, which ends the method before Save, so nothing is
                    // removed.
                    if (settingsNode.Attributes["pass"].Value == attributeValue)
                        settingsNode.ParentNode.RemoveChild(settingsNode);
                }
                // The file is saved even when no section matched.
                doc.Save(xmlDocPath);
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.RemoveSettingsNode>:" + e.Message);
            }
        }

        /// <summary>
        /// 更新目标xml配置文件settings/pass=attributeValue的节点(将参考文件的该节点权限更新)
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <param name="refXmlDocPath"></param>
        /// <param name="attributeValue">attributeValue(null:"",登陆前OOBE:windowsPE,登陆后:specialize,首次登陆后:auditUser,Finish:oobeSystem)</param>
        /// <remarks>UpdateSettingsNode("x.xml", "y.xml", "oobeSystem")</remarks>
        public static void UpdateSettingsNode(string targetXmlDocPath, string refXmlDocPath, string attributeValue = null)
        {
            if (string.IsNullOrWhiteSpace(attributeValue))
                attributeValue = "";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            XmlDocument doc1 = new XmlDocument();
            doc1.XmlResolver = null;
            try
            {
                // Nothing happens unless both the target and the reference files exist.
                if (File.Exists(refXmlDocPath) && File.Exists(targetXmlDocPath))
                {
                    //指定xml节点
                    doc.Load(targetXmlDocPath);
                    XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                    xmlnsManager1.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");
                    // Settings sections are children of this root element, which ReplaceChild and
                    // AppendChild below depend on.
                    XmlNode unattendNode = doc.SelectSingleNode("/ns:unattend", xmlnsManager1);
                    XmlNodeList settingsNodeList = doc.SelectNodes("/ns:unattend/ns:settings", xmlnsManager1);
                    string productKey = GetDefaultKey(targetXmlDocPath);

                    //指定参考xml节点
                    doc1.Load(refXmlDocPath);
                    XmlNamespaceManager xmlnsManager2 = new XmlNamespaceManager(doc1.NameTable);
                    xmlnsManager2.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");
                    XmlNodeList settingsNodeList_ref = doc1.SelectNodes("/ns:unattend/ns:settings", xmlnsManager2);
                    foreach (XmlNode node in settingsNodeList_ref)
                    {
                        // For each reference section with the wanted pass, the first target
                        // section with the same pass is replaced. When the target has none, the
                        // copy is appended at the end of unattend. For example, a reference
                        // pass="oobeSystem" section is added when the target lacks one.
                        if (node.Attributes["pass"].Value == attributeValue)
                        {
                            bool existNode = true;
                            foreach (XmlNode settingsNode in settingsNodeList)
                            {
                                if (settingsNode.Attributes["pass"].Value == attributeValue)
                                {
                                    //替换参考文件xml节点（替换旧的settings）
                                    unattendNode.ReplaceChild(doc.ImportNode(node, true), settingsNode);
                                    existNode = false;
                                    break;
                                }
                            }
                            if (existNode)//新增配置节点
                                unattendNode.AppendChild(doc.ImportNode(node, true));
                        }
                    }
                    // The target is rewritten even when the reference had no section with that
                    // pass.
                    doc.Save(targetXmlDocPath);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.UpdateSettingsNodeByAudit>:" + e.Message);
            }
        }

        /// <summary>
        /// 读取Unattend.XML'Settings\Component\ProductKey'键值
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <returns></returns>
        /// <remarks>string GetDefaultKey(unattendXmlPath)</remarks>
        public static string GetDefaultKey(string xmlDocPath)
        {
            string defaultKey = string.Empty;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlDocPath);
                XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager1.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");
                XmlElement root = doc.DocumentElement;
                // Takes the first ProductKey under any component of any settings section, in
                // document order. When none exists, the null node throws on InnerText, the error
                // is logged, and an empty string is returned.
                XmlNode defaultKeyNode = root.SelectSingleNode("/ns:unattend/ns:settings/ns:component/ns:ProductKey", xmlnsManager1);
                defaultKey = defaultKeyNode.InnerText;
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.UpdateRunMyoem>:" + e.Message);
            }
            return defaultKey;
        }

        /// <summary>
        /// 重置文件内修改的'defaultKey'
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <param name="newDefaultKey">序列号</param>
        /// <remarks>RestoreDefaultKey(unattendXmlPath, defaultKey)</remarks>
        public static void RestoreDefaultKey(string xmlDocPath, string newDefaultKey)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlDocPath);
                XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager1.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");
                // Takes the first ProductKey in document order, as GetDefaultKey does. When none
                // exists, the attribute change below is still saved.
                XmlNode defaultKeyNode = doc.SelectSingleNode("/ns:unattend/ns:settings/ns:component/ns:ProductKey", xmlnsManager1);

                //Specialize>ProductKey(不是由文件内key激活的机器不执行NewDefaultKey(有需求可删除此判断))
                XmlNodeList settingNodeList = doc.SelectNodes("/ns:unattend/ns:settings", xmlnsManager1);
                foreach (XmlNode node in settingNodeList)
                {
                    // Only the first specialize section marked wasPassProcessed="true" loses that
                    // attribute. Every settings section visited before it must have a pass
                    // attribute, or the null throws and nothing is saved.
                    if (node.Attributes["pass"].Value == "specialize" && node.Attributes["wasPassProcessed"] != null && node.Attributes["wasPassProcessed"].Value == "true")
                    {
                        XmlElement element = (XmlElement)node;
                        element.RemoveAttribute("wasPassProcessed");
                        break;
                    }
                }

                //更新Unattend.XML'Settings\Component\ProductKey'新密钥内容
                if (defaultKeyNode != null)
                    defaultKeyNode.InnerText = newDefaultKey;

                //更新或清除XML编辑内容
                doc.Save(xmlDocPath);
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.UpdateDefaultKey>:" + e.Message);
            }
        }

        /// <summary>
        /// 读取Unattend.XML'Settings\Component\DesktopBackground'键值
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <returns></returns>
        /// <remarks>string GetDefaultWallpaper(unattendXmlPath)</remarks>
        public static string GetDefaultWallpaper(string xmlDocPath)
        {
            string defaultWallpaper = string.Empty;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlDocPath);
                XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager1.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");
                XmlElement root = doc.DocumentElement;
                // Takes the first Themes/DesktopBackground in document order. When it is missing,
                // the error is logged and an empty string is returned.
                XmlNode defaultKeyNode = root.SelectSingleNode("/ns:unattend/ns:settings/ns:component/ns:Themes/ns:DesktopBackground", xmlnsManager1);
                defaultWallpaper = defaultKeyNode.InnerText;
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.DefaultWallpaper>:" + e.Message);
            }
            return defaultWallpaper;
        }

        /// <summary>
        /// 读取Unattend.XML'RunMyTool'节点(AUDIT/OOBE)
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <param name="myMode">audit=audit=
        /// oobesystem=OOBE</param>
        /// <remarks>string GetRunMyoem("x.xml", "audit")</remarks>
        public static string GetRunMyoemPathNode(string xmlDocPath, string myMode)
        {
            string runMyoem = string.Empty;
            string reference = string.Empty;
            // A mode starting with "audit" selects RunAsynchronousCommand Path elements, and one
            // starting with "oobe" selects FirstLogonCommands CommandLine elements. Both tests
            // lower the mode first, so "Audit" and "OOBESystem" work too. Any other mode is used
            // as the XPath itself.
            if (myMode.ToLower().StartsWith("audit"))
                myMode = "/ns:unattend/ns:settings/ns:component/ns:RunAsynchronous/ns:RunAsynchronousCommand/ns:Path";
            if (myMode.ToLower().StartsWith("oobe"))
                myMode = "/ns:unattend/ns:settings/ns:component/ns:FirstLogonCommands/ns:SynchronousCommand/ns:CommandLine";
            reference = "ns";

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                //加载Unattend.XML文件
                doc.Load(xmlDocPath);
                XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager1.AddNamespace(reference, "urn:schemas-microsoft-com:unattend");//添加命名空间（前缀+ URI）
                XmlElement root = doc.DocumentElement;
                XmlNodeList runMyoemNode = root.SelectNodes(myMode, xmlnsManager1);//这里要带上ns:不然命名空间无效

                foreach (XmlNode node in runMyoemNode)
                {
                    // The first node whose lowered text contains "myoem.exe /" wins. For example,
                    // "X:\MyOem.exe /aon" matches, but "myoem.exe" with no space and slash after
                    // it does not.
                    if (node.InnerText.ToLower().Contains("myoem.exe /"))
                    {
                        runMyoem = node.InnerText;
                        break;
                    }
                }
                return runMyoem;
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.GetRunMyoemPathNode>:" + e.Message);
                return runMyoem;
            }
        }

        /// <summary>
        /// 更新Unattend.XML'RunMyTool'节点(AUDIT/OOBE)
        /// </summary>
        /// <param name="xmlDocPath"></param>
        /// <param name="arg">新的命令行</param>
        /// <param name="excludeArgs">需移除的参数</param>
        /// <remarks>UpdateRunMyoem("x.xml", arg, excludeArgs)</remarks>
        public static void UpdateRunMyoem(string xmlDocPath, string arg, List<string> excludeArgs)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                //确认参数是/AOF打开
                for (int i = 0; i < excludeArgs.Count; i++)
                {
                    // The Contains test runs on the lowered arg, but Replace is case-sensitive, so
                    // an entry is removed only where arg spells it the same way.
                    if (arg.ToLower().Contains(excludeArgs[i]))
                        arg = arg.Replace(excludeArgs[i], "");
                }
                // Example: "myoem.exe /aon /x" with excludeArgs ["/x"] becomes "myoem.exe /aon ",
                // then "myoem.exe /aof ". The test looks for "aon" in any case, but only a
                // lowercase "/aon" is replaced.
                if (arg.ToLower().Contains("aon"))
                    arg = arg.Replace("/aon", "/aof");

                doc.Load(xmlDocPath);
                XmlNamespaceManager xmlnsManager1 = new XmlNamespaceManager(doc.NameTable);
                xmlnsManager1.AddNamespace("ns", "urn:schemas-microsoft-com:unattend");//添加命名空间（前缀+ URI）
                XmlElement root = doc.DocumentElement;
                // Only FirstLogonCommands command lines are searched, not the audit Path elements
                // GetRunMyoemPathNode can read. The first one containing "myoem.exe /" gets arg as
                // its whole text, and the file is saved even when none matches.
                XmlNodeList runMyoemNode = root.SelectNodes("/ns:unattend/ns:settings/ns:component/ns:FirstLogonCommands/ns:SynchronousCommand/ns:CommandLine", xmlnsManager1);
                foreach (XmlNode node in runMyoemNode)
                {
                    if (node.InnerText.ToLower().Contains("myoem.exe /"))
                    {
                        node.InnerText = arg;
                        break;
                    }
                }
                doc.Save(xmlDocPath);
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR<XmlControl.UpdateRunMyoem>:" + e.Message);
            }
        }

    }
}

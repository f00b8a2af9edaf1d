using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace DPKTool.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// Every key that the language's designer class names, that the code passes to GetString,
        /// or that the Setting dialog builds ("cfgRM_" + entry name) has a text.
        /// </summary>
        [Theory]
        [InlineData("en-US")]
        [InlineData("zh-CN")]
        public void EveryKeyHasAText(string lang)
        {
            Assembly program = typeof(Main).Assembly;
            ResourceManager rm = new ResourceManager("DPKTool.language." + lang, program);
            var keys = program.GetType("DPKTool.language." + lang.Replace('-', '_'))
                .GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string)).Select(p => p.Name)
                .Concat(Directory.GetFiles(SourceFolder(), "*.cs")
                    .SelectMany(f => Regex.Matches(File.ReadAllText(f), "GetString\\(\"([^\"]+)\"").Cast<Match>())
                    .Select(m => m.Groups[1].Value))
                .Concat(typeof(Setting.OA3Node).GetFields().Select(f => "cfgRM_" + f.GetValue(null)))
                .Concat(new[] { "cfgRM_" + Path.GetFileNameWithoutExtension(Setting.CfgFileName) })
                .Distinct().ToList();
            Assert.True(keys.Count > 100);
            Assert.DoesNotContain(keys, k => string.IsNullOrWhiteSpace(rm.GetString(k)));
            Assert.Contains("support@", string.Format(rm.GetString("App_readme"), typeof(Main)
                .GetField("eMail", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)));
        }

        static string SourceFolder([CallerFilePath] string me = "")
        {
            return Path.Combine(Path.GetDirectoryName(me), "..", "..", "src", "DPKTool");
        }
    }
}

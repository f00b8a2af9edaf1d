using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("DPKTool")]
[assembly: AssemblyDescription("Downloads or takes offline a Windows product key, writes it into the BIOS and reports it")]
[assembly: AssemblyCompany("quadarel")]
[assembly: AssemblyProduct("DPKTool")]
[assembly: AssemblyCopyright("(c) 2015 quadarel All rights Reserved.")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("DPKTool.Tests")]

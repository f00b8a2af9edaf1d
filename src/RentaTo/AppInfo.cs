using System;
using System.Reflection;

namespace RentaTo
{
    public class AppInfo
    {
        public static string Name
        {
            get
            {
                return appName;
            }
        }

        public string Version
        {
            get
            {
                return appVersion;
            }
        }

        public string Title
        {
            get
            {
                return appTitle != null ? appTitle.Title : string.Empty;
            }
        }

        public string Description
        {
            get
            {
                return appDescription != null ? appDescription.Description : string.Empty;
            }
        }

        public string Company
        {
            get
            {
                return appCompany != null ? appCompany.Company : string.Empty;
            }
        }

        public string Product
        {
            get
            {
                return appProduct != null ? appProduct.Product : string.Empty;
            }
        }

        public string Copyright
        {
            get
            {
                return appCopyright != null ? appCopyright.Copyright : string.Empty;
            }
        }

        /// <summary>
        /// Indexing [0] means each of these five attributes must be declared on the assembly, or
        /// building an instance fails. The fields are set during construction, before any getter
        /// can run.
        /// </summary>
        AssemblyTitleAttribute appTitle = (AssemblyTitleAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];
        AssemblyDescriptionAttribute appDescription = (AssemblyDescriptionAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0];
        AssemblyCompanyAttribute appCompany = (AssemblyCompanyAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0];
        AssemblyProductAttribute appProduct = (AssemblyProductAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0];
        AssemblyCopyrightAttribute appCopyright = (AssemblyCopyrightAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0];
        /// <summary>
        /// Static and computed once per process, so Name and the version text can be read without
        /// repeating the reflection calls.
        /// </summary>
        static string appName = Assembly.GetExecutingAssembly().GetName().Name;
        static string appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
    }
}

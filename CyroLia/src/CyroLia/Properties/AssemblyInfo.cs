using System.Reflection;
using System.Runtime.CompilerServices;

// Company, product and version name the folders of Application.UserAppDataPath and user.config.
[assembly: AssemblyTitle("CyroLia")]
[assembly: AssemblyCompany("CyroLia")]
[assembly: AssemblyProduct("CyroLia")]
[assembly: AssemblyVersion("0.7.9.0")]
[assembly: AssemblyFileVersion("0.7.9.0")]
[assembly: InternalsVisibleTo("CyroLia.Tests")]

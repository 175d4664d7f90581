using System.Reflection;
using System.Runtime.InteropServices;

// Application.ProductName must be the process name ("GaldaRia", the exe name Program.cs filters),
// and the data folder is cut from LocalUserAppDataPath at Application.CompanyName.
[assembly: AssemblyTitle("GaldaRia")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyCompany("BriveRia")]
[assembly: AssemblyProduct("GaldaRia")]
[assembly: AssemblyCopyright("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]

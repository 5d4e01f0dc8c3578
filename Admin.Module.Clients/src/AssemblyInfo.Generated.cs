using System.Reflection;

[assembly: AssemblyTitle("Admin.Module.Clients")]
[assembly: AssemblyCompany("Dalnolio Software AG")]
[assembly: AssemblyProduct("Dalnolio Client and Server Administration")]
[assembly: AssemblyCopyright("Copyright Dalnolio Software AG 1995-$$YEARRANGE$$")]
[assembly: AssemblyVersion("15.0.26153.648")]
[assembly: AssemblyFileVersion("$$VERSION$$")]

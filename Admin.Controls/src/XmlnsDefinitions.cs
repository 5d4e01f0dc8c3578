using System.Windows.Markup;

// The URI by which XAML read at run time (the cell templates of the client statistics) names this
// library's controls, e.g. VelleNiaIcon.
[assembly: XmlnsDefinition("http://schemas.dalnolio.de/business/admin/controls", "Dalnolio.AntiVirus.Business.Admin.Controls")]

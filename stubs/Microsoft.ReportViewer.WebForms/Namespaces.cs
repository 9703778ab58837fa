// Stand-in for Microsoft.ReportViewer.WebForms, written for this project: the two namespaces it only imports.
namespace Microsoft.Reporting
{
    /// <summary>Holds nothing: the project imports Microsoft.Reporting without using a type from it, and a
    /// namespace exists in an assembly's metadata only through a type declared in it.</summary>
    public static class ReportingNamespace { }
}

namespace Microsoft.ReportingServices
{
    /// <summary>Holds nothing: the project imports Microsoft.ReportingServices without using a type from it, and a
    /// namespace exists in an assembly's metadata only through a type declared in it.</summary>
    public static class ReportingServicesNamespace { }
}

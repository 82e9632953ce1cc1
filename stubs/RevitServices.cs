// Stand-in for Dynamo for Revit's document manager: the host's part sets the open document.
using Autodesk.Revit.DB;

namespace RevitServices.Persistence
{
    public class DocumentManager
    {
        public static DocumentManager Instance { get; } = new();
        public Document CurrentDBDocument { get; set; }
    }
}

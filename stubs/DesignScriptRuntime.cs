// Stand-in for Dynamo's runtime attribute that hides a type from its node library.
using System;

namespace Autodesk.DesignScript.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class IsVisibleInDynamoLibraryAttribute : Attribute
    {
        public IsVisibleInDynamoLibraryAttribute(bool visible) => Visible = visible;
        public bool Visible { get; }
    }
}

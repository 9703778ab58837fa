// Stand-in for MetaBuilders.WebControls, written for this project: only the namespace.
namespace MetaBuilders.WebControls
{
    /// <summary>The project only imports this namespace (RSViewOwnerList.aspx.cs) and uses none of its types,
    /// but a namespace exists in metadata only through a type, so this one empty type carries it. Its name is
    /// chosen to collide with nothing the project names.</summary>
    public static class MetaBuildersNamespaceAnchor { }
}

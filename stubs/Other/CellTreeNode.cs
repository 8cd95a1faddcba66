// Stand-in for the cell tree library's node (not the real library): the node type CellTree holds as its root.
public class CellTreeNode
{
}

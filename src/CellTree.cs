/*
 * Holds the root node of a tree. Only the second constructor sets it, so the parameterless one
 * leaves it null.
 */
using UnityEngine;

public class CellTree 
{
    public CellTree()
    {

    }

    public CellTree( CellTreeNode root ){
		RootNode = root;	
	}

	public CellTreeNode RootNode
	{
		get; 
		private set;
	}
}

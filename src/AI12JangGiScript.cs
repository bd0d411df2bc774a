/*
 * Picks the computer's moves in a small board game on a 4x3 grid by searching four plies ahead and
 * choosing the move with the best material score. The board is a jagged int array where a positive
 * value is a computer piece, a negative value is a human piece and zero is an empty cell. MoveUnit
 * records each human move, and getNextMove then runs the search. getMinMax and the
 * checkUnit/checkHumanUnit pair call each other recursively to build a TreeNode tree of every
 * legal line of play. getNextPos folds that tree from the leaves up with alternating min and max
 * to pick the first move, which getNextMove then writes back to the board.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using LitJson;



/// <summary>
/// Holds the live board and the running score between turns; both are built in Start, so MoveUnit
/// and getNextMove must not run before it.
/// </summary>
public class AI12JangGiScript : MonoBehaviour {
    /// <summary>
    /// Piece weights double as board codes: the computer's pieces are stored with these values and
    /// the human's with their negatives, so a cell's sign gives its owner and its magnitude gives
    /// its worth in the score.
    /// </summary>
    const int KING = 100;
    const int SANG = 15;
    const int JANG = 10;
    const int HU = 9;
    const int JA = 1;
    /// <summary>
    /// Indexed [row][column] with rows 0 to 3 and columns 0 to 2; row 0 is the computer's home row
    /// and row 3 the human's.
    /// </summary>
    int[][] unitList;
    /// <summary>
    /// Material balance from the computer's side; a human capture of a computer piece lowers it,
    /// and it seeds the search as the starting score.
    /// </summary>
    int totalValue;
    // Use this for initialization
    void Start () {
        // Lays out the starting position: KING in the middle of each home row flanked by JANG and
        // SANG, with one JA directly in front of each KING.
        unitList = new int[4][];
        for(int i=0;i<4;i++) {
            unitList[i] = new int[3] ;
        }
        totalValue = 0;
        for (int i=0;i<4;i++) {
            for (int j = 0; j < 3; j++) {
                unitList[i][j]= 0;
            }
        }
        unitList[0][0] = JANG;
        unitList[0][1] = KING;
        unitList[0][2] = SANG;

        unitList[1][1] = JA;

        unitList[3][0] = -SANG;
        unitList[3][1] = -KING;
        unitList[3][2] = -JANG;
        unitList[2][1] = -JA;
    }
	
	// Update is called once per frame
	void FixedUpdate () {
       
    }

    /// <summary>
    /// Records a human move; fromI and fromJ of -1 mean the piece has no source cell to clear.
    /// </summary>
    public void MoveUnit(int fromI, int fromJ, int row, int col, string unitName)
    {
        // Must read the destination before it is overwritten below; for example, a human capture
        // of the computer's JANG takes totalValue from 0 to -10.
        totalValue -= unitList[row][col];
        if (fromI != -1 && fromJ != -1)
        {
            unitList[fromI][fromJ] = 0;
        }
        // Only these four names are mapped to a piece code; any other name leaves the destination
        // cell as it was.
        if(unitName == "YouKing"){
            unitList[row][col] = -KING;
        }else if (unitName == "YouSang")
        {
            unitList[row][col] = -SANG;
        }else if(unitName == "YouJang")
        {
            unitList[row][col] = -JANG;
        }else if(unitName == "YouJa1")
        {
            unitList[row][col] = -JA;
        }
    }

    /// <summary>
    /// Builds a fresh search tree from the current board on each call, so nothing from earlier
    /// turns is kept.
    /// </summary>
    public MoveInfo getNextMove() {
        TreeNode<int> root = new TreeNode<int>(0);
        getMinMax(totalValue, 1, root, unitList);
        MoveInfo result= getNextPos(root);
        // Plays the chosen move on the live board so the next MoveUnit and search start from it;
        // totalValue is not changed here.
        unitList[result.toP.x][result.toP.y] = unitList[result.fromP.x][result.fromP.y];
        unitList[result.fromP.x][result.fromP.y] = 0;
        return result;
    }

    /// <summary>
    /// Root children are computer moves at ply 1, their children human replies at ply 2, then
    /// computer moves at ply 3 and human replies at ply 4; values are folded upward from ply 4.
    /// </summary>
    MoveInfo getNextPos(TreeNode<int> root) {
        List<TreeNode<int>> children = root.GetChildren();
       
        foreach (var child in children){
            List<TreeNode<int>> children2= child.GetChildren();
            foreach (var child2 in children2)
            {
                List<TreeNode<int>> children3 = child2.GetChildren();
               
                foreach (var child3 in children3)
                {
                    List<TreeNode<int>> children4 = child3.GetChildren();
                    // A ply-3 node takes the lowest ply-4 score, because the human is assumed to
                    // pick the reply that hurts the computer most.
                    int min=int.MaxValue;
                    foreach (var child4 in children4)
                    {
                        if(min>child4._value)
                            min = child4._value;
                    }
                    // Without this guard a ply-3 move with no replies would become int.MaxValue;
                    // instead it keeps the score it was created with.
                    if (children4.Count > 0)
                        child3._value = min;
                }
                // A ply-2 node takes the highest ply-3 score; it is assigned inside the loop, so
                // with no ply-3 children the node keeps its own score.
                int max=int.MinValue;
                foreach (var child5 in children3)
                {
                    if (max < child5._value)
                        max = child5._value;
                    child2._value = max;
                }
                
            }
            // This min has no empty-list guard, so a ply-1 move with no human replies ends with
            // int.MaxValue and wins the pick below.
            int min2 = int.MaxValue;
            foreach (var child5 in children2)
            {
                if (min2 > child5._value)
                {
                    min2 = child5._value;
                }
            }
            child._value = min2;
        }
        int max3 = int.MinValue;
        Point fromP=null, toP=null;

        // Strict comparison keeps the first of tied moves in generation order, which is row-major
        // scan order of the source cell; with no root children both points stay null.
        foreach (var child in children)
        {
            if (max3 < child._value)
            {
                 max3 = child._value;
                fromP = child.fromP;
                toP = child.toP;
            }
           
        }
        root._value = max3;
        root.fromP = fromP;
        root.toP = toP;
        return new MoveInfo { fromP = root.fromP, toP = root.toP };
    }     

    /// <summary>
    /// Depth is the ply number starting at 1. Odd plies move the AI's positive pieces through
    /// checkUnit, and even plies move the human's negative pieces through checkHumanUnit. The
    /// search stops before ply 5. list must be 4x3 and is never modified here.
    /// </summary>
    void getMinMax(int curlValue, int depth, TreeNode<int> parent,int[][] list) {
        // Depth 5 means four plies are built, matching the four levels folded by getNextPos.
        if (depth == 5)
        {
            return;
        }
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < 3; j++) {
                // Odd plies generate computer moves; every candidate target is bounds-checked
                // before checkUnit sees it.
                if (depth % 2 == 1)
                {
                    if (list[i][j] == KING)
                    {
                        // KING steps one cell in any of the eight directions.
                        if(i+1<4)
                            checkUnit(list, i, j, i + 1, j, curlValue, depth, parent,KING);
                        if(i-1>=0)
                            checkUnit(list, i, j, i - 1, j, curlValue, depth, parent, KING);
                        if(j-1>=0)
                            checkUnit(list, i, j, i, j - 1, curlValue, depth, parent, KING);
                        if(j + 1 < 3)
                            checkUnit(list, i, j, i, j + 1, curlValue, depth, parent, KING);
                        if(i+1 < 4 && j - 1>=0)
                            checkUnit(list, i, j, i + 1, j - 1, curlValue, depth, parent, KING);
                        if(i+1 < 4 && j + 1 < 3)
                            checkUnit(list, i, j, i + 1, j + 1, curlValue, depth, parent, KING);
                        if(i-1 >= 0 && j - 1 >= 0)
                            checkUnit(list, i, j, i - 1, j - 1, curlValue, depth, parent, KING);
                        if(i-1 >= 0 && j + 1 < 3)
                            checkUnit(list, i, j, i - 1, j + 1, curlValue, depth, parent, KING);
                    }else if (list[i][j] == SANG)
                    {
                        // SANG steps one cell diagonally only.
                        if (i + 1 < 4 && j - 1 >= 0)
                            checkUnit(list, i, j, i + 1, j - 1, curlValue, depth, parent, SANG);
                        if (i + 1 < 4 && j + 1 < 3)
                            checkUnit(list, i, j, i + 1, j + 1, curlValue, depth, parent, SANG);
                        if (i - 1 >= 0 && j - 1 >= 0)
                            checkUnit(list, i, j, i - 1, j - 1, curlValue, depth, parent, SANG);
                        if (i - 1 >= 0 && j + 1 < 3)
                            checkUnit(list, i, j, i - 1, j + 1, curlValue, depth, parent, SANG);
                    }
                    else if (list[i][j] == JANG)
                    {
                        // JANG steps one cell orthogonally only.
                        if (i + 1 < 4 )
                            checkUnit(list, i, j, i + 1, j , curlValue, depth, parent, JANG);
                        if (i - 1 >= 0)
                            checkUnit(list, i, j, i - 1, j, curlValue, depth, parent, JANG);
                        if (j- 1 >= 0 )
                            checkUnit(list, i, j, i , j - 1, curlValue, depth, parent, JANG);
                        if (j + 1 < 3)
                            checkUnit(list, i, j, i, j + 1, curlValue, depth, parent, JANG);
                    }else if (list[i][j] == HU)
                    {
                        // HU steps orthogonally or diagonally forward, where forward for the
                        // computer is increasing row.
                        if (i + 1 < 4)
                            checkUnit(list, i, j, i + 1, j, curlValue, depth, parent, HU);
                        if (i - 1 >= 0)
                            checkUnit(list, i, j, i - 1, j, curlValue, depth, parent, HU);
                        if (j - 1 >= 0)
                            checkUnit(list, i, j, i, j - 1, curlValue, depth, parent, HU);
                        if (j + 1 < 3)
                            checkUnit(list, i, j, i, j + 1, curlValue, depth, parent, HU);
                        if (i + 1 < 4 && j - 1 >= 0)
                            checkUnit(list, i, j, i + 1, j - 1, curlValue, depth, parent, HU);
                        if (i + 1 < 4 && j + 1 < 3)
                            checkUnit(list, i, j, i + 1, j + 1, curlValue, depth, parent, HU);
                       
                    }else if(list[i][j] == JA)
                    {
                        // JA steps straight forward only, from row i to i+1.
                        if (i + 1 < 4)
                            checkUnit(list, i, j, i + 1, j, curlValue, depth, parent, JA);
                    }

                }
                else if (depth % 2 == 0)
                {
                    // Even plies mirror the rules for the human's pieces, with forward meaning
                    // decreasing row, so -HU's diagonals and -JA's step use i-1.
                    if (list[i][j] == -KING)
                    {
                        if (i + 1 < 4)
                            checkHumanUnit(list, i, j, i + 1, j, curlValue, depth, parent, -KING);
                        if (i - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j, curlValue, depth, parent, -KING);
                        if (j - 1 >= 0)
                            checkHumanUnit(list, i, j, i, j - 1, curlValue, depth, parent, -KING);
                        if (j + 1 < 3)
                            checkHumanUnit(list, i, j, i, j + 1, curlValue, depth, parent, -KING);
                        if (i + 1 < 4 && j - 1 >= 0)
                            checkHumanUnit(list, i, j, i + 1, j - 1, curlValue, depth, parent, -KING);
                        if (i + 1 < 4 && j + 1 < 3)
                            checkHumanUnit(list, i, j, i + 1, j + 1, curlValue, depth, parent, -KING);
                        if (i - 1 >= 0 && j - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j - 1, curlValue, depth, parent, -KING);
                        if (i - 1 >= 0 && j + 1 < 3)
                            checkHumanUnit(list, i, j, i - 1, j + 1, curlValue, depth, parent, -KING);
                    }else if (list[i][j] == -SANG)
                    {
                       
                        if (i + 1 < 4 && j - 1 >= 0)
                            checkHumanUnit(list, i, j, i + 1, j - 1, curlValue, depth, parent, -SANG);
                        if (i + 1 < 4 && j + 1 < 3)
                            checkHumanUnit(list, i, j, i + 1, j + 1, curlValue, depth, parent, -SANG);
                        if (i - 1 >= 0 && j - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j - 1, curlValue, depth, parent, -SANG);
                        if (i - 1 >= 0 && j + 1 < 3)
                            checkHumanUnit(list, i, j, i - 1, j + 1, curlValue,  depth, parent, -SANG);
                    }
                    else if (list[i][j] == -JANG)
                    {
                        if (i + 1 < 4)
                            checkHumanUnit(list, i, j, i + 1, j, curlValue, depth, parent, -JANG);
                        if (i - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j, curlValue, depth, parent, -JANG);
                        if (j - 1 >= 0)
                            checkHumanUnit(list, i, j, i, j - 1, curlValue, depth, parent, -JANG);
                        if (j + 1 < 3)
                            checkHumanUnit(list, i, j, i, j + 1, curlValue, depth, parent, -JANG);
                    }else if (list[i][j] == -HU)
                    {
                        if (i + 1 < 4)
                            checkHumanUnit(list, i, j, i + 1, j, curlValue, depth, parent, -HU);
                        if (i - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j, curlValue, depth, parent, -HU);
                        if (j - 1 >= 0)
                            checkHumanUnit(list, i, j, i, j - 1, curlValue, depth, parent, -HU);
                        if (j + 1 < 3)
                            checkHumanUnit(list, i, j, i, j + 1, curlValue, depth, parent, -HU);
                        if (i - 1 >= 0 && j - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j - 1, curlValue, depth, parent, -HU);
                        if (i - 1 >= 0 && j + 1 < 3)
                            checkHumanUnit(list, i, j, i - 1, j + 1, curlValue, depth, parent, -HU);
                    }else if(list[i][j] == -JA)
                    {
                        if (i - 1 >= 0)
                            checkHumanUnit(list, i, j, i - 1, j, curlValue, depth, parent, -JA);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds a node for one computer move and recurses into the resulting board; a target holding
    /// the computer's own piece is skipped, so that move gets no node.
    /// </summary>
    void checkUnit(int[][] list, int fromI, int fromJ, int toI, int toJ, int curlValue, int depth, TreeNode<int> parent, int targetUnit) {
     
        // Capturing a human piece raises the score by its weight; for example, curlValue 0 minus
        // -1 for a JA gives 1.
        if (list[toI][toJ] < 0)
        {
            TreeNode<int> child = new TreeNode<int>(curlValue - list[toI][toJ]);
            child.fromP = new Point(fromI, fromJ);
            child.toP = new Point(toI, toJ);
            parent.AddChild(child);
            if (depth == 1)
            {
                // Logs the number of ply-1 moves found so far.
                print("parent Cnt " + parent.GetChildren().Count);
            }
            // Each move gets its own copy of the board, so sibling moves all start from the same
            // parent position.
            int[][] newList = new int[4][];
            for (int i = 0; i < 4; i++)
            {
                newList[i] = new int[3];
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newList[i][j] = list[i][j];
                }
            }
            // The source is cleared before the target is set, so the moving piece ends up only at
            // its destination.
            newList[fromI][fromJ] = 0;
            newList[toI][toJ] = targetUnit;
            getMinMax(curlValue - list[toI][toJ], depth + 1, child, newList);
        }
        else if(list[toI][toJ] == 0)
        {
            // A move onto an empty cell keeps the score unchanged.
            TreeNode<int> child = new TreeNode<int>(curlValue );
            child.fromP = new Point(fromI, fromJ);
            child.toP = new Point(toI, toJ);
            parent.AddChild(child);
            int[][] newList = new int[4][];
            for (int i = 0; i < 4; i++)
            {
                newList[i] = new int[3];
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newList[i][j] = list[i][j];
                }
            }
            newList[fromI][fromJ] = 0;
            newList[toI][toJ] = targetUnit;
            getMinMax(curlValue, depth + 1, child, newList);
        }
    }

    /// <summary>
    /// Mirror of checkUnit for human moves; targets holding the human's own pieces, which are
    /// negative, are skipped.
    /// </summary>
    void checkHumanUnit(int[][] list, int fromI, int fromJ, int toI, int toJ, int curlValue, int depth, TreeNode<int> parent, int targetUnit)
    {
        // Capturing a computer piece lowers the score by its weight; for example, curlValue 1
        // minus 15 for SANG gives -14.
        if (list[toI][toJ] > 0)
        {
            TreeNode<int> child = new TreeNode<int>(curlValue - list[toI][toJ]);
            child.fromP = new Point(fromI, fromJ);
            child.toP = new Point(toI, toJ);
            parent.AddChild(child);
            int[][] newList = new int[4][];
            for (int i = 0; i < 4; i++)
            {
                newList[i] = new int[3];
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newList[i][j] = list[i][j];
                }
            }
            newList[fromI][fromJ] = 0;
            newList[toI][toJ] = targetUnit;
            getMinMax(curlValue - list[toI][toJ], depth + 1, child, newList);
        }
        else if (list[toI][toJ] == 0)
        {
            // A quiet human move keeps the score.
            TreeNode<int> child = new TreeNode<int>(curlValue);
            child.fromP = new Point(fromI, fromJ);
            child.toP = new Point(toI, toJ);
            parent.AddChild(child);
            int[][] newList = new int[4][];
            for (int i = 0; i < 4; i++)
            {
                newList[i] = new int[3];
            }
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    newList[i][j] = list[i][j];
                }
            }
            newList[fromI][fromJ] = 0;
            newList[toI][toJ] = targetUnit;
            getMinMax(curlValue, depth + 1, child, newList);
        }
    }

    /// <summary>
    /// Prefixes the message with the millisecond component of the current time, a value from 0 to
    /// 999, not a running clock.
    /// </summary>
    public void printA(string str)
    {
        print(DateTime.Now.Millisecond + " "+str);
    }
}



/// <summary>
/// Search tree node that stores a score, the move that led to it and links both to its parent and
/// its children.
/// </summary>
public class TreeNode<T>
{
    public T _value;
    public Point fromP;
    public Point toP;
    public TreeNode<T> parent;
    /// <summary>
    /// Created empty in the constructor, so a node with no children returns an empty list, never
    /// null.
    /// </summary>
    private List<TreeNode<T>> _children;

    public TreeNode(T value)
    {
        parent = null;
        _value = value;
        _children = new List<TreeNode<T>>();
    }

    /// <summary>
    /// Returns the stored list itself, so callers that add to or remove from it change the tree.
    /// </summary>
    public List<TreeNode<T>> GetChildren()
    {
        return _children;
    }

    /// <summary>
    /// Sets the back-link before adding, so every node reached through AddChild knows its parent.
    /// </summary>
    public void AddChild(TreeNode<T> node)
    {
        node.parent = this;
        _children.Add(node);
    }
}

/// <summary>
/// Board coordinate where x is the row and y the column, used as unitList[x][y].
/// </summary>
public class Point
{   
    public int x;
    public int y;

    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// Move chosen by the search; both points are null when the root found no move.
/// </summary>
public class MoveInfo{
    public Point fromP, toP;

}

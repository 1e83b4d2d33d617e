/*
 * Lays out an island tile by checking its Board cell's four side neighbours and four diagonals for
 * land panels and showing matching edge and corner pieces. It also picks gold or plain decoration
 * and shows life markers from the panel's Durability. Nothing here reacts to board changes, so
 * SetSprite must be called again when a neighbour changes.
 */
using UnityEngine;

public class Land : Panel
{
    public GameObject[] lifes;

    public GameObject left;
    public GameObject right;
    public GameObject top;
    public GameObject bottom;
    public GameObject leftTop;
    public GameObject leftBottom;
    public GameObject rightTop;
    public GameObject rightBottom;

    public GameObject leftTopDeco;
    public GameObject leftBottomDeco;
    public GameObject rightTopDeco;
    public GameObject rightBottomDeco;
    public GameObject goldDeco;
    public GameObject deco;

    public void SetSprite(Board bd)
    {
        Board leftBoard = bd.Left;
        Board rightBoard = bd.Right;
        Board topBoard = bd.Top;
        Board bottomBoard = bd.Bottom;

        // Diagonals are reached through the left or right neighbour, so a missing side neighbour
        // yields a null diagonal. That corner is hidden anyway, because SetDiagonalDeco needs both
        // adjacent sides.
        Board leftTopBoard = leftBoard != null ? leftBoard.Top : null;
        Board rightTopBoard = rightBoard != null ? rightBoard.Top : null;

        Board leftBottomBoard = leftBoard != null ? leftBoard.Bottom : null;
        Board rightBottomBoard = rightBoard != null ? rightBoard.Bottom : null;

        if (bd.IsGold())
        {
            goldDeco.SetActive(true);
            deco.SetActive(false);
        }
        else
        {
            deco.SetActive(true);
            goldDeco.SetActive(false);
        }

        bool leftActive = (leftBoard != null) && (leftBoard.PND is LandPanel);
        bool rightActive = (rightBoard != null) && (rightBoard.PND is LandPanel);
        bool topActive = (topBoard != null) && (topBoard.PND is LandPanel);
        bool bottomActive = (bottomBoard != null) && (bottomBoard.PND is LandPanel);

        left.SetActive(leftActive);
        right.SetActive(rightActive);
        top.SetActive(topActive);
        bottom.SetActive(bottomActive);

        SetDiagonalDeco(leftActive, topActive, leftTopBoard, leftTop, leftTopDeco);
        SetDiagonalDeco(leftActive, bottomActive, leftBottomBoard, leftBottom, leftBottomDeco);
        SetDiagonalDeco(rightActive, topActive, rightTopBoard, rightTop, rightTopDeco);
        SetDiagonalDeco(rightActive, bottomActive, rightBottomBoard, rightBottom, rightBottomDeco);

        // Shows the first Durability entries; durability 2 with three life objects shows the first
        // two.
        for (int i = 0, max = lifes.Length; i < max; ++i)
        {
            lifes[i].SetActive(i < bd.Panel.Durability);
        }
    }

    /// <summary>
    /// A corner is drawn only when both adjacent sides are land. Then a land diagonal shows
    /// objActiveDeco and any other diagonal shows objInactiveDeco; with either side missing, both
    /// are hidden.
    /// </summary>
    void SetDiagonalDeco(bool leftOrRightActived, bool topOrBottomActived, Board diagonalBd, GameObject objActiveDeco, GameObject objInactiveDeco)
    {
        if (leftOrRightActived && topOrBottomActived)
        {
            bool active = (diagonalBd != null && (diagonalBd.PND is LandPanel));
            objActiveDeco.SetActive(active);
            objInactiveDeco.SetActive(!active);
        }
        else
        {
            objActiveDeco.SetActive(false);
            objInactiveDeco.SetActive(false);
        }
    }
}

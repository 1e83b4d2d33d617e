/*
 * Puts the shared Boss under this block, taking one from BMPool when none exists, places it a
 * quarter cell down and forward on z, and sets its form to the piece's boss type.
 */
using UnityEngine;

public class BossPieceBlock : Block {
    public override void UpdateBlock (GamePiece gp) {
        if (Boss.Current != null) {
            Boss.Current.transform.parent = transform;
            Boss.Current.transform.localPosition = new Vector3 (0f, -(JMFUtils.GM.Size * 0.25f), -1);
            Boss.Current.transform.localScale = Vector3.one;
        }
        else {
            GameObject go = BMPool.GetItem("Boss", transform);
            go.transform.localPosition = new Vector3(0f, -(JMFUtils.GM.Size * 0.25f), -1);
            Boss.Current.transform.localScale = Vector3.one;
        }
        Boss.Current.SetForm ((gp.PD as BossPiece).Type);
    }
}

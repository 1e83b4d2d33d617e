/*
 * Declares a Block subtype with an empty body and no members.
 */
using UnityEngine;

public class IcePop : Block {

}

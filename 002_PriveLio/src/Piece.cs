/*
 * Declares a recyclable view with an image plus chameleon, time-bomb, extra-life and circle-effect
 * visuals.
 */
using UnityEngine;

public class Piece : BMRecycler
{

	public tk2dSprite image;
	public GameObject chameleonField;
	public GameObject timeBombField;
	public tk2dSprite extraLife;
	public tk2dSprite circleEffect;
}

/*
 * One serializable entry: an animal ID, its sprite and needed coins.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimalIDAndSprite
{
    public int AnimalID;
    public Sprite AnimalSprite;
    public int NeedCoin;
}

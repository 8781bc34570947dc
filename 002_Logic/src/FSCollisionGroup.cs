/*
 * Unity asset storing a Farseer collision category and the categories it collides with, defaulting
 * to Cat1 and All.
 */
using UnityEngine;
using FarseerPhysics.Dynamics;

[System.Serializable]
public class FSCollisionGroup : ScriptableObject
{
    [HideInInspector]
    public bool BelongsToFold = true;
    public Category BelongsTo = Category.Cat1;

    [HideInInspector]
    public bool CollidesWithFold = true;
    public Category CollidesWith = Category.All;
}

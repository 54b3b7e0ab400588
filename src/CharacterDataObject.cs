/*
 * Asset holding one character's unlock rules and walking speed. unlockMethod chooses between
 * default unlocked, cash with UnlockCost, or a reward video.
 */
using System;
using UnityEngine;


[Serializable]
[CreateAssetMenu(fileName = "CharacterData", menuName = "WaterSlide/CharacterData", order = 1)]
public class CharacterDataObject : ScriptableObject
{
    public CharacterSelection.CharacterType CharacterType;
    public UnlockMethod unlockMethod;
    public int UnlockCost;
    public float MoveSpeed = 4.75f;


    public enum UnlockMethod
    {
        DefaultUnlocked = 0,
        Cash = 1,
        RewardVideo = 2
    }
}

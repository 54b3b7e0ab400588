/*
 * Holds a list of character models and shows exactly the one whose type matches, hiding all
 * others.
 */
using System;
using UnityEngine;

public class CharacterSelection : MonoBehaviour
{
    [SerializeField]
    public Character[] Characters;

    /// <summary>
    /// A type listed more than once activates every matching entry. A type that is not listed
    /// leaves all models hidden.
    /// </summary>
    public virtual void SetCharacter(CharacterType characterType)
    {
        for (int i = 0; i < Characters.Length; i++)
        {
            if (Characters[i].CharacterType == characterType)
            {
                Characters[i].CharacterObject.SetActive(true);

                // Swaps the animator's avatar only when the entry provides one. Otherwise the
                // current avatar is kept.
                if (Characters[i].CharacterAvatar != null)
                    Characters[i].CharacterAnimator.avatar = Characters[i].CharacterAvatar;
            }
            else
            {
                Characters[i].CharacterObject.SetActive(false);
            }
            
        }
    }

    public enum CharacterType
    {
        BoyDefault = 0,
        GirlDefault = 1,
        SpiderDude = 2,
        AluminiumMan = 3,
        Santa = 4
    }

    /// <summary>
    /// Serializable, so the Characters array can be filled in the Unity inspector.
    /// </summary>
    [Serializable]
    public class Character
    {
        public CharacterType CharacterType;
        public GameObject CharacterObject;
        public Animator CharacterAnimator;
        public SkinnedMeshRenderer CharacterRenderer;
        public Avatar CharacterAvatar;
        public CharacterDataObject CharacterData;
    }
}

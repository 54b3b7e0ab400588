using UnityEngine;

public class CharacterSelectionMenu : MonoBehaviour
{
    /// <summary>
    /// Shows the character stored under "SelectedCharacter" (SkinsHandler's index, which follows
    /// CharacterSelection.CharacterType) on every CharacterSelection in the scene. With nothing
    /// stored this is the default boy.
    /// </summary>
    public void ConfirmSelection()
    {
        CharacterSelection.CharacterType type = (CharacterSelection.CharacterType)PlayerPrefs.GetInt("SelectedCharacter");
        foreach (CharacterSelection selection in FindObjectsOfType<CharacterSelection>())
        {
            selection.SetCharacter(type);
        }
    }
}

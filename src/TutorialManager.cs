using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    void Awake()
    {
        StartCoroutine(ConfirmSelectionNextFrame());
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator ConfirmSelectionNextFrame()
    {
        // Waiting until the end of the first frame lets every object finish Awake and Start before
        // the selection is confirmed.
        yield return new WaitForEndOfFrame();
        FindObjectOfType<CharacterSelectionMenu>().ConfirmSelection();
        FindObjectOfType<PlayerManager>().Show_Info_Anim("Select the yellow boat");
    }
}

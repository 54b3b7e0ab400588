/*
 * A fire button handler: for the local online player it fires and refills the cooldown image.
 * Update then drains the image over fireRate seconds, so a fireRate of 2 empties it in two
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shooting : MonoBehaviour
{
    public Image cooldown;
    
    private float waitTime;
    public void Shoot()
    {
        foreach (var player in FindObjectsOfType<TanksMP.Player>()) {
            if (player.GetView().isMine && !player.offlineIsMine) {
                Debug.Log("isMine");
                if (cooldown.fillAmount == 0) {
                    cooldown.fillAmount = 1;
                }
            
                player.Shoot(new Vector2());
                waitTime = player.fireRate;
            }
        }
    }

    private void Update() {
        cooldown.fillAmount -= 1/waitTime * Time.deltaTime;
    }
}

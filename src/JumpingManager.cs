/*
 * Reacts to the player touching the plank and drives the JumpDrawManager found in the scene.
 * Landing shows "GREAT!" when the current slot is null or "WRONG!" when a shape is left, then
 * calls NewRound. If jumpDead is set, the landing instead starts the final dive: it scores, pushes
 * the player sideways for a second, sets "dive" and opens the game-over screen 3 seconds later.
 * Triggers named "planc" start the jump animation.
 */
using System.Collections;
using UnityEngine;

public class JumpingManager : MonoBehaviour
{
    JumpDrawManager JDM;
    private bool done;

	void Start ()
    {
        JDM = FindObjectOfType<JumpDrawManager>();
    }
    void FixedUpdate()
    {
        if (done)
        {
            // While jumpAnim holds done true for 1 second, a small sideways force is added every
            // physics step.
            JDM.rb.AddForce(transform.right * 3);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("planc"))
        {
            JDM.player.gameObject.GetComponent<Animator>().SetBool("jump", true);
            StartCoroutine(flyAnim());
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name.Contains("plank"))
        {
            if (JDM.jumpDead)
            {
                JDM.rb.AddForce(transform.up * 800);
                StartCoroutine(jumpAnim());
                JDM.Hitted = true;
            }
            else
            {
                // While the reward-video offer is showing, the player bounces with a weaker force
                // and NewRound is not called, so no miss is counted until the offer is resolved.
                if (JDM.rewvidbtn.activeSelf == true)
                {
                    JDM.rb.AddForce(transform.up * 650);
                    StartCoroutine(flyAnim());
                }
                else
                {
                    if (JDM.thisRound[JDM.roundIndex] == null)
                    {
                        JDM.rb.AddForce(transform.up * 2000);
                        JDM.SetText("GREAT!", 1.5f);
                    }
                    else
                    {
                        JDM.SetText("WRONG!", 1.5f);
                        JDM.rb.AddForce(transform.up * 2000);
                    }
                    JDM.Hitted = true;
                    JDM.NewRound();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Switches the Animator from "jump" to "Air" after 0.2 seconds.
    /// </summary>
    private IEnumerator flyAnim()
    {
        yield return new WaitForSeconds(0.2f);
        JDM.player.gameObject.GetComponent<Animator>().SetBool("jump", false);
        JDM.player.gameObject.GetComponent<Animator>().SetBool("Air", true);
    }

    private IEnumerator jumpAnim()
    {
        JDM.SetScore();
        done = true;
        yield return new WaitForSeconds(1f);
        done = false;
        JDM.player.gameObject.GetComponent<Animator>().SetBool("dive", true);
        yield return new WaitForSeconds(3f);
        JDM.ShowGameOverScreen();
    }
}

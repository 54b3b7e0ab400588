/*
 * Pulses a UI element's scale between its starting scale and Size times that scale, moving at
 * Speed units per second. Update flips direction each time the scale comes within 0.025 of either
 * end. With Endless set, the pulse runs from the start; otherwise Setup disables the component
 * until Pulse5 or SinglePulse enables it. Each of those modes stops itself back at full scale, and
 * disabling restores the starting scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class CG_UIScaler : MonoBehaviour
{
    Image IMG;
    Transform TR;
    /// <summary>
    /// Starting local scale, captured once in Setup; every pulse returns to it.
    /// </summary>
    Vector3 ls;
    bool S;
    public bool Endless;
    /// <summary>
    /// Fraction of the starting scale at the small end of a pulse.
    /// </summary>
    public float Size = .1f;
    public float Speed = 2f;

        float tim;

        public bool SinglePulseBool;

        bool Pulse_5, Pulse_Single;

    // Use this for initialization
    void Awake()
    {
       

        Setup();


    }

        public bool Shrink; 

        float Dis1,  Dis2;

    /// <summary>
    /// Guarded by SetupDone, so Awake and both pulse methods can all call it. The pulse methods
    /// call it in case they run before Awake.
    /// </summary>
    void Setup()
    {
            if (!SetupDone)
            {
                TR = transform;
                IMG = GetComponent<Image>();
                ls = transform.localScale;

                if (!Endless)
                {
                    // Non-endless scalers stay disabled until a pulse method enables them.
                    enabled = false;
                }

                SetupDone = true;
            }

    }

        bool SetupDone;
    // Update is called once per frame
    void Update()
    {

            // When Shrink is true, the scale moves back toward the starting scale; when false,
            // toward the small end. With a starting scale of 1 and Size 0.1, the two ends are
            // about 1.56 apart, so one leg takes about 0.78 s at Speed 2.
            if (Shrink)
            {
                TR.localScale = Vector3.MoveTowards(TR.localScale, ls, Time.deltaTime * Speed);
            }
            else
            {
                TR.localScale = Vector3.MoveTowards(TR.localScale, ls * Size, Time.deltaTime * Speed);
            }

            Dis1 = Vector3.Distance(TR.localScale, ls);
            Dis2 = Vector3.Distance(TR.localScale, ls * Size);

            if (Dis1 < .025f)
            {
                Shrink = false;
            }
            if (Dis2 < .025f)
            {
                Shrink = true;
            }

            if (Pulse_5)
            {

                tim += Time.deltaTime;

                // Stops only after 5 seconds have passed and the scale is back at full size, so
                // the last pulse always finishes.
                if (tim > 5 && Dis1 < .025f)
                {
                    tim = 0;
                    TR.localScale = ls;
                    enabled = false;
                }

            }

            if (Pulse_Single)
            {
                // SinglePulseBool records that the small end was reached. The stop at full scale
                // below therefore fires only after one complete shrink and return.
                if (Dis2 < .025f)
                {
                    SinglePulseBool = true;
                }
                

                if (SinglePulseBool)
                {
                    if (Dis1 < .025f)
                    {
                        TR.localScale = ls;
                        Pulse_Single = false;
                        SinglePulseBool = false;
                        enabled = false;

                    }
                }



            }
       



    }

    private void OnDisable()
    {
        TR.localScale = ls;
    }

    public void Pulse5()
    {
            Setup();

            if (TR == null) TR = transform;
            TR.localScale = ls;
        Pulse_5 = true;
        tim = 0;
        enabled = true;

     
    }
    public void SinglePulse()
    {
            Setup();

            if (TR == null) TR = transform;
            TR.localScale = ls;
        Pulse_Single = true;
        tim = 0;
        enabled = true;
  

    }
}

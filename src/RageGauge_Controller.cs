/*
 * Counts rage points and splits the count across two bars: the left bar covers the lower half of
 * the range and the right bar the upper half. Start sizes the bars from GameManager's maximum, and
 * each UpdateRageValue adds one point and reports full rage once the count reaches that maximum.
 */
using UnityEngine;

/// <summary>
/// This script is responsible for the controlling the rage gauge.
/// </summary>
public class RageGauge_Controller : MonoBehaviour
{
    #region Hidden Fields (Not Seen On Inspector)
    [HideInInspector]
    public float Val_Left_Gauge;

    [HideInInspector]
    public float Val_Right_Gauge;

    private float RageValue;
    private float Rage_Min;
    private float Rage_Max = 10f;   // Default value in case the GameManager fails to provide the value.

    #endregion

    #region MonoBehaviours Methods
    void Start()
    {
        PrepGauges(FindObjectOfType<GameManager>().MaxRageValue);
    }
    #endregion

    public void PrepGauges(float MaxRageValue)
    {
        Rage_Min = 0.0F;
        Rage_Max = MaxRageValue;

        PBValueBinder LeftBar = GameObject.Find("Bar_L").GetComponent<PBValueBinder>();
        PBValueBinder RightBar = GameObject.Find("Bar_R").GetComponent<PBValueBinder>();

        LeftBar.GaugeMin = 0.0F;
        LeftBar.GaugeMax = (Rage_Max / 2.0F);

        // The right bar starts where the left ends, so with a maximum of 10 the left spans 0 to 5
        // and the right 5 to 10.
        RightBar.GaugeMin = (Rage_Max / 2.0F);
        RightBar.GaugeMax = Rage_Max;
    }

    public void UpdateRageValue()
    {
        RageValue++;
        // Uses >= so each call at or past the maximum reports full rage again until ResetRageGauge
        // clears the count.
        if (RageValue >= Rage_Max)
        {
            FindObjectOfType<GameManager>().FullRageReached();
        }
    }

    void Update()
    {
        // Clamping the same count into each half fills the bars in turn: with a maximum of 10 and
        // a rage of 7, the left reads 5 and the right reads 7.
        Val_Left_Gauge = Mathf.Clamp(RageValue, Rage_Min, (Rage_Max / 2.0F));
        Val_Right_Gauge = Mathf.Clamp(RageValue, (Rage_Max / 2.0F), Rage_Max);
    }

    public void ResetRageGauge()
    {
        RageValue = 0;
        Val_Left_Gauge = 0;
        Val_Right_Gauge = 0;
    }
}

/*
 * Sets a gauge bar's x scale to where a value falls between GaugeMin and GaugeMax, clamped to 0–1;
 * the getter returns that fraction, not the value.
 */
using UnityEngine;

public class PBValueBinder : MonoBehaviour {
  public float GaugeMin;
  public float GaugeMax = 1.0f;

  public float Scaling{
    get{
      return transform.localScale.x;
    }
    set{
      Vector3 temp = transform.localScale;
      temp.x = Mathf.InverseLerp (GaugeMin, GaugeMax, value);
      transform.localScale = temp;
    }
  }
}

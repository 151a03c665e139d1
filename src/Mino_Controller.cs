/*
 * Controls one block through its life: glow setup, being greyed out as dead, blinking as a poison
 * block, and finally flying to the orb as a soul before destroying itself. SetGlowQuads must run
 * before ActivatePoisonCube, because the blink coroutine reads the glow quad it caches. The poison
 * flag set in ActivatePoisonCube is read by ReleaseSoul, so each poison block lowers
 * PoisonManager's count once when released.
 */
using UnityEngine;
using System.Collections;


public class Mino_Controller : MonoBehaviour {
  [HideInInspector]
  public Transform Ref_GlowQuad;
  private bool IsPoisonMino = false; // Mino 자체가 Poison 이면 true

  public void SetGlowQuads(Color GlowColor, int SortingOrder, int AlphaValue) {
    // AlphaValue is on a 0–255 scale and is turned into Unity's 0–1 alpha, so 128 gives about 0.5.
    GlowColor.a = AlphaValue / 255.0f;

    Ref_GlowQuad = this.transform.FindChild ("Glow");
    Ref_GlowQuad.GetComponent<SpriteRenderer> ().color = GlowColor;
    Ref_GlowQuad.GetComponent<SpriteRenderer> ().sortingOrder = SortingOrder;
  }

  public void MakeMinoDead(){
    // Only the first child is destroyed, and only if one exists.
    if (this.transform.childCount > 0) {
      Destroy (this.transform.GetChild (0).gameObject);
    }
    // The block is reparented under DeadCubes after its sprite turns grey.
    GetComponent<SpriteRenderer> ().sprite = FindObjectOfType<MinoManager> ().GetMinoSprite (MinoManager.MinoColor.Grey); 
    this.transform.parent = FindObjectOfType<GameManager> ().DeadCubes;
  }

  public void ActivatePoisonCube(){
    IsPoisonMino = true;

    this.transform.parent = FindObjectOfType<GameManager> ().DeadCubes;
    StartCoroutine (PoisonMinoBlink());
    
  }

  /// <summary>
  /// The glow is forced fully opaque, then its sorting order alternates between 3 and 0 every half
  /// second, so one blink cycle lasts one second.
  /// </summary>
  IEnumerator PoisonMinoBlink(){
    Color GlowCol = Ref_GlowQuad.GetComponent<SpriteRenderer> ().color;
    GlowCol.a = 1.0f;
    Ref_GlowQuad.GetComponent<SpriteRenderer> ().color = GlowCol;
    Ref_GlowQuad.GetComponent<SpriteRenderer> ().enabled = true;

    // A destroyed Unity object tests as false, so the blink stops once the glow quad is gone.
    while (Ref_GlowQuad) {
      Ref_GlowQuad.GetComponent<SpriteRenderer> ().sortingOrder = 3;
      yield return new WaitForSeconds (0.5f);
      Ref_GlowQuad.GetComponent<SpriteRenderer> ().sortingOrder = 0;
      yield return new WaitForSeconds (0.5f);
    }
  }


  public void ReleaseSoul(){
    if (IsPoisonMino) {
      FindObjectOfType<PoisonManager> ().RemovePoisonBlock ();
    }

    SpriteRenderer MyRenderer = GetComponent<SpriteRenderer> ();
    MyRenderer.sprite = FindObjectOfType<MinoManager> ().GetMinoSprite (MinoManager.MinoColor.Soul);
    MyRenderer.material = FindObjectOfType<MinoManager> ().GlowMaterial;
    // The soul is drawn white at half alpha with the manager's glow material.
    MyRenderer.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
    Vector3 TravelDest = FindObjectOfType<Orb_Controller> ().transform.position;

    this.gameObject.layer = LayerMask.NameToLayer ("FX");
    // A random travel time of 0.1 to 0.35 seconds makes souls released together arrive at the orb
    // at different moments.
    StartCoroutine ( LerpMinoSoul (TravelDest, Random.Range (0.1f, 0.35f)));
  }

  IEnumerator LerpMinoSoul(Vector3 Target, float TravelTime){
    float ElapsedTime = 0.0f;
    Vector3 StartPos = this.transform.position;
    Vector3 StartScale = this.transform.localScale;
    // Vector3.Lerp clamps t to 1, so once ElapsedTime reaches TravelTime the position equals
    // Target exactly and the loop ends; with 0.2 seconds at 60 fps that takes about 13 frames.
    while (this.transform.position != Target) {
      this.transform.position = Vector3.Lerp (StartPos, Target, ElapsedTime / TravelTime);
      this.transform.localScale = Vector3.Lerp (StartScale, new Vector3 (0.25f, 0.25f, 0.25f), ElapsedTime / TravelTime);

      ElapsedTime += Time.deltaTime;
      yield return null;
    }
    Destroy (this.gameObject);
  }


}

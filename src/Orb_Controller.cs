/*
 * Runs the orb's animations and its laser beam. InitiateLaser starts a timed sequence: one third
 * of a second of charge-up, then FireDuration (2 seconds) of firing, during which Update redraws
 * the beam each frame. Firing ends by collapsing the beam and triggering the final flash. The rage
 * gauge is reset, the bot's DestroyBot coroutine is started, and one second later the orb returns
 * to its idle state.
 */
using UnityEngine;
using System.Collections;

public class Orb_Controller : MonoBehaviour {
  private Animator animator;


  private Vector3 Laser_Start = new Vector3 (4.5f, -1.85f, -2f);
  

  [HideInInspector]
  public Vector2 LaserTex_Offset;

  private LineRenderer LaserBeam;
  private Vector3 Laser_End;
  private float Laser_Length;

  private bool IsLaserFiring;

  private float FireDuration = 2.0f;
  private float LaserFireTime;

  void Start () {
    animator = GetComponent<Animator> ();
    LaserBeam = transform.FindChild ("Laser_Beam").GetComponent<LineRenderer> ();
    LaserBeam.sortingOrder = 5;
    Laser_End = Laser_Start;
  }

  void UpdateLaser(){
    LaserBeam.SetPosition (0, Laser_Start);
    LaserBeam.SetPosition (1, Laser_End);
    Laser_Length = Vector3.Distance (Laser_Start, Laser_End);
    // The texture repeats once every 16 units of beam length, so an 8-unit beam gets a scale of
    // 0.5 and the texture keeps its size instead of stretching.
    LaserBeam.GetComponent<Renderer> ().material.mainTextureScale = new Vector2 (0.0625f * Laser_Length, 1.0f); 

    // LaserTex_Offset is reapplied every frame while firing, so changing it scrolls the beam
    // texture.
    LaserBeam.GetComponent<Renderer> ().material.mainTextureOffset = LaserTex_Offset;

  }

  public void MakeOrbGlow(){
    animator.SetTrigger ("SouldGlow");
  }

  public void InitiateLaser(Vector3 TargetPoint){
    StartCoroutine (FireLaser (TargetPoint));
  }

  IEnumerator FireLaser(Vector3 TargetPoint){
    // The final flash and the beam's end point are both placed at the target.
    transform.FindChild ("FinalFlash").position = Laser_End = TargetPoint;

    animator.SetTrigger ("InitiateLaser");
    FindObjectOfType<AudioManager> ().Play_LaserInitiate ();

    yield return new WaitForSeconds (1.0f / 3f);
    animator.SetTrigger ("FireLaser");
    IsLaserFiring = true;
    FindObjectOfType<Bot_Controller> ().BotAnimator.SetTrigger ("Wiggle");

    FindObjectOfType<AudioManager> ().Play_LaserLoop ();

    yield return new WaitForSeconds (FireDuration);

    IsLaserFiring = false;

    ResetLaser ();

    animator.SetTrigger ("FinalFlash");
    FindObjectOfType<RageGauge_Controller> ().ResetRageGauge ();
    // DestroyBot is started by name on the bot's own component, so it runs on the bot.
    FindObjectOfType<Bot_Controller> ().StartCoroutine ("DestroyBot");
    FindObjectOfType<AudioManager> ().Play_LaserExplosion ();

    yield return new WaitForSeconds (1.0f);

    animator.SetTrigger ("ResetOrb");

  }

  void ResetLaser(){
    // Moving the end point back to the start leaves a zero-length beam.
    LaserBeam.SetPosition (1, Laser_Start);
    IsLaserFiring = false;
  }

  void Update () {
    if (IsLaserFiring) {
      UpdateLaser ();
    }
  }
}

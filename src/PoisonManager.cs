/*
 * Counts the live poison blocks. While any remain, each spawned cube block advances a counter, and
 * passing the threshold pushes a random row in at the bottom. Level-ups shorten that threshold
 * from 8 down to 4.
 */
using UnityEngine;

public class PoisonManager : MonoBehaviour {
  private bool IsPoisonStateActive = false;
  private int CubeBlockInstancedCount = 0;

  public int TotalPoisonBlockCount = 0;

  private int PoisonThreshold = 8;

  private int LevelUpCount = 1;

  public void UpdateCubeBlockCount(){
    if (IsPoisonStateActive) {
      // The counter runs from 0 up to the threshold, so with a threshold of 8 the ninth call adds
      // the row and resets the counter.
      if (CubeBlockInstancedCount < PoisonThreshold) {
        CubeBlockInstancedCount++;
      } else {
        AddRandomRowAtBottom ();
        CubeBlockInstancedCount = 0;
      } 
    } 
  }

  public void AddPoisonBlock(){
    TotalPoisonBlockCount++;
    ActivatePoisonState ();
  }

  public void RemovePoisonBlock(){
    TotalPoisonBlockCount--;


    // Using <= 0 means an extra removal cannot leave the state active, and deactivation clears the
    // count back to 0.
    if (TotalPoisonBlockCount <= 0) {
      DeactivatePoisonState ();
    }
  }

  void ActivatePoisonState(){
    IsPoisonStateActive = true;
  }

  public void DeactivatePoisonState(){
    IsPoisonStateActive = false;
    CubeBlockInstancedCount = 0;
    TotalPoisonBlockCount = 0;

  }

  public void ResetPoisonManager(){
    IsPoisonStateActive = false;
    CubeBlockInstancedCount = 0;
    TotalPoisonBlockCount = 0;

    PoisonThreshold = 8;

    LevelUpCount = 1;
  }

  public void LevelUpPoison(){
    // The first ten calls only raise LevelUpCount from 1 to 11. Each later call lowers the
    // threshold by one until it reaches 4, which takes four more calls.
    if (PoisonThreshold > 4) {
      if (LevelUpCount > 10) {
        PoisonThreshold--;
      } else {
        LevelUpCount++;
      }
    }
  }

  public void AddRandomRowAtBottom(){
    // When Grid.IsTopRowNotEmpty(18) returns true, no row is added, but the caller still resets
    // its counter.
    if (!Grid.IsTopRowNotEmpty (18)) {
      Grid.AddRandomRowBelow ();
    }
  }
}

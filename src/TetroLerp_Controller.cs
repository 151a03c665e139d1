using UnityEngine;
using System.Collections;

public class TetroLerp_Controller : MonoBehaviour
{

    public void InitiateLerp(Vector3 Offset)
    {
        // Both tweens last 0.2 s and also ease the scale back to one.
        StartCoroutine(LerpTetroMinoWithOffset(0.2f, Offset));
    }

    public void InitiateLerp()
    {
        StartCoroutine(LerpTetroMino(0.2f));
    }

    IEnumerator LerpTetroMinoWithOffset(float TTime, Vector3 Offset)
    {
        float ElapsedTime = 0.0f;

        Vector3 StartPos = transform.localPosition;
        Vector3 StartScale = transform.localScale;

        // The loop ends only when the position and the scale both equal their targets; Lerp clamps
        // t at 1, so once elapsed time passes TTime the targets are reached.
        while (transform.localPosition != Vector3.zero + Offset || transform.localScale != Vector3.one)
        {
            transform.localPosition = Vector3.Lerp(StartPos, Vector3.zero + Offset, ElapsedTime / TTime);
            transform.localScale = Vector3.Lerp(StartScale, Vector3.one, ElapsedTime / TTime);

            ElapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator LerpTetroMino(float TTime)
    {
        float ElapsedTime = 0.0f;

        Vector3 StartPos = transform.localPosition;
        Vector3 StartScale = transform.localScale;

        // Ends on the frame after ElapsedTime reaches 0.2, when Lerp's clamped t of 1 lands
        // exactly on zero and on a scale of one.
        while (transform.localPosition != Vector3.zero || transform.localScale != Vector3.one)
        {
            transform.localPosition = Vector3.Lerp(StartPos, Vector3.zero, ElapsedTime / TTime);
            transform.localScale = Vector3.Lerp(StartScale, Vector3.one, ElapsedTime / TTime);

            ElapsedTime += Time.deltaTime;
            yield return null;
        }
    }
}

/*
 * Scrolls the shader's _OffsetX by OffsetSpeed per second from a random start, wrapping to 0 once
 * it reaches 0.872.
 */
using UnityEngine;

public class UV_Offset : MonoBehaviour {

    private float Offset;
    public float OffsetSpeed = 0.01f;

    private void Start() {
        Offset = Random.Range(0.0f, 0.8f);
    }

    private void Update() {
        Offset += Time.deltaTime * OffsetSpeed;
        GetComponent<SpriteRenderer>().material.SetFloat("_OffsetX", Offset);
        if (Offset >= 0.872f) {
            Offset = 0.0f;
        }
    }
}

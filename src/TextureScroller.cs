/*
 * Scrolls the main texture vertically by Speed per second, without wrapping.
 */
using UnityEngine;

public class TextureScroller : MonoBehaviour {

	private Vector2 Offset;
	public float Speed;

	private void Update () {
		GetComponent<Renderer>().material.mainTextureOffset = Offset;
		Offset.y += Time.deltaTime * Speed;
	}
}

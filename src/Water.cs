/*
 * Scrolls the material's main texture vertically by one twentieth of a unit per second.
 */
using UnityEngine;

[System.Serializable]
public class Water : MonoBehaviour {

	public void Update() {
		
		Vector2 offset = this.renderer.material.mainTextureOffset;
		offset.y = this.renderer.material.mainTextureOffset.y + Time.deltaTime / 20;
		this.renderer.material.mainTextureOffset = offset;
	}
}

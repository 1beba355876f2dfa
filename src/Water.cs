using UnityEngine;

[System.Serializable]
public class Water : MonoBehaviour {

	public void Update() {
		
		float _TdTimes_3_2;
		Vector2 _TdVec10_3_4;
		_TdVec10_3_4 = this.renderer.material.mainTextureOffset;
			_TdTimes_3_2 = this.renderer.material.mainTextureOffset.y + Time.deltaTime / 20;
		_TdVec10_3_4.y = _TdTimes_3_2;
		this.renderer.material.mainTextureOffset = _TdVec10_3_4;
	}
}

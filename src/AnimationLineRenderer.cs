using UnityEngine;
using System.Collections;

public class AnimationLineRenderer : MonoBehaviour {

	public Material[] mats;
	private LineRenderer line;
	public float secondPreFrame = 0.05f;

	void Start () {
		StartCoroutine(Animate());
	}

	/// <summary>
	/// Cycles the line through mats in order, one every secondPreFrame seconds, looping forever;
	/// with no mats there is nothing to cycle.
	/// </summary>
	IEnumerator Animate() {
		line = GetComponent<LineRenderer>();
		while (mats.Length > 0) {
			for (int i = 0; i < mats.Length; i++) {
				line.material = mats[i];
				yield return new WaitForSeconds(secondPreFrame);
			}
		}
	}
}

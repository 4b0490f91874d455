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
	/// Cycles the line through mats in order, one every secondPreFrame seconds, looping forever.
	/// </summary>
	IEnumerator Animate() {
		line = GetComponent<LineRenderer>();
		while (true) {
			for (int i = 0; i < mats.Length; i++) {
				line.material = mats[i];
				yield return new WaitForSeconds(secondPreFrame);
			}
		}
	}
}

/*
 * An asset wrapping one HeroData so other objects can reference it.
 */
using UnityEngine;

[CreateAssetMenu]
public class HeroDataTransport : ScriptableObject {

	public HeroData data;
}

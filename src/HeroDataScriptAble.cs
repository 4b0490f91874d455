/*
 * An asset holding a hero's portrait, price, speed and base stats with their per-level gains.
 */
using UnityEngine;

[CreateAssetMenu]
public class HeroDataScriptAble : ScriptableObject
{
	public Sprite heroPortrait;
	public string petName;
	public int price;
	public int baseHp;
	public int hpGainPerLevel;
	public int baseArmor;
	public int armorGainPerLevel;
	public int baseCrit;
	public int baseCritGainPerLevel;
	public float speed;
}

/*
 * Inspector settings for one gun: skeleton, animator, icon, bullet prefab, firing behaviour asset,
 * shot sound and debuff list.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

[System.Serializable]
public class GunData
{
    public SkeletonDataAsset dataAssets;
    public RuntimeAnimatorController controller;
    public Sprite miniIcon;
    public GameObject bulletPrefab;
    public BaseGunType attackType;
    public AudioClip shotClip;
    public List<DebuffInfo> listDebuff = new List<DebuffInfo>();
}

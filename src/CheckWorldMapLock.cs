/*
 * Shows a locked or unlocked sprite for a world-map zone, and enables its teleporter only when
 * PlayerStages reports mapId as unlocked.
 */
using UnityEngine;

public class CheckWorldMapLock : MonoBehaviour {

    public SpriteRenderer img;
    public Sprite lockSp;
    public Sprite unlockSp;
    public GameObject teleObj;
    public int mapId;

    void Start()
    {
        // This is checked only at Start, so a zone unlocked later is not reflected here.
        if(AssetSingleton<PlayerStages>.Instance.IsZoneUnlock(mapId))
        {
            img.sprite = unlockSp;
            teleObj.SetActive(true);
        }
        else
        {
            img.sprite = lockSp;
            teleObj.SetActive(false);
        }
    }
}

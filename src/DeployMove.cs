/*
 * Makes a deployed object hop sideways to a landing point, levels its rotation, then spawns a
 * follow-up prefab there.
 */
using UnityEngine;
using DG.Tweening;


public class DeployMove : MonoBehaviour {

    public GameObject spawnAfterDeployPrefab;
    public float offSetX;
    public float offSetY;

	// Use this for initialization
	void Start ()
    {
        Vector3 landingPos = transform.position;
        // This reads the quaternion's z component, not an angle; its sign picks which side the
        // landing point moves to.
        if (transform.rotation.z > 0)
        {
            landingPos.x -= offSetX;
        }
        else
        {
            landingPos.x += offSetX;
        }
        transform.rotation = Quaternion.identity;
        landingPos.y += offSetY;
        // One jump of height 1 over 0.5 s with linear easing; the prefab appears only after the
        // jump completes.
        transform.DOJump(landingPos, 1f, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
            if (spawnAfterDeployPrefab != null)
            {               
               Instantiate(spawnAfterDeployPrefab, landingPos, Quaternion.identity);
            }
        });
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}

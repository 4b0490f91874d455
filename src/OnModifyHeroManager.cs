/*
 * Notes when the hero or weapon has been changed. On OnBack it replaces the current player with a
 * fresh playerPrefab at the same spot; without a change, OnBack does nothing.
 */
using UnityEngine;

public class OnModifyHeroManager : MonoBehaviour
{
    public GameObject playerPrefab;
    public GameObject currPlayer;
    bool isModifyed;

    void Start()
    {
        this.registerListener(EventID.ON_MODIFY_HERO, (sender, param) =>
        {
            isModifyed = true;
        });
        this.registerListener(EventID.ON_MODIFY_WEAPON, (sender, param) =>
        {
            isModifyed = true;
        });
    }

    public void OnBack()
    {
        if (isModifyed)
        {
            var newPlayer = Instantiate(playerPrefab, currPlayer.transform.position, Quaternion.identity);
            Destroy(currPlayer);
            currPlayer = newPlayer;
            isModifyed = false;
        }
    }
}

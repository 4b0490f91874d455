/*
 * Holds the resource totals in a scene singleton that is set on Awake. It adds each collected
 * amount after a percentage bonus and posts an event for every collection.
 */
using UnityEngine;
public class GamePlayManager : MonoBehaviour
{
    public static GamePlayManager instance;
    public GameObject player;
    public int goldAquirred;
    public int expAquired;
    public int diamondAquired;
    public int bonusIncomeExp;
    public int bonusIncomeGold;
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
    }
    public void CollectGold(int amount)
    {
        // Integer division truncates the bonus: 15 gold with bonusIncomeGold 10 adds 15 * 10 / 100
        // = 1, giving 16.
        int amountAfterBonus = amount + (amount * bonusIncomeGold / 100);
        goldAquirred += amountAfterBonus;
        this.postEvent(EventID.ON_COLLECT_GOLD);
    }
    

    public void CollectExp(int amount)
    {
        int amountAfterBonus = amount + (amount * bonusIncomeExp / 100);
        expAquired += amountAfterBonus;
       
        this.postEvent(EventID.ON_COLLECT_EXP);
        

    }
}

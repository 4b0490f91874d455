using UnityEngine;

public class PassiveWhenChangeWeapon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The sender is the PlayerAttack and the parameter the WeaponData switched to.
        this.registerListener(EventID.ON_CHANGE_WEAPON, (sender, param) => {
            OnChangeWeapon(((WeaponData)param).GunData, (PlayerAttack)sender);
        });
    }

    

    void OnChangeWeapon(GunData gunData, PlayerAttack atk)
    {
    }
}

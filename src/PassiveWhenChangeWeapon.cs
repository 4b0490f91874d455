using UnityEngine;

public class PassiveWhenChangeWeapon : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The sender must be a PlayerAttack and the parameter a GunData, or the casts throw.
        this.registerListener(EventID.ON_CHANGE_WEAPON, (sender, param) => {
            OnChangeWeapon((GunData)param, (PlayerAttack)sender);
        });
    }

    

    void OnChangeWeapon(GunData gunData, PlayerAttack atk)
    {
    }
}

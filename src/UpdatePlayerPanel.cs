using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds avatar images; none of its methods have a body.
/// </summary>
public class UpdatePlayerPanel : MonoBehaviour
{
    public Image petAva;
    public Image[] weaponAva;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void UpdateImgWeapon()
    {
     

    }

    public void UpdatePetAva()
    {
    }
}

/*
 * Shows one hero card with its name, a Spine body and hand, and either a buy price, a choose
 * button or a day condition. Init loads both skeletons and applies a skin chosen from the hero's
 * level. SetUnlock and the SetCondition overloads then switch which controls are visible, and
 * RegisterButtonChoose routes both buttons to one callback.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class ChooseHeroUI : MonoBehaviour
{

    [SerializeField]
    private Text _heroName;
    [SerializeField]
    private SkeletonGraphic _icon;
    [SerializeField]
    private SkeletonGraphic _hand;
    [SerializeField]
    private BoneFollowerGraphic _bone;
    [SerializeField]
    private Button _chooseButton;
    [SerializeField]
    private Button _buyButton;
    [SerializeField]
    private GameObject _buy;
    [SerializeField]
    private GameObject _choose;
    [SerializeField]
    private Text _goldPrice;
    [SerializeField]
    private Text _condition;

    private const string DAY = "Day ";
    private const string CHOOSE = "Choose";
    private const string LEVEL = "level_";

    public int Init(HeroData hero)
    {
        _heroName.text = hero.HeroName;
        _icon.skeletonDataAsset = hero.Body;
        _icon.Initialize(true);
        _hand.skeletonDataAsset = hero.Hand;
        _hand.Initialize(true);
        _bone.Initialize();

        return RefreshSkin(hero.Level);
    }

    /// <summary>
    /// Levels below 5 give skin 1, levels 5 to 9 give skin 2, and 10 and up give skin 3. For
    /// example, level 7 returns 2 and loads the skin "level_2". The number is returned at once,
    /// while the coroutine applies the skin itself at the end of the frame.
    /// </summary>
    public int RefreshSkin(int upgradeLevel)
    {
        int skin;
        if (upgradeLevel < 5)
        {
            skin = 1;
        }
        else if (upgradeLevel < 10)
        {
            skin = 2;
        }
        else
        {
            skin = 3;
        }

        StartCoroutine(ChangeSkinRoutine(skin));

        return skin;
    }

    private IEnumerator ChangeSkinRoutine(int state)
    {
        // Waits until the end of the frame, so the skeleton initialized in Init has a frame before
        // its skin is swapped.
        yield return new WaitForEndOfFrame();

        _icon.Skeleton.SetSkin(_icon.Skeleton.data.FindSkin(LEVEL + state));
        // Resetting the slots to the setup pose makes the new skin's attachments replace the old
        // ones at once, and reapplying the animation state poses them for the current animation.
        _icon.Skeleton.SetSlotsToSetupPose();
        _icon.AnimationState.Apply(_icon.Skeleton);
    }

    public void SetUnlock(bool isUnlocked, bool isChoosing)
    {
        if (isUnlocked)
        {
            if (isChoosing)
            {
                _buy.SetActive(false);
                _choose.SetActive(false);
                _condition.text = string.Empty;
            }
            else
            {
                _buy.SetActive(false);
                _choose.SetActive(true);
            }
            _icon.color = Color.white;
            _hand.color = Color.white;
        }
        else
        {
            // Locked heroes are shown as black silhouettes. This branch leaves the buy and choose
            // visibility to SetCondition.
            _icon.color = Color.black;
            _hand.color = Color.black;
        }
    }

    public void SetCondition(string condition = CHOOSE)
    {
        _condition.text = condition;
    }

    /// <summary>
    /// A Gold condition shows the buy panel with its price, and a Day condition hides both buttons
    /// and shows text such as "Day 3". Any other type changes nothing.
    /// </summary>
    public void SetCondition(UnlockCondition condition)
    {
        switch (condition.Type)
        {
            case UnlockType.Gold:
                _buy.SetActive(true);
                _choose.SetActive(false);
                _condition.text = string.Empty;
                _goldPrice.text = condition.Value.ToString();
                break;
            case UnlockType.Day:
                _buy.SetActive(false);
                _choose.SetActive(false);
                _condition.text = DAY + condition.Value;
                break;
        }
    }

    public void RegisterButtonChoose(System.Action onChoose)
    {
        // Buying and choosing share one callback, so the caller decides from the hero's state what
        // a press means.
        _buyButton.onClick.AddListener(onChoose.Invoke);
        _chooseButton.onClick.AddListener(onChoose.Invoke);
    }
}

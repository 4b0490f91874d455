/*
 * Runs the in-game tutorial as numbered steps: Show starts a step and Complete ends it, and each
 * step reveals a hint object and its control button, often pausing time. currStep only moves
 * forward, so calls for earlier steps are ignored, and a PlayerPrefs "Tutorial" value of 1 turns
 * both methods into no-ops.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	[SerializeField] private GameObject _move, _fire, _skill, _item, _swap;
    [SerializeField] private GameObject[] _buttons;
    [SerializeField] private DialogueData[] tutorialDialogDatas;
    public static Tutorial Instance;

    public int currStep = (int)TutorialSetp.Walk;

    private void Awake()
    {
        // A plain static set in Awake, so the most recently loaded Tutorial replaces any earlier
        // one.
        Instance = this;
    }

    private void Start()
    {
        int complete = PlayerPrefs.GetInt("Tutorial");
        if (complete == 1)
        {
            return;
        }

        // All control buttons start hidden and are revealed one per step.
        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].SetActive(false);
        }

		Show((int)TutorialSetp.Walk);
    }

    public void SetActiveCanvasGamePlay(bool isActive)
    {
        CanvasGamePlay.instance.gameObject.SetActive(isActive);
    }

    public void Show(int step)
    {
        int complete = PlayerPrefs.GetInt("Tutorial");
        if (complete == 1)
        {
            return;
        }

        // An equal step passes, so a step can be shown again; only earlier ones are rejected.
        if (step < currStep)
        {
            return;
        }
        
        currStep = step;
        switch (step)
        {
            case (int)TutorialSetp.Walk:
				DialogueManager.Instance.Show(tutorialDialogDatas[0]);
                DialogueManager.Instance.RegisterOnEnd(()=> 
                {
                	_move.SetActive(true);
                	// The button for step n is _buttons[n - 1], so step values must start at 1.
                	_buttons[step - 1].SetActive(true);
                });
                break;
            case (int)TutorialSetp.Fire:
                // The game stays paused until Complete sets timeScale back to 1.
                Time.timeScale = 0f;
                _fire.SetActive(true);
                _buttons[step - 1].SetActive(true);
                break;
            case (int)TutorialSetp.Skill:
                 Time.timeScale = 0f;
                 _buttons[step - 1].SetActive(true);
                _skill.SetActive(true);
                break;
            case (int)TutorialSetp.Consume:
                Time.timeScale = 0f;
                DialogueManager.Instance.Show(tutorialDialogDatas[1]);
                DialogueManager.Instance.RegisterOnEnd(()=> 
                {
                    _item.SetActive(true);
                    // If the player holds no potion, one is added and the item-quantity event
                    // posted, so this step always has a potion to use.
                    if(AssetSingleton<PlayerItems>.Instance.Infos[EItem.Potion] < 1)
                    {
                        AssetSingleton<PlayerItems>.Instance.AddItem(EItem.Potion, 1);
                        this.postEvent(EventID.UPDATE_ITEM_QUATITY);
                    }
                    _buttons[step - 1].SetActive(true);
                });
                break;
            case (int)TutorialSetp.Swap:
                Time.timeScale = 0f;
                _swap.SetActive(true);
                _buttons[step - 1].SetActive(true);
                break;
        }
    }

    public void Complete(int step)
    {
        int complete = PlayerPrefs.GetInt("Tutorial");
        if (complete == 1)
        {
            return;
        }
        
        if (step < currStep)
        {
            return;
        }

        // Time resumes for every step; Swap then pauses again until its closing dialogue ends.
        Time.timeScale = 1f;

        switch (step)
        {
            case (int)TutorialSetp.Walk:
                _move.SetActive(false);
                break;
            case (int)TutorialSetp.Fire:
                _fire.SetActive(false);
                break;
            case (int)TutorialSetp.Skill:
                _skill.SetActive(false);
                break;
            case (int)TutorialSetp.Consume:
                _item.SetActive(false);
                break;
            case (int)TutorialSetp.Swap:
                _swap.SetActive(false);
                Time.timeScale = 0;
			    DialogueManager.Instance.Show(tutorialDialogDatas[2]);
			    DialogueManager.Instance.RegisterOnEnd(()=> 
			    {
			        Time.timeScale = 1f;
			    });

                break;
        }
    }
}

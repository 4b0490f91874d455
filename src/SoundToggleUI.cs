/*
 * Two buttons flip music and sound effects through SoundManager, and each tick object mirrors the
 * manager's state, set at Start and again after every switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundToggleUI : MonoBehaviour
{
    [SerializeField]
    private Button _musicBtn, _sfxBtn;
    [SerializeField]
    private GameObject _musicTick, _sfxTick;

    void Start()
    {
        _musicBtn.onClick.AddListener(SwitchMusic);
        _sfxBtn.onClick.AddListener(SwitchSfx);

        _musicTick.SetActive(SoundManager.Instance.IsMusicOn);
        _sfxTick.SetActive(SoundManager.Instance.IsSfxOn);
    }

    private void SwitchMusic()
    {
        SoundManager.Instance.SwitchMusic();
        // Reads the flag back from the manager instead of toggling the tick locally.
        _musicTick.SetActive(SoundManager.Instance.IsMusicOn);
    }

    private void SwitchSfx()
    {
        SoundManager.Instance.SwitchSfx();
        _sfxTick.SetActive(SoundManager.Instance.IsSfxOn);
    }
}

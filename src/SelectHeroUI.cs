/*
 * Keeps a row of hero icon pickers in step with two indices: the hero being viewed, marked by a
 * green background, and the hero chosen, marked by a tick. Init or Refresh fills the pickers from
 * the hero array, then ViewHero and ChooseHero move the two marks. Both indices start at -1, so
 * Init must run before either.
 */
using System;
using UnityEngine;

public class SelectHeroUI : MonoBehaviour
{
    [SerializeField]
    private GameObject _iconTemplate;
    [SerializeField]
    private IconPickerUI[] _iconPickers;

    private int _viewingHero = -1;
    private int _choosingHero = -1;

    public void Init(HeroData[] heroes, Action<int> showHero, int chooseHero)
    {
        for (int i = 0; i < heroes.Length; i++)
        {
            _iconPickers[i].Init(i, heroes[i].Level, heroes[i].SmallIcon, showHero);

        }
        _choosingHero = chooseHero;
        _viewingHero = _choosingHero;
        _iconPickers[_choosingHero].SetTick(true);
    }

    public void Refresh(HeroData[] heroes, Action<int> showHero, int chooseHero)
    {
        for (int i = 0; i < heroes.Length; i++)
        {
            _iconPickers[i].Init(i, heroes[i].Level, heroes[i].SmallIcon, showHero);
        }
        ViewHero(chooseHero);
        ChooseHero(chooseHero);
    }

    public void SetLevel(int index, int level) => _iconPickers[index].SetLevel(level);

    public void ViewHero(int index)
    {
        if (_viewingHero == index)
        {
            return;
        }

        // DeSelect previous frame
        if (_choosingHero != _viewingHero)
        {
            // The chosen hero's background is left alone because the chosen hero never gets the
            // green frame; e.g. with hero 0 chosen, viewing 2 and then 3 clears hero 2.
            _iconPickers[_viewingHero].BgImage.color = Color.white;
        }

        _viewingHero = index;

        if (_viewingHero == _choosingHero)
        {
            return;
        }

        // Select new frame
        _iconPickers[_viewingHero].BgImage.color = Color.green;
    }

    public void ChooseHero(int index)
    {
        if (_choosingHero == index)
        {
            return;
        }

        // Clears the green of whatever hero is viewed, since that hero may be the one now being
        // chosen.
        _iconPickers[_viewingHero].BgImage.color = Color.white;

        _iconPickers[_choosingHero].SetTick(false);

        _choosingHero = index;
        _iconPickers[_choosingHero].SetTick(true);
    }
}

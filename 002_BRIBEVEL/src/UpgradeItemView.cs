/*
 * Shows an item upgrade card and animates it. Setup fills the card, shows the card counter as full
 * and creates one hidden attribute row for each data entry. StartAnimation runs a DOTween sequence
 * that waits, drains the counter and its fill bar to zero, raises the level and then reveals the
 * attribute rows one after another. Quit skips to the end on the first press and dismisses on a
 * later one. Cleanup destroys the rows and clears the data before Setup is run again.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UI;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItemView : CanvasView
{
    [SerializeField]
    private UpgradableAttributeView _attributeViewPrefab;

    [SerializeField]
    private Image _imageCard;

    [SerializeField]
    private Image _imageFrame;

    [SerializeField]
    private Text _textCardName;

    [SerializeField]
    private Text _textCardType;

    [SerializeField]
    private Text _textCardRarity;

    [SerializeField]
    private Text _textLevel;

    [SerializeField]
    private Text _textCardAmount;

    [SerializeField]
    private Text _textContinue;

    [SerializeField]
    private Button _buttonQuit;

    [SerializeField]
    private Image _imageCardAmount;

    [SerializeField]
    private VerticalLayoutGroup _layoutGroup;

    private bool _canQuit;

    private int _currentLevel;
    private int _quantityNextLevel;
    private IList<UpgradeAttributeData> _attributeDatas;
    private Action _dissmissCallback;
    private IList<UpgradableAttributeView> _attributeViews;

    private void Awake()
    {
        _attributeViews = new List<UpgradableAttributeView>();
    }

    public void Setup(string itemName, Sprite itemSprite, ItemRarity rarity, int level, int quantityNextLevel, string typeName, IList<UpgradeAttributeData> attributeDatas)
    {
        _currentLevel = level;
        _quantityNextLevel = quantityNextLevel;
        _attributeDatas = attributeDatas;

        _imageCard.sprite = itemSprite;
        _imageFrame.color = rarity.GetUIBorderColor();

        _textCardName.text = itemName;
        _textCardType.text = typeName;
        _textCardRarity.text = rarity.GetString();
        _textCardRarity.color = rarity.GetUIColor();
        _textLevel.text = string.Format("Level {0}", level.ToString());
        // The counter starts full, as quantity over quantity, and StartAnimation drains it.
        _textCardAmount.text = string.Format("{0}/{1}", quantityNextLevel, quantityNextLevel);
        _imageCardAmount.fillAmount = 1.0f;

        foreach (UpgradeAttributeData data in attributeDatas)
        {
            // Rows stay hidden until AnimateAttributeViewAtIndex reaches them, and row i matches
            // data entry i.
            UpgradableAttributeView attribute = GameObject.Instantiate(_attributeViewPrefab, _layoutGroup.transform);
            attribute.gameObject.SetActive(false);
            _attributeViews.Add(attribute);
        }
    }

    public void SetDismissCallback(Action dissmissCallback)
    {
        _dissmissCallback = dissmissCallback;
    }

    public void StartAnimation()
    {
        _canQuit = false;
        _textContinue.enabled = false;

        // The sequence waits 0.5 s, then counts 50/50 down to 0/50 while the fill goes from 1 to 0
        // over 0.5 s.
        Sequence cardAmountSequence = DOTween.Sequence();
        cardAmountSequence.AppendInterval(0.5f);
        cardAmountSequence.Append(DOTween.To(() => _quantityNextLevel, (int amount) => _textCardAmount.text = string.Format("{0}/{1}", amount, _quantityNextLevel), 0, 0.5f));
        // Join runs the fill tween in parallel with the count tween. The fill is tweened as fill ×
        // quantity and divided back, so it moves in step with the count.
        cardAmountSequence.Join(DOTween.To(() => _imageCardAmount.fillAmount * _quantityNextLevel, (float amount) => _imageCardAmount.fillAmount = amount / _quantityNextLevel, 0f, 0.5f));

        cardAmountSequence.AppendCallback(() =>
        {
            _textLevel.text = string.Format("Level {0}", (_currentLevel + 1).ToString());
            // Index 0 is read directly, so at least one attribute is expected. The continue text
            // and quitting are enabled only after the last row finishes.
            AnimateAttributeViewAtIndex(0, () => { _textContinue.enabled = true; _canQuit = true; });
        });
        // The id lets ForceAnimationEnd kill the sequence by this view.
        cardAmountSequence.SetId(this);
    }

    public void Cleanup()
    {
        foreach (UpgradableAttributeView attribute in _attributeViews)
        {
            GameObject.Destroy(attribute.gameObject);
        }
        _attributeViews.Clear();
        _attributeDatas.Clear();
    }

    /// <summary>
    /// Reveals one row and chains to the next from that row's completion callback. After the last
    /// row it calls the completion.
    /// </summary>
    void AnimateAttributeViewAtIndex(int index, Action completion)
    {
        UpgradableAttributeView view = _attributeViews[index];
        UpgradeAttributeData data = _attributeDatas[index];
        view.gameObject.SetActive(true);

        view.Animate(data.StartValue,
            data.EndValue,
            data.MaxValue,
            data.Displayer,
            data.Name,
            () =>
            {
                if (index < _attributeDatas.Count - 1)
                {
                    AnimateAttributeViewAtIndex(index + 1, completion);
                }
                else
                {
                    completion();
                }
            });
    }

    public void ForceAnimationEnd()
    {
        // Killing without completing skips the sequence callbacks, so the final state is set by
        // hand below.
        DOTween.Kill(this,false);
        _textContinue.enabled = true;
        _imageCardAmount.fillAmount = 0f;
        _textCardAmount.text = string.Format("{0}/{1}", 0, _quantityNextLevel);
        _textLevel.text = string.Format("Level {0}", (_currentLevel + 1).ToString());
        for (int i=0; i<_attributeDatas.Count; i++)
        {
            UpgradableAttributeView view = _attributeViews[i];
            UpgradeAttributeData data = _attributeDatas[i];
            DOTween.Kill(view,false);

            // Each row is set straight to its end value and shows its gain, for example +5 for 15
            // going to 20.
            view.Setup(data.Name, data.GetEndDisplayValue(), data.GetEndValueNormalized());
            view.ShowUpgradeInfo(data.Displayer.GetDisplayFormatted(data.EndValue - data.StartValue), 0);
            view.gameObject.SetActive(true);


        }
    }

    /// <summary>
    /// While animating, the first call jumps to the end and allows quitting. A later call invokes
    /// the dismiss callback if one is set.
    /// </summary>
    public void Quit()
    {
        if (_canQuit)
        {
            if (_dissmissCallback != null)
            {
                _dissmissCallback();
            }
        }
        else
        {
            ForceAnimationEnd();
            _canQuit = true;
        }
    }

}

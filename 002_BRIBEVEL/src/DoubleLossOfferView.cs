/*
 * Fills the double-loss offer popup with the coin reward, the old and new gem prices, the discount
 * percentage, and the tour label, name and miniature. Setup also stores the back and buy actions
 * that the two click handlers invoke, so Setup must run before either click handler.
 */
using UnityEngine;
using BRIBEVEL.Modules;
using UI;
using UnityEngine.UI;
using System;

public class DoubleLossOfferView : RegularView {
    [SerializeField] Text _textCoins;
    [SerializeField] Text _textGemsPriceNew;
    [SerializeField] Text _textGemsPriceOld;
    [SerializeField] Text _textPercentage;
    [SerializeField] Text _tourNumber;
    [SerializeField] Text _tourNickname;
    [SerializeField] Text _popupText;
    [SerializeField] Image _imageTourMiniature;
    [SerializeField] Sprite [] spriteTours;
    Action _backCallback;
    Action _buyCallback;

    public void Setup(int coins, int priceOld, int priceNow, int tourNumber, string tourName, Action backCallback, Action buyCallback) {
        _textCoins.text = coins.ToString ("n0");
        _textGemsPriceNew.text = priceNow.ToString ("n0");
        _textGemsPriceOld.text = priceOld.ToString ("n0");
        // This is the markup of the old price over the new one, truncated toward zero by the int
        // cast. For example, priceOld 150 and priceNow 100 give 100 * (1.5 - 1) = 50.
        int percentage = (int)(100 * ((float)priceOld / priceNow - 1));
        _textPercentage.text = LocalizationManager.Instance.GetLocalizedString ("double_loss_offer_percentage", percentage);

        _tourNumber.text = LocalizationManager.Instance.GetLocalizedString ("tour_label", tourNumber);
        _tourNickname.text = tourName;

        // Tour numbers count from 1, so tour 1 uses spriteTours[0], and the array needs at least
        // tourNumber entries.
        _imageTourMiniature.sprite = spriteTours[tourNumber - 1];

        _popupText.text = LocalizationManager.Instance.GetLocalizedString ("double_loss_offer_text", tourName);

        _buyCallback = buyCallback;
        _backCallback = backCallback;
    }

    public void ClickedBuy () {
        _buyCallback ();
    }

    public void ClickedClose () {
        _backCallback ();
    }
}

/*
 * Battle log cell showing an item's picture, a rarity-colored border and a level label. Characters
 * and items are set up the same way, while strings switch to a separate border and use the
 * defaults of SetupCommon.
 */
using BRIBEVEL.Modules;
using UnityEngine;
using UnityEngine.UI;

public class BattleLogItemViewCell : MonoBehaviour
{
  [SerializeField] private Image _imageCard;

  [SerializeField] private Image _imageBorderRegular;
  [SerializeField] private Image _imageBorderString;

  [SerializeField] private Text _textLevel;

  public void SetupCharacter(Sprite itemSprite, Color rarityColor, int level)
  {
    _imageBorderString.gameObject.SetActive(false);
    _imageBorderRegular.gameObject.SetActive(true);

    SetupCommon(itemSprite, rarityColor, level);
  }
  
  public void SetupString(Sprite itemSprite)
  {
    _imageBorderString.gameObject.SetActive(true);
    _imageBorderRegular.gameObject.SetActive(false);

    SetupCommon(itemSprite);
  }
  
  public void SetupItem(Sprite itemSprite, Color rarityColor, int level)
  {
    _imageBorderString.gameObject.SetActive(false);
    _imageBorderRegular.gameObject.SetActive(true);

    SetupCommon(itemSprite, rarityColor, level);
  }
  
  /// <summary>
  /// The default color is transparent black, and level 0 shows level 1 because the label adds one.
  /// The aspect ratio comes from the sprite's texture size, so a 256 by 512 texture gives 0.5.
  /// </summary>
  private void SetupCommon(Sprite itemSprite, Color rarityColor = new Color(), int level = 0)
  {
    _textLevel.text = LocalizationManager.Instance.GetLocalizedString("level_label", level + 1);
    _imageCard.sprite = itemSprite;
    _imageBorderRegular.color = rarityColor;
    _imageCard.GetComponent<AspectRatioFitter>().aspectRatio = (float) itemSprite.texture.width / itemSprite.texture.height;
  }
}

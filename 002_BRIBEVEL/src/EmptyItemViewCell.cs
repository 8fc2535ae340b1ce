/*
 * A deck cell that shows only a text label. Once SetCallback stores a callback and enables the
 * Button, a click hands the callback a freshly constructed PlayerItemInfo. FoldButtons does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyItemViewCell : MonoBehaviour, IDeckItemViewCell
{
    [SerializeField]
    private Text _label;
    private ConsumableCardView.CellAction _onClick;

    GameObject IDeckItemViewCell.gameObject
    {
        get { return gameObject; }
    }

    public void FoldButtons() {}

    public void Setup(string labelText)
    {
        _label.text = labelText;
    }

    public void SetCallback(ConsumableCardView.CellAction callback)
    {
        _onClick = callback;
        GetComponent<Button>().enabled = true;
    }

    public void OnClick()
    {
        // SetCallback must run before a click, because the stored callback is invoked without a
        // null check.
        _onClick(new PlayerItemInfo());
    }
}

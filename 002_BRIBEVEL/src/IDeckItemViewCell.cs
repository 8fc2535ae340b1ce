/*
 * Deck item cell that exposes its GameObject and can fold its buttons.
 */
using UnityEngine;

public interface IDeckItemViewCell {
    GameObject gameObject { get; }
    void FoldButtons();
}

/*
 * Shows a score on the ground and tints an image by whether the ball can arrive; the 2D ground
 * point maps to x and z at height 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoreStudyView : MonoBehaviour {

    [SerializeField] Text _scoreText;
    [SerializeField] Image _arrivingImage;
    [SerializeField] Color _canArriveColor;
    [SerializeField] Color _dontArriveColor;

    public void SetPosition(Vector2 groundPosition) {
        this.transform.position = new Vector3(groundPosition.x, 0, groundPosition.y);
    }

    public void SetScoreArriving(float score) {
        // {0:0} shows whole numbers, e.g. 87.6 as 88.
        _scoreText.text = String.Format("{0:0}", score);
        _arrivingImage.color = _canArriveColor;
    }

    public void SetScoreNotArriving(float score) {
        _scoreText.text = String.Format("{0:0}", score);
        _arrivingImage.color = _dontArriveColor;
    }
}

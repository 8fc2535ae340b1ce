/*
 * Shows a sliding banner for incoming battle challenges. Notify calls only queue entries, and
 * Update does the rest each frame. Update lerps the banner toward _finalPosition. While the banner
 * rests near _initialPosition, Update pops the queue, sets the text and calls ScrollDown. Once the
 * banner is within the threshold of the lowered spot, ScrollUp sends it back. A single queued
 * entry is shown with its picture, while two or more entries become one count message and are all
 * dropped.
 */
using System.Collections.Generic;
using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.UI;

public partial class FriendInviteNotificationView : CanvasView
{
    [SerializeField] private GameObject _notification;
    [SerializeField] private Text _notificationText;
    [SerializeField] private Image _friendImage;

    /// <summary>
    /// Distance in world units within which the banner counts as having reached a target; the lerp
    /// never lands exactly, so this check ends each slide.
    /// </summary>
    private float _distanceThreshold = 1.0f;
    /// <summary>
    /// Lerp factor per second; at 60 fps each frame covers about 3.3% (2/60) of the remaining
    /// distance.
    /// </summary>
    private float _movementSpeed = 2.0f;
    /// <summary>
    /// Pending notifications; a null texture means the text is shown without a picture.
    /// </summary>
    private List<KeyValuePair<BattleTeamMemberInfo, Texture2D>> _notificationQueue;
    private INotificationClickBehaviour _notificationBehaviour;

    private void Awake()
    {
        _initialPosition = _notification.transform.position;
        _finalPosition = _initialPosition;

        _notificationQueue = new List<KeyValuePair<BattleTeamMemberInfo, Texture2D>>();
    }

    public void SetNotificationClickBehaviour(INotificationClickBehaviour notificationBehaviour)
    {
        _notificationBehaviour = notificationBehaviour;
    }

    public void NotificationClicked()
    {
        // Needs a behaviour set first; the controller sets a null behaviour in its constructor.
        _notificationBehaviour.ClickPerformed();
    }

    public void Notify(BattleTeamMemberInfo entry, Texture2D img)
    {
        _notificationQueue.Add(new KeyValuePair<BattleTeamMemberInfo, Texture2D>(entry, img));
    }

    public void Notify(List<BattleTeamMemberInfo> entries)
    {
        _notificationQueue.AddRange(entries.ConvertAll(e => new KeyValuePair<BattleTeamMemberInfo, Texture2D>(e, null)));
    }

    private void NotifyNext(BattleTeamMemberInfo info, Texture2D image)
    {
        _notificationText.text = string.Format("{0} has challenged you!", info.Name);
        if (image != null)
        {
            // Builds a new sprite over the whole texture, with a centred pivot and 100 pixels per
            // unit.
            _friendImage.sprite = Sprite.Create(image,new Rect(0f, 0f, image.width, image.height), new Vector2(0.5f, 0.5f), 100);
            _friendImage.gameObject.SetActive(true);
        }
        else
        {
            _friendImage.gameObject.SetActive(false);
        }

        ScrollDown();
    }

    private void NotifyGroup()
    {
        // Read before Update clears the queue, e.g. three pending entries give "You have 3 new
        // battle requests!".
        _notificationText.text = string.Format("You have {0} new battle requests!", _notificationQueue.Count);
        ScrollDown();
    }

    private void ScrollDown()
    {
        // Lowers the target by 110 units; a banner resting at y=500 slides toward y=390.
        _finalPosition = _initialPosition - Vector3.up * 110;
    }

    private void ScrollUp()
    {
        _finalPosition = _initialPosition;
    }

    private void Update()
    {
        _notification.transform.position = Vector3.Lerp(_notification.transform.position,
            _finalPosition, Time.deltaTime * _movementSpeed);

        // Checked first, so a banner back at rest takes the next queued item; with an empty queue
        // it stays still.
        if ((_notification.transform.position - _initialPosition).magnitude <= _distanceThreshold)
        {
            if (_notificationQueue.Count == 1) {
                NotifyNext(_notificationQueue[0].Key, _notificationQueue[0].Value);
                _notificationQueue.RemoveAt(0);
            }
            else if (_notificationQueue.Count > 1)
            {
                NotifyGroup();
                _notificationQueue.Clear();
            }
        }
        else if ((_notification.transform.position - _finalPosition).magnitude <= _distanceThreshold)
        {
            ScrollUp();
        }
    }
}

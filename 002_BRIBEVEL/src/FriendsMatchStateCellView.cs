/*
 * Shows one row for a pending friend battle from either side. SetupWaitingCell covers a challenge
 * the player sent: the accept button is hidden and a single Cancel button is shown.
 * SetupInvitedCell covers a challenge received: Accept is shown, plus a Reject button that uses
 * the cancel slot. The other methods toggle or recolour the buttons as the match state changes,
 * and the click handlers call the stored callbacks.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

public class FriendsMatchStateCellView : RegularView
{
    [SerializeField] private Button _buttonAccept;
    [SerializeField] private Button _buttonCancel;
    [SerializeField] private Text _buttonAcceptText;
    [SerializeField] private Text _buttonCancelText;
    [SerializeField] private Image _buttonAcceptImage;
    [SerializeField] private Image _buttonCancelImage;
    [SerializeField] private Text _battleText;
    [SerializeField] private Text _waitingText;
    [SerializeField] private Text _friendStateText;

    [SerializeField] private Color _greenColor;
    [SerializeField] private Color _redColor;
    [SerializeField] private Color _disabledColor;

    /// <summary>
    /// Set only by SetupInvitedCell.
    /// </summary>
    private System.Action _acceptCallback;
    /// <summary>
    /// Holds cancel for a waiting cell or reject for an invited one.
    /// </summary>
    private System.Action _cancelCallback;

    public void SetupWaitingCell(BattleTeamMemberInfo friend, System.Action cancel)
    {
        _buttonAccept.gameObject.SetActive(false);
        _buttonCancelText.text = "Cancel";
        _waitingText.text = string.Format("Waiting for {0}", friend.Name);
        _friendStateText.text = "";
        _cancelCallback = cancel;
    }

    public void SetupInvitedCell(BattleTeamMemberInfo friend, System.Action accept, System.Action reject)
    {
        _buttonAccept.gameObject.SetActive(true);
        _buttonCancelText.text = "Reject";
        _waitingText.text = string.Format("{0} is waiting for you", friend.Name);
        _friendStateText.text = "";

        _acceptCallback = accept;
        _cancelCallback = reject;
    }

    public void UpdateDueAccept()
    {
        // After the player accepts, the reject button becomes a way to cancel the accepted match.
        _buttonCancelText.text = "Cancel";
    }

    public void HideAccept()
    {
        _buttonAccept.gameObject.SetActive(false);
    }

    public void ShowAccept()
    {
        _buttonAccept.gameObject.SetActive(true);
    }

    public void DisableButtons()
    {
        _buttonAccept.interactable = false;
        _buttonCancel.interactable = false;

        _buttonAcceptImage.color = _disabledColor;
        _buttonCancelImage.color = _disabledColor;

        // Labels use the gamma-space conversion of the colour, so they are tinted differently from
        // the button images.
        _buttonAcceptText.color = _disabledColor.gamma;
        _buttonCancelText.color = _disabledColor.gamma;
    }

    public void EnableButtons()
    {
        _buttonAccept.interactable = true;
        _buttonCancel.interactable = true;
        
        _buttonAcceptImage.color = _greenColor;
        // Accept goes back to green and cancel to red.
        _buttonCancelImage.color = _redColor;

        _buttonAcceptText.color = _greenColor.gamma;
        _buttonCancelText.color = _redColor.gamma;
    }

    public void AcceptClicked()
    {
        // Invoked without a null check; waiting cells hide the accept button, so it cannot be
        // clicked there.
        _acceptCallback();
    }

    public void CancelClicked()
    {
        _cancelCallback();
    }

}

/*
 * A popup balloon that appears beside a tapped ranking cell and shows a friend's name with
 * profile, watch and play buttons. Setup stores the name and the callbacks and leaves the balloon
 * closed. CellCliked then places it next to a cell, or closes it if the same cell is tapped again.
 * Each button forwards to its stored callback. Update closes the balloon once its cell has moved
 * away from where it was tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UI;

public class FriendsRankingDialogView : RegularView
{
    [SerializeField] private GameObject _dialog;

    [SerializeField] private Text _friendName;

    [SerializeField] private GameObject _watchButton;

    [SerializeField] private GameObject _playButton;

    private Action _profileCallback;

    private Action _watchCallback;

    private Action _playCallback;

    private Transform _currentCell;

    private Vector3 _initialCellPosition;

	private void Awake()
	{
        // The balloon sits 150 units plus 5% of the screen width to the right and 50 units below
        // the cell. On a 1080-wide screen that is (204, -50, 0). It is set in Awake, so it is
        // ready before any CellCliked call.
        _balloonOffset = new Vector3(150 + Screen.width * 0.05f, -50, 0);
	}

	private void Start()
	{
        Hide();
	}

	public void Setup(string friendName, bool canPlay, Action playCallback, Action profileCallback)
    {
        _playButton.SetActive(canPlay);
        // The watch button stays hidden until SetupWatchCallback runs, so calling Setup again
        // hides it.
        _watchButton.SetActive(false);

        _dialog.SetActive(false);
        _friendName.text = friendName;
        _playCallback = playCallback;
        _profileCallback = profileCallback;
    }

    public void SetupWatchCallback(Action watchCallback)
    {
        _watchButton.SetActive(true);
        _watchCallback = watchCallback;
    }

    /// <summary>
    /// Move the balloon to this and returns if should open.
    /// </summary>
    public bool CellCliked(Transform cell)
    {
        // A second tap on the open cell acts as a toggle: it closes the balloon and returns false.
        if (_currentCell == cell)
        {
            Hide();
            return false;
        }

        _currentCell = cell;
        transform.position = _currentCell.position + _balloonOffset;
        // The tap position is recorded so Update can tell when the cell has been scrolled away.
        _initialCellPosition = _currentCell.position;
        _dialog.SetActive(true);
        return true;
    }

    public void Hide()
    {
        _currentCell = null;
        _dialog.SetActive(false);
    }

    public void ViewProfileClicked()
    {
        // Setup must have stored the profile callback before this button can be pressed.
        _profileCallback();
    }

    public void WatchClicked()
    {
        _watchCallback();
    }

    public void PlayClicked()
    {
        _playCallback();
    }

    private void Update()
	{
        // If the cell drifts more than 5 units from where it was tapped, for example during a
        // scroll, the balloon closes instead of staying behind.
        if (_currentCell != null && (_initialCellPosition - _currentCell.position).magnitude > 5)
        {
            Hide();
        }
	}

    private Vector3 _balloonOffset;
}

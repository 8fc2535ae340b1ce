/*
 * Counts taps on a hidden button, and a pause of more than two seconds between taps restarts the
 * count. ShouldOpenMenu returns true only when exactly four taps are counted, and resets the count
 * to zero when it does.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DebugInvisibleButton : MonoBehaviour {
    int _clicks;
    DateTime _lastClickTimestamp;

    public void OnClick() {
        if (DateTime.Now.Subtract(_lastClickTimestamp).TotalSeconds > 2) _clicks = 0;
        _clicks++;
        _lastClickTimestamp = DateTime.Now;
    }

    public bool ShouldOpenMenu() {
        if (_clicks == 4) {
            _clicks = 0;
            return true;
        }

        return false;
    }
}

// Stand-in for the NativeShare plugin: the platform's share sheet. There is no share sheet here,
// so Share only logs what would have been shared.
using UnityEngine;

public class NativeShare {
  private string _title;
  private string _text;

  public NativeShare SetTitle(string title) {
    _title = title;
    return this;
  }

  public NativeShare SetText(string text) {
    _text = text;
    return this;
  }

  public void Share() {
    Debug.Log("NativeShare: " + _title + "\n" + _text);
  }
}

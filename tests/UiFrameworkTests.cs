using System.Collections.Generic;
using System.Reflection;
using BRIBEVEL.Modules;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Screens and popups of the game, built from prefabs made here as the inspector leaves them:
// inactive assets whose serialized fields point at their own children.
[Collection("PlayerLoop")]
public class UiFrameworkTests {
  static void SetSerialized(object target, string field, object value) =>
    target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

  static T Child<T>(GameObject parent, string name) where T : Component {
    var child = new GameObject(name);
    child.transform.SetParent(parent.transform, false);
    return child.AddComponent<T>();
  }

  static T Prefab<T>(string name) where T : Component {
    var prefab = new GameObject(name);
    prefab.SetActive(false);
    return prefab.AddComponent<T>();
  }

  static TutorialOverlayView OverlayPrefab() {
    var view = Prefab<TutorialOverlayView>("TutorialOverlay");
    GameObject root = view.gameObject;
    SetSerialized(view, "_highlight", Child<Image>(root, "Highlight").gameObject);
    SetSerialized(view, "_background", new List<Image> { Child<Image>(root, "Background") });
    SetSerialized(view, "_hand", Child<Image>(root, "Hand").transform);
    return view;
  }

  static GenericPopupView PopupPrefab() {
    var view = Prefab<GenericPopupView>("GenericPopup");
    GameObject root = view.gameObject;
    SetSerialized(view, "_textTitle", Child<Text>(root, "Title"));
    SetSerialized(view, "_textMessage", Child<Text>(root, "Message"));
    var twoButtons = new GameObject("TwoButtons");
    twoButtons.transform.SetParent(root.transform, false);
    SetSerialized(view, "_twoButtons", twoButtons);
    SetSerialized(view, "_textButtonLeft", Child<Text>(twoButtons, "Left"));
    SetSerialized(view, "_textButtonRight", Child<Text>(twoButtons, "Right"));
    var single = Child<Button>(root, "SingleButton");
    SetSerialized(view, "_singleButton", single.gameObject);
    SetSerialized(view, "_textButtonSingle", Child<Text>(single.gameObject, "Label"));
    SetSerialized(view, "buttonClose", Child<Button>(root, "Close"));
    SetSerialized(view, "buttonBackgroundClose", Child<Button>(root, "Background"));
    return view;
  }

  // The prefab's single button calls its view's handler; the stand-in keeps no such persistent
  // call across a copy, so it is wired on the copy.
  static void PressSingleButton(GenericPopupView view) {
    Button button = view.transform.Find("SingleButton").GetComponent<Button>();
    button.onClick.AddListener(view.OnSingleButtonClick);
    button.onClick.Invoke();
  }

  [Fact]
  public void QueuedPopupOverAScreenIsDismissedByItsButton() {
    // A screen is shown as SceneWireframe shows one; the league modal is presented over it.
    var screen = new TutorialOverlayViewController(OverlayPrefab());
    screen.PresentImplementation();
    var modal = new LeagueModalViewController(Prefab<CanvasView>("LeagueModal"));
    screen.PresentViewController(modal);

    // The popup is queued on the modal, whose DisplayNext its button calls, as the main hub does.
    var popup = new GenericPopupViewController(PopupPrefab());
    popup.Setup("league_title", "league_message");
    popup.SetupSingleButton("popup_button_ok", modal.DisplayNext);
    modal.EnqueueViewController(popup);
    modal.DisplayNext();

    GenericPopupView popupView = popup.View();
    Assert.True(popupView.gameObject.activeInHierarchy);
    Assert.Same(modal.View().transform, popupView.transform.parent);
    Assert.Equal("league_title", popupView.transform.Find("Title").GetComponent<Text>().text);

    PressSingleButton(popupView);

    // The queue was empty: the modal dismissed itself with the popup inside it, and both views go
    // at the end of the frame. The screen under them stays.
    Assert.False(popupView.gameObject.activeInHierarchy);
    PlayerLoop.Tick(0.02f);
    Assert.True(popupView == null);
    Assert.True(modal.View() == null);
    Assert.True(screen.View().gameObject.activeInHierarchy);

    screen.DismissImplementation();
    screen.Destroy();
    PlayerLoop.Tick(0.02f);
    Assert.True(screen.View() == null);
  }

  [Fact]
  public void ConnectionErrorPopupOverAScreenRetriesOnItsButton() {
    var factory = new BasicViewControllerFactory(null, PopupPrefab().gameObject, null,
      Prefab<FriendInviteNotificationView>("FriendNotification").gameObject, null);
    var wireframe = new SceneWireframe(factory);
    var screen = new TutorialOverlayViewController(OverlayPrefab());
    wireframe.PresentViewController(screen);
    Assert.Same(screen, wireframe.CurrentViewController);
    Assert.True(screen.View().gameObject.activeInHierarchy);

    // With no strings loaded the popup shows its keys.
    var localization = new GameObject("Localization").AddComponent<LocalizationManager>();
    int retries = 0;
    wireframe.PresentConnectionError("metagame", () => retries++);
    var popupView = Object.FindObjectOfType<GenericPopupView>();
    Assert.Equal("build_connection_error_title", popupView.transform.Find("Title").GetComponent<Text>().text);

    PressSingleButton(popupView);

    Assert.Equal(1, retries);
    Assert.False(popupView.gameObject.activeInHierarchy);
    PlayerLoop.Tick(0.02f);
    Assert.True(popupView == null);
    Assert.True(screen.View().gameObject.activeInHierarchy);

    // The next screen replaces this one, which goes with its view.
    var next = new TutorialOverlayViewController(OverlayPrefab());
    wireframe.PresentViewController(next);
    PlayerLoop.Tick(0.02f);
    Assert.True(screen.View() == null);
    Assert.Same(next, wireframe.CurrentViewController);
    Assert.True(next.View().gameObject.activeInHierarchy);

    wireframe.Destroy();
    Object.Destroy(localization.gameObject);
    PlayerLoop.Tick(0.02f);
  }

  // The end screen presents the rematch screen over itself, the gameplay screen having presented
  // the end screen: the next screen that the wireframe presents takes all three away.
  [Fact]
  public void ControllersPresentedOverAScreenGoWithIt() {
    var factory = new BasicViewControllerFactory(null, PopupPrefab().gameObject, null,
      Prefab<FriendInviteNotificationView>("FriendNotification").gameObject, null);
    var wireframe = new SceneWireframe(factory);
    var screen = new TutorialOverlayViewController(OverlayPrefab());
    wireframe.PresentViewController(screen);
    var endScreen = new LeagueModalViewController(Prefab<CanvasView>("EndMatch"));
    screen.PresentViewController(endScreen);
    var rematch = new GenericPopupViewController(PopupPrefab());
    endScreen.PresentViewController(rematch);
    Assert.True(rematch.View().gameObject.activeInHierarchy);

    var next = new TutorialOverlayViewController(OverlayPrefab());
    wireframe.PresentViewController(next);
    PlayerLoop.Tick(0.02f);
    Assert.True(screen.View() == null);
    Assert.True(endScreen.View() == null);
    Assert.True(rematch.View() == null);
    Assert.True(next.View().gameObject.activeInHierarchy);

    wireframe.Destroy();
    PlayerLoop.Tick(0.02f);
  }
}

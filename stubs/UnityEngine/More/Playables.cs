// Stand-in for the Unity engine (UnityEngine.Playables): the timeline director. Plain: playing
// only marks it as playing; its time is kept.
namespace UnityEngine.Playables {
  public class PlayableDirector : Behaviour {
    public double time { get; set; }
    public bool playing { get; private set; }

    public void Play() {
      playing = true;
    }
  }
}

// Stand-in for the Unity engine (UnityEngine.Playables): the timeline director. Plain: its time
// is kept and nothing plays.
namespace UnityEngine.Playables {
  public class PlayableDirector : Behaviour {
    public double time { get; set; }
    public void Play() {
    }
  }
}

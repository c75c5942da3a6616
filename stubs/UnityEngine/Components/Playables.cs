// Stand-in for UnityEngine.Playables (Unity engine): the namespace the scripts import. The code calls
// no member of PlayableDirector, so it is an empty component.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour { }
}
